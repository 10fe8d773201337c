using System.Runtime.Serialization;
using Enterprise.Serialization;

namespace Enterprise.Collections
{
    /// <summary>
    /// Represents a simple paired item, used for double indexing of serializable types.
    /// </summary>
    [DataRoot("pair")]
    [DataContract(Namespace = "urn:enterprise:collections")]
    [PrimaryKey(DataValue.LocalKey)]
    public class Pair<TKey, TValue>
    {
        /// <summary>
        /// Initializes a new instance of the Pair class.
        /// </summary>
        public Pair()
        {
        }

        /// <summary>
        /// Initializes a new instance of the Pair class.
        /// </summary>
        public Pair(TKey key, TValue value)
        {
            // The key is also the local primary key declared on the class.
            Key = key;
            Value = value;
        }

        /// <summary>
        /// Gets or sets the key object.
        /// </summary>
        [LocalKey]
        [DataMember]
        [DataProperty("key", DataSetType.Content, DataSetType.Inherit)]
        public TKey Key { get; set; }

        /// <summary>
        /// Gets or sets the value object.
        /// </summary>
        [DataMember]
        [DataProperty("value", DataSetType.Content, DataSetType.Inherit)]
        public TValue Value { get; set; }
    }
}
