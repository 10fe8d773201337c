/*
 * Resolves a CLR type to the type map used for serialization.
 */
using System;

namespace Foundation.Serialization
{
    public interface ISerializationTypeResolver
    {
        ITypeMap GetTypeMap(Type type);
    }
}
