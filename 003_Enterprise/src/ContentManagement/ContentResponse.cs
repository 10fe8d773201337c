using System;
using System.Linq;
using Enterprise.Serialization;
using System.Runtime.Serialization;
using Enterprise.ServiceModel;

namespace Enterprise.ContentManagement
{
    /// <summary>
    /// Represents a common content response from an application or service.
    /// </summary>
    [DataRoot("response")]
    [DataContract(Name = "ContentResponse", Namespace = "urn:enterprise:content")]
    public class ContentResponse : IAck
    {
        /// <summary>
        /// Initializes a new instance of the ContentResponse class.
        /// </summary>
        public ContentResponse()
        {
            // A new response starts as a success, so a handler that never sets the code reports
            // 200. The code is a decimal, so fractional values round-trip.
            this.StatusCode = 200;
        }

        /// <summary>
        /// Gets or sets the status code of the response.
        /// </summary>
        [DataMember]
        [DataAttribute("status_code", DataSetType.Content)]
        public decimal StatusCode { get; set; }

        /// <summary>
        /// Gets or sets an optional service response message.
        /// </summary>
        [DataMember]
        [DataProperty("message", DataSetType.Content, DataSetType.Inherit)]
        public string Message { get; set; }

        /// <summary>
        /// Holds the errors raised while serving the request; it stays null unless a handler
        /// assigns it.
        /// </summary>
        [DataMember]
        [DataProperty("exceptions", DataSetType.Content, DataSetType.Inherit)]
        public RequestErrorCollection Exceptions { get; set; }

        /// <summary>
        /// Gets or sets the content of the response.
        /// </summary>
        [DataMember]
        [DataList("content", DataSetType.Content, DataSetType.Inherit)]
        [DataList("section", typeof(ContentSection), DataSetType.Content, DataSetType.Inherit)]
        [DataList("article", typeof(ContentArticle), DataSetType.Content, DataSetType.Inherit)]
        [DataList("reference", typeof(ContentReference), DataSetType.Content, DataSetType.Inherit)]
        [DataList("binary", typeof(ContentBinary), DataSetType.Content, DataSetType.Inherit)]
        [DataList("summary", typeof(ContentSummary), DataSetType.Content, DataSetType.Inherit)]
        [DataList("xml", typeof(ContentXml), DataSetType.Content, DataSetType.Inherit)]
        [DataList("template", typeof(ContentTemplate), DataSetType.Content, DataSetType.Inherit)]
        [DataList("basic", typeof(BasicContent), DataSetType.Content, DataSetType.Inherit)]
        public Content Content { get; set; }

        /// <summary>
        /// Gets or sets the requested culture.
        /// </summary>
        [DataMember]
        [DataAttribute("culture", DataSetType.Content)]
        public string Culture { get; set; }

        /// <summary>
        /// Gets or sets the requested region.
        /// </summary>
        [DataMember]
        [DataAttribute("region", DataSetType.Content)]
        public string Region { get; set; }

        /// <summary>
        /// Gets or sets the name of the provider.
        /// </summary>
        [DataMember]
        [DataAttribute("provider", DataSetType.Content)]
        public string Provider { get; set; }

        /// <summary>
        /// Gets or sets the URI that can retrieve the content.
        /// </summary>
        [DataMember]
        [DataProperty("uri", DataSetType.Content, DataSetType.Inherit)]
        public string Uri { get; set; }

        /// <summary>
        /// Gets or sets the OID that can locate the content in a content provider.
        /// </summary>
        [DataMember]
        [DataProperty("oid", DataSetType.Content, DataSetType.Inherit)]
        public OpenIdentifier Oid { get; set; }

        /// <summary>
        /// Gets or sets the optional expiration time span that affects caching.
        /// </summary>
        [DataMember]
        [DataAttribute("expires", DataSetType.Content)]
        public TimeSpan? Expires { get; set; }
    }
}
