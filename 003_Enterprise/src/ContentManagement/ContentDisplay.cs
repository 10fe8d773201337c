using System.Runtime.Serialization;


namespace Enterprise.ContentManagement
{
	/// <summary>
	/// Specifies how content should be displayed as it appears on the client/browser rendering
	/// process
	/// </summary>
  [DataContract( Name = "ContentDisplay", Namespace = "urn:enterprise:content" )]
  public enum ContentDisplay
  {
		/// <summary>
		/// Uses the default client action as defined by the HTTP specification
		/// </summary>
	  [EnumMember]
	  Default = 0,

		/// <summary>
		/// Content or object should be treated as a division of a larger and encompassing section, and
		/// placed accordingly (e.g. paragraph, header, or table)
		/// </summary>
		[EnumMember]
	  Block = 1, // 1-15 = content division

		/// <summary>
		/// Content or object should be displayed within the text-flow of the encompassing parent
		/// (e.g. span, hyperlink, label)
		/// </summary>
		[EnumMember]
	  Inline = 2, // 1-15 = content division

		/// <summary>
		/// Content or object should be treated as a subdivision within a logically distinct section,
		/// but displayed as a standard inline-wrapped element (e.g. table-cell, list-item)
		/// </summary>
		[EnumMember]
	  InlineBlock = 3, // 1-15 = content division

	  /// <summary>
	  /// Content or object is displayed in <see cref="Block"/> and is a heading-level 1
	  /// </summary>
	  [EnumMember]
	  H1 = 16, // 16-31 = header level

	  /// <summary>
	  /// Content or object is displayed in <see cref="Block"/> and is a heading-level 2
	  /// </summary>
	  [EnumMember]
	  H2 = 17, // 16-31 = header level

	  /// <summary>
	  /// Content or object is displayed in <see cref="Block"/> and is a heading-level 3
	  /// </summary>
	  [EnumMember]
	  H3 = 18, // 16-31 = header level

	  /// <summary>
	  /// Content or object is displayed in <see cref="Block"/> and is a heading-level 4
	  /// </summary>
	  [EnumMember]
	  H4 = 19, // 16-31 = header level

	  /// <summary>
	  /// Content or object is displayed in <see cref="Block"/> and is a heading-level 5
	  /// </summary>
	  [EnumMember]
	  H5 = 20, // 16-31 = header level

	  /// <summary>
	  /// Content or object is displayed in <see cref="Block"/> and is a heading-level 6
	  /// </summary>
	  [EnumMember]
	  H6 = 21, // 16-31 = header level

	  /// <summary>
	  /// Content or object is displayed in <see cref="Block"/> and is a division of generalized human-text type
	  /// </summary>
	  [EnumMember]
	  Paragraph = 32, //32-47 = generalized and measured structures

	  /// <summary>
	  /// Content or object is displayed in <see cref="Block"/> and is a series of semi-formatted, but 
	  /// unflowed text (i.e. numeric or alphabetical values are assumed not to be table-structures),
	  /// (or specialized)
	  /// </summary>
	  [EnumMember]
	  PreformattedText = 33, //32-47 = generalized and measured structures

	  /// <summary>
	  /// Content or object is displayed in <see cref="Inline"/> and is a division of generalized human-text type
	  /// formatted as a block-quotation
	  /// </summary>
	  [EnumMember]
	  Blockquote = 34, //32-47 = generalized and measured structures

	  /// <summary>
	  /// Content or object is displayed in <see cref="Inline"/> and is a division of generalized human-text type
	  /// formatted as a citation
	  /// </summary>
	  [EnumMember]
	  Cite = 35, //32-47 = generalized and measured structures

	  /// <summary>
	  /// Content or object is displayed in <see cref="Inline"/> and is a division of generalized human-text type
		/// formatted as an inline textual form of code
	  /// </summary>
	  [EnumMember]
	  Code = 36, //32-47 = generalized and measured structures

	  /// <summary>
	  /// Content or object is displayed in <see cref="Block"/> and is a division of structural semantic type
	  /// </summary>
	  [EnumMember]
	  Article = 48, //48-63 = structural semantic

	  /// <summary>
	  /// Content or object is displayed in <see cref="Block"/> and is a division of structural semantic type
	  /// </summary>
	  [EnumMember]
	  Section = 49, //48-63 = structural semantic

