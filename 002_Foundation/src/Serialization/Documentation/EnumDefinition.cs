/*
 * Data-bound record describing one enum member for documentation (name, value, title, description
 * and sections), plus a list type for sets of them; each DataProperty attribute gives the key the
 * field is written under.
 */
using System.Collections.Generic;
using Foundation.Documentation;

namespace Foundation.Serialization.Documentation
{
	[DataObject]
	public class EnumDefinition : IEnumDefinition
	{
		[DataProperty("name")]
		public string Name { get; set; }

		/// <summary>
		/// Typed as object, so members of any underlying enum type can be carried.
		/// </summary>
		[DataProperty("value")]
		public object Value { get; set; }

		[DataProperty("title")]
		public string Title { get; set; }

		[DataProperty("description")]
		public string Description { get; set; }

		[DataProperty("documentation")]
		public IDocumentSectionCollection Documentation { get; set; }
	}

    [DataObject]
	public class EnumDefinitionCollection : List<IEnumDefinition>, IEnumDefinitionCollection
	{
		public EnumDefinitionCollection()
		{ }

		public EnumDefinitionCollection(int capacity)
			: base(capacity)
		{ }

		public EnumDefinitionCollection(IEnumerable<IEnumDefinition> collection)
			: base(collection)
		{ }
	}
}
