using System.Linq;
using Enterprise.Serialization;
using System.Runtime.Serialization;
using Enterprise.ServiceModel;
using Enterprise.Collections;

namespace Enterprise.ContentManagement
{
    /// <summary>
    /// Represents a common content search response from an application or service.
    /// </summary>
    [DataRoot("response")]
    [DataContract(Name = "ContentSearchResponse", Namespace = "urn:enterprise:content")]
    public class ContentSearchResponse : ResultPage, IAck
    {
        /// <summary>
        /// Initializes a new instance of the ContentSearchResponse class.
        /// </summary>
        public ContentSearchResponse()
        {
            // A new response starts as a success with status 200 until a handler sets otherwise.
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
        [DataList("message", DataSetType.Content, DataSetType.Inherit)]
        public string Message { get; set; }

        /// <summary>
        /// Holds the errors for the search; it stays null unless assigned. The paging fields come
        /// from the ResultPage base.
        /// </summary>
        [DataMember]
        [DataProperty("exceptions", DataSetType.Content, DataSetType.Inherit)]
        public RequestErrorCollection Exceptions { get; set; }


        /// <summary>
        /// Gets or sets the content items of the response.
        /// </summary>
        [DataMember]
        [DataProperty("items", DataSetType.Content, DataSetType.Inherit)]
        public ContentCollection Items { get; set; }
    }
}
