/*
 * Describes how one member is serialized: the reflected member and the type map of its return
 * value, the accessor and try-get, get and set delegates, and its attributes. It also holds the
 * name, shape, format, order, depth and size limits, emit rules and access mode. The collection
 * looks up a property by its serialized name.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Foundation.Discovery;
using Foundation.Reflection;
using Foundation.ServiceModel;

namespace Foundation.Serialization
{
    public interface IPropertyMap
    {
        MemberInfo Member { get; }
        ITypeMap ReturnValue { get; }

        DynamicProperty Accessor { get; }
        TryGetPropertyFieldDelegate TryGetMethod { get; }
        GetPropertyFieldDelegate GetMethod { get; }
        SetPropertyFieldDelegate SetMethod { get; }
        IEnumerable<Attribute> Attributes { get; }

        string Name { get; }
        DataPrimitiveType PrimitiveType { get; }

        string Format { get; }
        int Order { get; }
        int MaximumDepth { get; }
        long MaximumSize { get; }

        bool IsRequired { get; }
        EmitValue EmitNull { get; }
        EmitValue EmitDefaultValue { get; }

        DataAccessMode Access { get; }
    }

    public interface IPropertyMapCollection : IReadOnlyList<IPropertyMap>
    {
        IPropertyMap FindBySerializedName(string name);
    }
}
