using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Enterprise.Serialization;

namespace Enterprise.ContentManagement
{
    /// <summary>
    /// Represents primitive content or property.
    /// </summary>
    [DataContract(Name = "ContentItem", Namespace = "urn:enterprise:content")]
    [KnownType("GetKnownTypes")]
    [DataRoot("item")]
    public class ContentItem : IContentItem
    {
        /// <summary>
        /// A list of known types for serialization.
        /// </summary>
        public static List<Type> GetKnownTypes()
        {
            // The null check is a guard only; the static field initializer has already filled the
            // list before any call can reach here.
            return _knownTypes ?? (_knownTypes = AppendDefaultKnownTypes());
        }

        /// <summary>
        /// The same list instance is handed out on every call, so a caller that adds to it changes
        /// the known types for every later serialization.
        /// </summary>
        private static List<Type> _knownTypes = AppendDefaultKnownTypes();

        private static List<Type> AppendDefaultKnownTypes()
        {
            return new List<Type>
            {
                typeof(ContentAttribute)
            };
        }
        /// <summary>
        /// The value is null when the item is used as a plain string value.
        /// </summary>
        [DataMember]
        [DataAttribute("display", DataSetType.Content)]
        public ContentDisplay Display { get; set; }

        [DataMember]
        [DataAttribute("allowance", DataSetType.Content)]
        public RichContentAllowance Allowance { get; set; }

        [DataMember]
        [DataAttribute("style", DataSetType.Content)]
        public string Style { get; set; }

        /// <summary>
        /// Serialized as the element text rather than as an attribute or child element.
        /// </summary>
        [DataMember]
        [DataText]
        public string Value { get; set; }

        /// <summary>
        /// Returns a string representation of the content value.
        /// </summary>
        public override string ToString() { return Value; }

        /// <summary>
        /// Implicitly converts a string into a content item holding it as its value.
        /// </summary>
        public static implicit operator ContentItem(string right) { return new ContentItem { Value = right }; }
    }
}
