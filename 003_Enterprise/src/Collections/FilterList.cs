using System.Collections.Generic;
using System.Runtime.Serialization;
using Enterprise.Serialization;

namespace Enterprise.Collections
{
    /// <summary>
    /// Represents a caller filter list, used to restrict a request.
    /// </summary>
    [DataRoot("filter")]
    [DataContract(Namespace = "urn:enterprise:entities")]
    public class FilterList<T>
    {
        /// <summary>
        /// Initializes a new instance of the FilterList class.
        /// </summary>
        public FilterList()
        {
            // A new list is a whitelist with an empty, non-null item list, so callers can add
            // items without checking for null.
            this.FilterType = FilterListType.Whitelist;
            this.Items = new List<T>();
        }

        /// <summary>
        /// Gets or sets the filter list type.
        /// </summary>
        [DataMember]
        [DataAttribute("type", DataSetType.Content)]
        public FilterListType FilterType { get; set; }

        /// <summary>
        /// Gets or sets the serializable filter list items.
        /// </summary>
        [DataMember]
        [DataList("item", DataSetType.Content, DataSetType.Inherit)]
        public List<T> Items { get; set; }
    }
}
