using System.Runtime.Serialization;
using Enterprise.Serialization;
using System.Xml.Serialization;

namespace Enterprise.ContentManagement
{
    /// <summary>
    /// Represents XML content.
    /// </summary>
    [DataContract(Name = "ContentXml", Namespace = "urn:enterprise:content")]
    [DataRoot("xml")]
    public sealed class ContentXml : Content
    {
        /// <summary>
        /// Initializes a new instance of the ContentXml class.
        /// </summary>
        public ContentXml()
        {
        }
    }
}
