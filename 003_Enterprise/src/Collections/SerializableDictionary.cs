/*
 * Dictionary subclass marked as a collection data contract, so its entries serialize as Key/Value
 * pairs. Items is left out of that contract and instead wraps the dictionary in a
 * DictionarySerializer for the DataList-based serializer.
 */
using Enterprise.Serialization;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.XPath;

namespace Enterprise.Collections
{
	/// <summary>
  /// A serializable wrapper around Dictionary&lt;TKey, TValue&gt; to allow serialization using DataContractSerializer
  /// </summary>
  [CollectionDataContract(
      KeyName   = "Key",
      ValueName = "Value",
    Namespace = "urn:enterprise:collections"
  )]
	[DataRoot( "dictionary", IgnoreEnumerator = true )]
	public class SerializableDictionary<TKey, TValue>
    : Dictionary<TKey, TValue>
	{
		[IgnoreDataMember]
		[DataList( "item", DataSetType.Content, DataSetType.Inherit )]
		public DictionarySerializer<TKey, TValue> Items
		{
			get
			{
				// A new wrapper is created on every read, and nothing is cached on the dictionary.
				return new DictionarySerializer<TKey, TValue>( this );
			}
		}
	}
}
