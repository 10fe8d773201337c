/*
 * Abstract base for every content node, holding the metadata they share: uri, oid, provider,
 * culture, region, content type, optional expiry and an attribute list. Each property is mapped
 * twice, once for the data contract serializer and once through the custom Data* attributes. Two
 * static tables are built when the type initializes. One lists the derived types that the
 * KnownType attribute asks for through GetKnownTypes. The other maps ContentDisplay values to HTML
 * element names for GetHtmlTag.
 */
namespace Enterprise.ContentManagement
{
	using System;
	using System.Collections.Generic;
	using System.Runtime.Serialization;
	using Enterprise.Serialization;

	[DataRoot("content")]
	[DataContract(Name = "Content", Namespace = "urn:enterprise:content")]
	[KnownType("GetKnownTypes")]

    public abstract class Content
	{
		/// <summary>
		/// Filled by the static initializer before first use. GetKnownTypes rebuilds it only if
		/// something has set it back to null.
		/// </summary>
		private static List<Type> _knownTypes = Content.AppendDefaultKnownTypes();
		private static Dictionary<ContentDisplay, String> _tags = Content.LoadDisplayTags();

		/// <summary>
		/// Named by the KnownType attribute, so the data contract serializer calls it to resolve
		/// derived types. It hands back the one shared list instance, so a change a caller makes to
		/// that list affects every later call.
		/// </summary>
		public static List<Type> GetKnownTypes()
		{
			if(Content._knownTypes == null)
			{
				Content._knownTypes = Content.AppendDefaultKnownTypes();
			}

			return Content._knownTypes;
		}

		/// <summary>
		/// A derived type has to be added here for the serializer to accept it where Content is the
		/// declared type. BasicContent appears here even though it lives in its own file.
		/// </summary>
		private static List<Type> AppendDefaultKnownTypes()
		{
			var    result  =   new List<Type>();

			result.Add(typeof(ContentSection));
			result.Add(typeof(ContentArticle));
			result.Add(typeof(ContentReference));
			result.Add(typeof(ContentBinary));
			result.Add(typeof(ContentSummary));
			result.Add(typeof(ContentXml));
			result.Add(typeof(ContentTemplate));
			result.Add(typeof(BasicContent));

			return result;
		}

		[DataMember]
		[DataAttribute("uri", DataSetType.Content)]
		public String Uri
		{
			get;
			set;
		}

		[DataMember]
		[DataAttribute("oid", DataSetType.Content)]
		public OpenIdentifier Oid
		{
			get;
			set;
		}

		[DataMember]
		[DataAttribute("provider", DataSetType.Content)]
		public String Provider
		{
			get;
			set;
		}

		[DataMember]
		[DataAttribute("culture", DataSetType.Content)]
		public String Culture
		{
			get;
			set;
		}

		[DataMember]
		[DataAttribute("region", DataSetType.Content)]
		public String Region
		{
			get;
			set;
		}

		[DataMember]
		[DataAttribute("contentType", DataSetType.Content)]
		public String ContentType
		{
			get;
			set;
		}

		[DataMember]
		[DataAttribute("expires", DataSetType.Content)]
		public TimeSpan? Expires
		{
			get;
			set;
		}

		[DataMember]
		[DataProperty("attributes", DataSetType.Content, DataSetType.Inherit, Order = 99)]
		public ContentAttributeCollection Attributes
		{
			get;
			set;
		}

		/// <summary>
		/// Default always yields defaultTag, even if a mapping for it were added. Displays without a
		/// mapping also yield defaultTag.
		/// </summary>
		public static String GetHtmlTag(ContentDisplay type, String defaultTag)
		{
			String    result  =   null;

			// Worked cases: (H2, "div") finds "h2" in the table and returns it. (Default, "span")
			// returns "span" without a lookup.
			if(type == ContentDisplay.Default || !Content._tags.TryGetValue(type, out result))
			{
				return defaultTag;
			}

			return result;
		}

		/// <summary>
		/// Runs once in the static initializer. Dictionary.Add throws on a repeated key, so adding
		/// a display that is already mapped would make Content's type initialization fail. Several
		/// displays may share a tag, as Block and InlineBlock both give "div".
		/// </summary>
		private static Dictionary<ContentDisplay, String> LoadDisplayTags()
		{
			var    result  =   new Dictionary<ContentDisplay, String>();
			
			result.Add(ContentDisplay.Article, "article");
			result.Add(ContentDisplay.Aside, "aside");
			result.Add(ContentDisplay.Block, "div");
			result.Add(ContentDisplay.Blockquote, "blockquote");
			result.Add(ContentDisplay.Caption, "caption");
			result.Add(ContentDisplay.Cite, "cite");
			result.Add(ContentDisplay.Code, "code");
			result.Add(ContentDisplay.DefinitionList, "dl");
			result.Add(ContentDisplay.DefinitionListItem, "dt");
			result.Add(ContentDisplay.DefinitionListItemDescription, "dd");
			result.Add(ContentDisplay.Figure, "figure");
			result.Add(ContentDisplay.Footer, "footer");
			result.Add(ContentDisplay.H1, "h1");
			result.Add(ContentDisplay.H2, "h2");
			result.Add(ContentDisplay.H3, "h3");
			result.Add(ContentDisplay.H4, "h4");
			result.Add(ContentDisplay.H5, "h5");
			result.Add(ContentDisplay.H6, "h6");
			result.Add(ContentDisplay.Header, "header");
			result.Add(ContentDisplay.Inline, "span");
			result.Add(ContentDisplay.InlineBlock, "div");
			result.Add(ContentDisplay.ListItem, "li");
			result.Add(ContentDisplay.Navigation, "nav");
			result.Add(ContentDisplay.OrderedList, "ol");
			result.Add(ContentDisplay.Paragraph, "p");
			result.Add(ContentDisplay.PreformattedText, "pre");
			result.Add(ContentDisplay.Section, "section");
			result.Add(ContentDisplay.Table, "table");
			result.Add(ContentDisplay.TableBody, "tbody");
			result.Add(ContentDisplay.TableCell, "td");
			result.Add(ContentDisplay.TableFooter, "tfoot");
			result.Add(ContentDisplay.TableHeader, "thead");
			result.Add(ContentDisplay.TableHeaderCell, "th");
			result.Add(ContentDisplay.TableRow, "tr");
			result.Add(ContentDisplay.UnorderedList, "ul");

			return result;
		}
	}
}
