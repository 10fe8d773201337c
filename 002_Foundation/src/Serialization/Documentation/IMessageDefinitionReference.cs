/*
 * Points at a definition by namespace and name, with nullable nullability and enum flags. A
 * collection reference nests its element reference through the same type.
 */
using System;
using System.Collections.Concurrent;

namespace Foundation.Serialization.Documentation
{
    [DataObject("definition_reference")]
    public interface IMessageDefinitionReference
    {
        String Namespace { get; }
        String Name { get; }
        bool? Nullable { get; }
        bool? IsEnum { get; }

        CollectionFormat? CollectionFormat { get; }
        IMessageDefinitionReference CollectionDefinition { get; }
    }
}
