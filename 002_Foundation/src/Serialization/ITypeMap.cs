/*
 * Full serialization map of a type: its identity, constructor, properties and dependencies, base
 * type, interfaces and derived implementations. It holds default maps for single values,
 * collections and dictionaries, and the properties that carry value, collection or dictionary
 * content. It also holds the emit rules, access mode, name comparison and depth and size limits.
 */
using System;
using System.Collections.Concurrent;
using Foundation.Collections;
using Foundation.Reflection;

namespace Foundation.Serialization
{
    public interface ITypeMap
    {
        Type Type { get; }
        bool IsOptional { get; }
        string Name { get; }
        string Namespace { get; }
        DynamicType TypeManagement { get; }
        NewObjectDelegate DefaultConstructor { get; }

        IPropertyMapCollection Properties { get; }
        IDependencyMapCollection Dependencies { get; }

        ITypeMap BaseType { get; }
        ITypeMapCollection Interfaces { get; }
        /// <summary>
        /// The derived-type collection, so lookups of a serialized name against this type go
        /// through it.
        /// </summary>
        IDerivedTypeCollection ImplementedBy { get; }

        string ItemsField { get; }
        string TypeField { get; }

        ITypeMap DefaultType { get; }
        ITypeMap DefaultCollection { get; }
        ITypeMap DefaultDictionary { get; }
        
        ITypeMap CollectionValue { get; }
        IPropertyMap ValueProperty { get; }
        IPropertyMap CollectionProperty { get; }
        IPropertyMap DictionaryProperty { get; }

        DataPrimitiveType PrimitiveType { get; }
        EmitValue EmitNull { get; }
        EmitValue EmitDefaultValue { get; }

        DataAccessMode Access { get; }
        StringComparer Comparison { get; }
        int MaximumDepth { get; }
        long MaximumSize { get; }

        string GetFullName();
    }
}
