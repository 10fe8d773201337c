/*
 * Points to a message definition by namespace and name instead of embedding it. Nullable flags
 * mark nullability and enum-ness, and they stay unset rather than false when unknown.
 * CollectionDefinition nests another reference, so a list of lists becomes a chain of references,
 * each carrying its own collection format.
 */
using System.Collections.Generic;
using Foundation.Documentation;

namespace Foundation.Serialization.Documentation
{
	[DataObject]
	public class MessageDefinitionReference : IMessageDefinitionReference
	{
		[DataProperty("namespace")]
		public string Namespace { get; set; }

		[DataProperty("name")]
		public string Name { get; set; }

		[DataProperty("nullable")]
		public bool? Nullable { get; set; }

		[DataProperty("enum")]
		public bool? IsEnum { get; set; }

		[DataProperty("collection_format")]
		public CollectionFormat? CollectionFormat { get; set; }

		[DataProperty("collection_definition")]
		public IMessageDefinitionReference CollectionDefinition { get; set; }
	}

    [DataObject]
	public class MessageDefinitionReferenceCollection : List<IMessageDefinitionReference>, IMessageDefinitionReferenceCollection
	{
		public MessageDefinitionReferenceCollection()
		{ }

		public MessageDefinitionReferenceCollection(int capacity)
			: base(capacity)
		{ }

		public MessageDefinitionReferenceCollection(IEnumerable<IMessageDefinitionReference> collection)
			: base(collection)
		{ }
	}
}
