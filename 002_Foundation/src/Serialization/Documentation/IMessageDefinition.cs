/*
 * Documents one message type by namespace, name and version, with its properties or enum values.
 * CollectionFormat and CollectionDefinition describe the element definition when the message is a
 * collection.
 */
using System;
using System.Collections.Concurrent;
using Foundation.Documentation;

namespace Foundation.Serialization.Documentation
{
    [DataObject("message_definition")]
    public interface IMessageDefinition
    {
        String Namespace { get; }
        String Name { get; }
        String Version { get; }
        String Title { get; }
        String Description { get; }
        IDocumentSectionCollection Documentation { get; }

        IPropertyDefinitionCollection Properties { get; }
        IEnumDefinitionCollection EnumValues { get; }

        CollectionFormat? CollectionFormat { get; }
        IMessageDefinitionReference CollectionDefinition { get; }
    }
}
