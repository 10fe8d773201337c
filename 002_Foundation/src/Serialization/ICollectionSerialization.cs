/*
 * Lets a collection yield its elements for serialization, given a type resolver.
 */
using System;
using System.Collections.Generic;

namespace Foundation.Serialization
{
    public interface ICollectionSerialization
    {
        IEnumerable<Object> GetSerializedElements(ISerializationTypeResolver typeResolver);
    }
}
