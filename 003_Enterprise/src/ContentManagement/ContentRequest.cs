using System;
using Enterprise.Serialization;
using System.Runtime.Serialization;

namespace Enterprise.ContentManagement
{
    /// <summary>
    /// Represents a content request.
    /// </summary>
    [DataRoot("request")]
    [DataContract(Name = "ContentRequest", Namespace = "urn:enterprise:content")]
    public class ContentRequest
    {
        /// <summary>
        /// Gets or sets the requested URI.
        /// </summary>
        [DataMember]
        [DataProperty("uri", DataSetType.Content, DataSetType.Inherit)]
        public string Uri { get; set; }

        /// <summary>
        /// Gets or sets the requested OID.
        /// </summary>
        [DataMember]
        [DataProperty("oid", DataSetType.Content, DataSetType.Inherit)]
        public OpenIdentifier Oid { get; set; }
        /// <summary>
        /// Gets or sets the requested content provider.
        /// </summary>
        [DataMember]
        [DataProperty("provider", DataSetType.Content, DataSetType.Inherit)]
        public string Provider { get; set; }

        /// <summary>
        /// Gets or sets the requested culture.
        /// </summary>
        [DataMember]
        [DataProperty("culture", DataSetType.Content, DataSetType.Inherit)]
        public string Culture { get; set; }

        /// <summary>
        /// Gets or sets the requested region.
        /// </summary>
        [DataMember]
        [DataProperty("region", DataSetType.Content, DataSetType.Inherit)]
        public string Region { get; set; }
        /// <summary>
        /// Gets or sets the date and time of the last collection update.
        /// </summary>
        [DataMember]
        [DataProperty("if_modified_since", DataSetType.Content, DataSetType.Inherit)]
        public DateTime? IfModifiedSince { get; set; }
    }
}
