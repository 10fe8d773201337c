/*
 * Serializable description of one message type for documentation output. Namespace, name and
 * version identify it, while title, description and document sections explain it. Properties, enum
 * values and the collection settings describe its shape. CollectionDefinition points at another
 * message through a reference object instead of nesting a full definition. The collection class is
 * a plain List with the three usual List constructors.
 */
using System.Collections.Generic;
using Foundation.Documentation;

namespace Foundation.Serialization.Documentation
{
	[DataObject]
	public class MessageDefinition : IMessageDefinition
	{
		[DataProperty("namespace")]
		public string Namespace { get; set; }

		[DataProperty("name")]
		public string Name { get; set; }

		[DataProperty("version")]
		public string Version { get; set; }

		[DataProperty("title")]
		public string Title { get; set; }

		[DataProperty("description")]
		public string Description { get; set; }

		[DataProperty("documentation")]
		public IDocumentSectionCollection Documentation { get; set; }

		[DataProperty("properties")]
		public IPropertyDefinitionCollection Properties { get; set; }

		[DataProperty("enum_values")]
		public IEnumDefinitionCollection EnumValues { get; set; }

		[DataProperty("collection_format")]
		public CollectionFormat? CollectionFormat { get; set; }

		[DataProperty("collection_definition")]
		public IMessageDefinitionReference CollectionDefinition { get; set; }
	}

    [DataObject]
	public class MessageDefinitionCollection : List<IMessageDefinition>, IMessageDefinitionCollection
	{
		public MessageDefinitionCollection()
		{ }

		public MessageDefinitionCollection(int capacity)
			: base(capacity)
		{ }

		public MessageDefinitionCollection(IEnumerable<IMessageDefinition> collection)
			: base(collection)
		{ }
	}
}
