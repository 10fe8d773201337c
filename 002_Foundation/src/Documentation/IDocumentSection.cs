/*
 * Documentation tree node serialized as "section": a type, text, attributes and nested child
 * sections.
 */
using Foundation.Serialization;
using System;

namespace Foundation.Documentation {
    [DataObject("section")]
    public interface IDocumentSection
    {
        string Type { get; }
        string Text { get; }
        IDocumentAttributeCollection Attributes { get; }
        IDocumentSectionCollection Sections { get; }
    }
}
