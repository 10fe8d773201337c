using System.Runtime.Serialization;
using Enterprise.Serialization;

namespace Enterprise.ContentManagement
{
    /// <summary>
    /// Represents a content template.
    /// </summary>
    [DataContract(Name = "ContentTemplate", Namespace = "urn:enterprise:content")]
    [DataRoot("template")]
    public sealed class ContentTemplate : ContentSection
    {
        /// <summary>
        /// Initializes a new instance of the ContentTemplate class.
        /// </summary>
        public ContentTemplate()
        {
        }

        /// <summary>
        /// Gets or sets the name of the template engine.
        /// </summary>
        [DataMember]
        [DataAttribute("template_engine", DataSetType.Content)]
        public string TemplateEngine { get; set; }
    }
}
