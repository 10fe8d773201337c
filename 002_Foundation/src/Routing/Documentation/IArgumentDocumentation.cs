/*
 * Describes one documented operation argument, serialized as argument_documentation. It links the
 * argument to its message definition, says whether it is required or patchable, and carries text,
 * attributes and sections.
 */
using System;
using Foundation.Serialization;
using Foundation.Serialization.Documentation;
using Foundation.Documentation;

namespace Foundation.Routing.Documentation
{
    [DataObject("argument_documentation")]
    public interface IArgumentDocumentation
    {
        String Name { get; }
        IMessageDefinitionReference Definition { get; }
        Boolean Required { get; }
        Boolean Patchable { get; }
        String Title { get; }
        String Description { get; }
        /// <summary>
        /// Typed as Object, so the example can hold a value of any type.
        /// </summary>
        Object ExampleValue { get; }

        IDocumentAttributeCollection Attributes { get; }
        IDocumentSectionCollection Sections { get; }
    }
}
