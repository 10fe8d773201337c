using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Enterprise.Serialization;

namespace Enterprise.ContentManagement
{
    /// <summary>
    /// Represents a complete content section.
    /// </summary>
    [DataContract(Name = "ContentSection", Namespace = "urn:enterprise:content")]
    [KnownType("GetKnownTypes")]
    [DataRoot("section")]
    public class ContentSection : Content
    {
        /// <summary>
        /// A list of known types for serialization.
        /// </summary>
        public static List<Type> GetKnownTypes()
        {
            // The static initializer fills the list first, so the null check never changes it; the
            // shared list is handed to every caller.
            return _knownTypes ?? (_knownTypes = AppendDefaultKnownTypes());
        }

        /// <summary>
        /// Lets a section carry nested articles and templates through the data contract serializer.
        /// </summary>
        private static List<Type> _knownTypes = AppendDefaultKnownTypes();

        private static List<Type> AppendDefaultKnownTypes()
        {
            return new List<Type>
            {
                typeof(ContentArticle),
                typeof(ContentTemplate)
            };
        }
        /// <summary>
        /// Initializes a new instance of the ContentSection class.
        /// </summary>
        public ContentSection()
        {
        }

        /// <summary>
        /// Gets or sets the publish date of the item.
        /// </summary>
        [DataMember]
        [DataAttribute("publish_date", DataSetType.Content)]
        public DateTime? PublishDate { get; set; }

        /// <summary>
        /// Gets or sets the last build date of the item.
        /// </summary>
        [DataMember]
        [DataAttribute("last_build_date", DataSetType.Content)]
        public DateTime? LastBuildDate { get; set; }

        /// <summary>
        /// Paths are only checked up to the target file. If the last modified date
        /// of the target file has exceeded any containing collection, this value should
        /// be set. It indicates that regardless that the zone section validates against
        /// the latest update signal, the content has changed.
        /// </summary>
        [DataMember]
        [DataAttribute("has_changed", DataSetType.Content)]
        public bool? HasChanged { get; set; }

        /// <summary>
        /// These members repeat the shape of ContentSummary; a section derives directly from
        /// Content and inherits none of them.
        /// </summary>
        [DataMember]
        [DataAttribute("display", DataSetType.Content)]
        public ContentDisplay Display { get; set; }

        [DataMember]
        [DataAttribute("style", DataSetType.Content)]
        public string Style { get; set; }

        /// <summary>
        /// Order places the title first, then the body, then the nested sections when written out.
        /// </summary>
        [DataMember]
        [DataProperty("title", DataSetType.Content, DataSetType.Inherit, Order = 0)]
        public ContentItem Title { get; set; }

        /// <summary>
        /// Written as repeated body elements rather than as one wrapping element.
        /// </summary>
        [DataMember]
        [DataList("body", DataSetType.Content, DataSetType.Inherit, Order = 1)]
        public ContentItemCollection Body { get; set; }

        /// <summary>
        /// Nested sections; a null value leaves the section without child sections.
        /// </summary>
        [DataMember]
        [DataProperty("sections", DataSetType.Content, DataSetType.Inherit, Order = 2)]
        public ContentCollection Sections { get; set; }
    }
}
