/*
 * Lets a dictionary yield string-keyed pairs for serialization, given a type resolver.
 */
using System;
using System.Collections.Generic;

namespace Foundation.Serialization
{
    public interface IDictionarySerialization
    {
        IEnumerable<KeyValuePair<String, Object>> GetSerializedPairs(ISerializationTypeResolver typeResolver);
    }
}
