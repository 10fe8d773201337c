using Foundation.Serialization;

namespace Foundation.Documentation
{
    [DataObject]
    public class DocumentSection : IDocumentSection
    {
        /// <summary>
        /// Gets the content type represented by the section
        /// </summary>
        [DataProperty("type")]
        public string Type { get;  set; }

        /// <summary>
        /// Gets the text conained by the section
        /// </summary>
        [DataProperty("text")]
        public string Text { get;  set; }

        /// <summary>
        /// Gets a collection of annotations provided to fullfil this section
        /// </summary>
        [DataProperty("attributes")]
        public IDocumentAttributeCollection Attributes { get;  set; }

        /// <summary>
        /// Gets the nested sections within this section
        /// </summary>
        [DataProperty("sections")]
        public IDocumentSectionCollection Sections { get; set; }
    }
}
