using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Enterprise.Serialization;

namespace Enterprise.ContentManagement
{
    /// <summary>
    /// Represents a common summary view of any content item.
    /// </summary>
    [DataContract(Name = "ContentSummary", Namespace = "urn:enterprise:content")]
    [KnownType("GetKnownTypes")]
    [DataRoot("summary")]
    public class ContentSummary : Content
    {
        /// <summary>
        /// A list of known types for serialization.
        /// </summary>
        public static List<Type> GetKnownTypes()
        {
            // Shared static list; entries added by a caller affect every later serialization.
            return _knownTypes ?? (_knownTypes = AppendDefaultKnownTypes());
        }

        /// <summary>
        /// References derive from ContentSummary, so they must be declared for polymorphic summary
        /// members to deserialize.
        /// </summary>
        private static List<Type> _knownTypes = AppendDefaultKnownTypes();

        private static List<Type> AppendDefaultKnownTypes()
        {
            return new List<Type>
            {
                typeof(ContentReference)
            };
        }
        /// <summary>
        /// Initializes a new instance of the ContentSummary class.
        /// </summary>
        public ContentSummary()
        {
            // A new summary never has a null title or summary; both start as plain text with
            // default display, so callers can set Value directly.
            this.Display = ContentDisplay.Default;
            this.Title = new ContentItem { Display = ContentDisplay.Default, Allowance = RichContentAllowance.PlainText };
            this.Summary = new ContentItem { Display = ContentDisplay.Default, Allowance = RichContentAllowance.PlainText };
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
        /// Display and Style apply to the summary as a whole, separate from the Display on its
        /// title and summary items.
        /// </summary>
        [DataMember]
        [DataAttribute("display", DataSetType.Content)]
        public ContentDisplay Display { get; set; }

        [DataMember]
        [DataAttribute("style", DataSetType.Content)]
        public string Style { get; set; }

        /// <summary>
        /// Order puts the title before the summary when the data is written out.
        /// </summary>
        [DataMember]
        [DataProperty("title", DataSetType.Content, DataSetType.Inherit, Order = 0)]
        public ContentItem Title { get; set; }

        [DataMember]
        [DataProperty("summary", DataSetType.Content, DataSetType.Inherit, Order = 1)]
        public ContentItem Summary { get; set; }
    }
}
