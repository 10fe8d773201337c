/*
 * Pairs a serialization name with the type map it stands for.
 */
using System;

namespace Foundation.Serialization
{
    public interface IDerivedTypeMap
    {
        ISerializationName Name { get; }
        ITypeMap Type { get; }
    }
}
