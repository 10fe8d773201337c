/*
 * Lets a collection receive its items one at a time during deserialization.
 */
using System;

namespace Foundation.Serialization
{
    public interface ICollectionDeserialization
    {
        void AppendFromDeserialization(MapDeserializationOptions options, Object item);
    }
}
