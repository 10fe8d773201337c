/*
 * Documents one enum member: its name, its value as an Object, title, description and
 * documentation sections.
 */
using System;
using System.Collections.Concurrent;
using Foundation.Documentation;

namespace Foundation.Serialization.Documentation
{
    [DataObject("enum")]
    public interface IEnumDefinition
    {
        String Name { get; }
        Object Value { get; }
        String Title { get; }
        String Description { get; }
        IDocumentSectionCollection Documentation { get; }
    }
}