	  /// <summary>
	  /// Content or object is displayed in <see cref="Block"/> and is a division of structural semantic type
	  /// </summary>
	  [EnumMember]
	  Header = 50, //48-63 = structural semantic
		
		/// <summary>
		/// Content or object is displayed in <see cref="Block"/> and is a division of structural semantic type
		/// </summary>
		[EnumMember]
	  Footer = 51, //48-63 = structural semantic

	  /// <summary>
	  /// Content or object is displayed in <see cref="Block"/> and is a division of structural semantic type
	  /// </summary>
	  [EnumMember]
	  Navigation = 52, //48-63 = structural semantic

	  /// <summary>
	  /// Content or object is displayed in <see cref="Block"/> and is a division of structural semantic type
	  /// </summary>
	  [EnumMember]
	  Figure = 53, //48-63 = structural semantic

	  /// <summary>
	  /// Content or object is displayed in <see cref="Block"/> and is a division of structural semantic type
	  /// </summary>
	  [EnumMember]
	  Aside = 54, //48-63 = structural semantic

	  /// <summary>
	  /// Content or object is displayed in <see cref="Block"/> and is a division of tabular type
	  /// </summary>
	  [EnumMember]
	  Table = 64, //64-79 = tabular structures
		
		/// <summary>
		/// Content or object is displayed in <see cref="Block"/> and is a division of tabular type
		/// </summary>
		[EnumMember]
	  TableHeader = 65, //64-79 = tabular structures

	  /// <summary>
	  /// Content or object is displayed in <see cref="Block"/> and is a division of tabular type
	  /// </summary>
	  [EnumMember]
	  TableBody = 66, //64-79 = tabular structures

	  /// <summary>
	  /// Content or object is displayed in <see cref="Block"/> and is a division of tabular type
	  /// </summary>
		[EnumMember]
	  TableFooter = 67, //64-79 = tabular structures

	  /// <summary>
	  /// Content or object is displayed in <see cref="Block"/> and is a division of row-based tabular type
	  /// </summary>
	  [EnumMember]
	  TableRow = 68, //64-79 = tabular structures

	  /// <summary>
	  /// Content or object is displayed in <see cref="InlineBlock"/> and is a division of cell-based tabular type
	  /// </summary>
	  [EnumMember]
	  TableCell = 69, //64-79 = tabular structures

		/// <summary>
		/// Content or object is displayed in <see cref="InlineBlock"/> and is a division of header-cell-based tabular type
		/// </summary>
		[EnumMember]
	  TableHeaderCell = 70, //64-79 = tabular structures

	  /// <summary>
	  /// Content or object is displayed in <see cref="Block"/> and is a division of tabular type
	  /// </summary>
	  [EnumMember]
	  Caption = 71, //64-79 = tabular structures

	  /// <summary>
	  /// Content or object is displayed in <see cref="Block"/> and denotes a series of block-items starting with
	  /// a sequence identifier (usually a series of contiguous numbers or letters)
	  /// </summary>
	  [EnumMember]
	  OrderedList = 80, //80-127 = list items

	  /// <summary>
	  /// Content or object is displayed in <see cref="Block"/> and denotes a series of list-item details
	  /// </summary>
	  [EnumMember]
	  UnorderedList = 81, //80-127 = list items
		
		/// <summary>
		/// Content or object is displayed in <see cref="Block"/> and denotes an element of a list specifier type
		/// </summary>
		[EnumMember]
	  ListItem = 82, //80-127 = list items

	  /// <summary>
	  /// Content or object is displayed in <see cref="Block"/> and denotes a series of definition-lists where
	  /// name-value details follow the name as a description
	  /// </summary>
	  [EnumMember]
	  DefinitionList = 83, //80-127 = list items

	  /// <summary>
	  /// Content or object is displayed in <see cref="Block"/> and denotes an element of a definition-list specifier type
	  /// </summary>
	  [EnumMember]
	  DefinitionListItem = 84, //80-127 = list items

	  /// <summary>
	  /// Content or object is displayed in <see cref="Block"/> and denotes an element of a list specifier type after
	  /// a definition-list has been specified
	  /// </summary>
	  [EnumMember]
	  DefinitionListItemDescription = 85, //80-127 = list items

  }
}
