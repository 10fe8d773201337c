using System.Runtime.Serialization;
using Enterprise.Serialization;

namespace Enterprise.ContentManagement
{
    /// <summary>
    /// Represents an external content reference.
    /// </summary>
    [DataContract(Name = "ContentReference", Namespace = "urn:enterprise:content")]
    [DataRoot("reference")]
    public sealed class ContentReference : ContentSummary
    {
        /// <summary>
        /// Initializes a new instance of the ContentReference class.
        /// </summary>
        public ContentReference()
        {
        }
        /// <summary>
        /// Gets or sets the URI that can retrieve the content.
        /// </summary>
        [DataMember]
        [DataAttribute("resource_uri", DataSetType.Content, Order=2)]
        public string ResourceUri { get; set; }

        /// <summary>
        /// Gets or sets the OID that can locate the content in a content provider.
        /// </summary>
        [DataMember]
        [DataAttribute("resource_oid", DataSetType.Content, Order = 3)]
        public string ResourceOid { get; set; }

        /// <summary>
        /// Gets or sets the name of the provider.
        /// </summary>
        [DataMember]
        [DataAttribute("resource_provider", DataSetType.Content, Order = 4)]
        public string ResourceProvider { get; set; }
    }
}
