/*
 * Keeps a list of content items in which the first item acts as the primary one, and exposes that
 * item's display, allowance, style and value as properties of the whole collection. Getters read
 * the first item and fall back to a default when the list is empty, while setters go through
 * PreparePrimarySet, which first adds an empty item if needed. These forwarding properties carry
 * ignore attributes for data contract, XML and the library's own serializer, so only the listed
 * items are written.
 */
using System;
using System.Collections.Generic;
using Enterprise.Serialization;

namespace Enterprise.ContentManagement
{
    [DataRoot("content")]
    [DataEnumeration("body", typeof(ContentItem), DataSetType.Content, DataSetType.Inherit)]
    [DataEnumeration("attribute", typeof(ContentAttribute), DataSetType.Content, DataSetType.Inherit)]
    [System.Runtime.Serialization.CollectionDataContract(Name = "ContentItemCollection", Namespace = "urn:enterprise:content", ItemName = "Attribute")]
    public class ContentItemCollection : List<ContentItem>
    {
        /// <summary>
        /// Index 0 is the primary item; an empty list yields null rather than throwing.
        /// </summary>
        public ContentItem GetPrimary()
        {
            return (Count <= 0) ? null : this[0];
        }

        /// <summary>
        /// Returns the primary item, appending a new empty one when the list is empty, so a setter
        /// always has an item to write to.
        /// </summary>
        private ContentItem PreparePrimarySet()
        {
            var content = GetPrimary();
            if (content == null)
            {
                content = new ContentItem();
                Add(content);
            }
            return content;
        }
        /// <summary>
        /// Gets or sets the primary display setting.
        /// </summary>
        [System.Runtime.Serialization.IgnoreDataMember]
        [System.Xml.Serialization.XmlIgnore]
        [IgnoreData]
        public ContentDisplay Display
        {
            get
            {
                ContentItem content = GetPrimary();
                // Reading never adds an item; on an empty list Display reports
                // ContentDisplay.Default.
                return (content == null) ? ContentDisplay.Default : content.Display;
            }
            set
            {
                PreparePrimarySet().Display = value;
            }
        }

        /// <summary>
        /// Gets or sets the primary rich content allowance.
        /// </summary>
        [System.Runtime.Serialization.IgnoreDataMember]
        [System.Xml.Serialization.XmlIgnore]
        [IgnoreData]
        public RichContentAllowance Allowance
        {
            get
            {
                ContentItem content = GetPrimary();
                // An empty list reads as plain text.
                return (content == null) ? RichContentAllowance.PlainText : content.Allowance;
            }
            set
            {
                PreparePrimarySet().Allowance = value;
            }
        }

        [System.Runtime.Serialization.IgnoreDataMember]
        [System.Xml.Serialization.XmlIgnore]
        [IgnoreData]
        public string Style
        {
            get
            {
                ContentItem content = GetPrimary();
                return (content == null) ? null : content.Style;
            }
            set
            {
                PreparePrimarySet().Style = value;
            }
        }

        /// <summary>
        /// Gets or sets the primary value.
        /// </summary>
        [System.Runtime.Serialization.IgnoreDataMember]
        [System.Xml.Serialization.XmlIgnore]
        [IgnoreData]
        public string Value
        {
            get
            {
                ContentItem content = GetPrimary();
                return (content == null) ? null : content.Value;
            }
            // For example, setting Value to "Hello" on an empty collection adds one item whose
            // Value is "Hello", and Count becomes 1; on a non-empty list only item 0 changes.
            set
            {
                PreparePrimarySet().Value = value;
            }
        }

        /// <summary>
        /// Returns the value of the primary content.
        /// </summary>
        public override string ToString() { return Value; }

        /// <summary>
        /// Implicitly wraps a content item in a new collection.
        /// </summary>
        public static implicit operator ContentItemCollection(ContentItem right) { return new ContentItemCollection() { right }; }
    }
}
