/*
 * Documents one message property: its name, a reference to its type definition, whether it is
 * patchable, title, description, an example value and sections.
 */
using System;
using System.Collections.Concurrent;
using Foundation.Documentation;


namespace Foundation.Serialization.Documentation
{
    [DataObject("property")]
    public interface IPropertyDefinition
    {
        String Name { get; }

        IMessageDefinitionReference Definition { get; }

        Boolean Patchable { get; }
        String Title { get; }
        String Description { get; }
        Object ExampleValue { get; }
        IDocumentSectionCollection Documentation { get; }
    }
}
