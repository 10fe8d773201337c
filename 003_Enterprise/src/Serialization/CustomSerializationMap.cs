/*
 * Builds a SerializationMap for a type and immediately fills its node collection, passing the
 * serializeAllPublic choice through.
 */
using System;

namespace Enterprise.Serialization
{
    public class CustomSerializationMap : SerializationMap
    {
        public CustomSerializationMap(Type type, bool serializeAllPublic) : base(type)
        {
            base.BuildNodeCollection(serializeAllPublic);
        }
    }
}
