using System;
using Enterprise.Serialization;
using System.Runtime.Serialization;
using Enterprise.Collections;

namespace Enterprise.ContentManagement
{
    /// <summary>
    /// Represents a content search request.
    /// </summary>
    [DataRoot("request")]
    [DataContract(Name = "ContentSearchRequest", Namespace = "urn:enterprise:content")]
    public class ContentSearchRequest
    {
        /// <summary>
        /// Gets or sets the requested content provider.
        /// </summary>
        [DataMember]
        [DataProperty("provider", DataSetType.Content, DataSetType.Inherit)]
        public string Provider { get; set; }

        /// <summary>
        /// Gets or sets the optional search query.
        /// </summary>
        [DataMember]
        [DataProperty("query", DataSetType.Content, DataSetType.Inherit)]
        public string Query { get; set; }

        /// <summary>
        /// Gets or sets an optional set of paging parameters.
        /// </summary>
        [DataMember]
        [DataProperty("paging", DataSetType.Content, DataSetType.Inherit)]
        public ResultPage Paging { get; set; }

        /// <summary>
        /// Gets or sets the optional filter list for cultures, which will limit
        /// the content search to the cultures specified.
        /// </summary>
        [DataMember]
        [DataList("culture", DataSetType.Content, DataSetType.Inherit)]
        public FilterList<string> Cultures { get; set; }

        /// <summary>
        /// Gets or sets the optional filter list for regions, which will limit
        /// the content search to the regions specified.
        /// </summary>
        [DataMember]
        [DataList("region", DataSetType.Content, DataSetType.Inherit)]
        public FilterList<string> Regions { get; set; }

        /// <summary>
        /// Gets or sets the date and time of the last collection update.
        /// </summary>
        [DataMember]
        [DataProperty("if_modified_since", DataSetType.Content, DataSetType.Inherit)]
        public DateTime? IfModifiedSince { get; set; }
    }
}
