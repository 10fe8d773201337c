/*
 * A static facade over Enterprise.Serialization.JsonObject. The JsonContract overloads parse a
 * JSON string through Deserialize, and the JsonObject overloads convert an already-parsed source
 * object through DeserializeObject. Each comes in Type-based and generic forms, with or without a
 * destination object, and passes options through unchanged.
 */
using System;
using Enterprise.Serialization;

namespace Enterprise
{
    public static class Deserializer
    {
        public static object JsonContract(Type type, string message, JsonDeserializationOptions options = null)
        {
            // The name is fully qualified because inside this class the bare name JsonObject binds
            // to the method group of that name, not to the serialization type.
            return Enterprise.Serialization.JsonObject.Deserialize(type, message, options);
        }

        /// <summary>
        /// A literal null third argument binds to the overload without destination, because
        /// JsonDeserializationOptions is a better conversion target for null than object.
        /// </summary>
        public static object JsonContract(Type type, string message, object destination, JsonDeserializationOptions options = null)
        {
            return Enterprise.Serialization.JsonObject.Deserialize(type, message, destination, options);
        }

        public static object JsonObject(Type type, object source, JsonDeserializationOptions options = null)
        {
            return Enterprise.Serialization.JsonObject.DeserializeObject(type, source, options);
        }

        public static object JsonObject(Type type, object source, object destination, JsonDeserializationOptions options = null)
        {
            return Enterprise.Serialization.JsonObject.DeserializeObject(type, source, destination, options);
        }

        public static T JsonContract<T>(string message, JsonDeserializationOptions options = null)
        {
            return Enterprise.Serialization.JsonObject.Deserialize<T>(message, options);
        }

        public static T JsonContract<T>(string message, object destination, JsonDeserializationOptions options = null)
        {
            return Enterprise.Serialization.JsonObject.Deserialize<T>(message, destination, options);
        }

        public static T JsonObject<T>(object source, JsonDeserializationOptions options = null)
        {
            return Enterprise.Serialization.JsonObject.DeserializeObject<T>(source, options);
        }

        public static T JsonObject<T>(object source, object destination, JsonDeserializationOptions options = null)
        {
            return Enterprise.Serialization.JsonObject.DeserializeObject<T>(source, destination, options);
        }
    }
}
