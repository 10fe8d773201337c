/*
 * Lets a dictionary receive key and value pairs during deserialization.
 */
using System;

namespace Foundation.Serialization
{
    public interface IDictionaryDeserialization
    {
        void AppendFromDeserialization(MapDeserializationOptions options, string key, Object value);
    }
}
