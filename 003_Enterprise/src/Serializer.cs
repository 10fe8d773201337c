/*
 * Static entry points that forward an object graph and optional JsonSerializationOptions to
 * Enterprise.Serialization.JsonObject. The overloads differ only in where the JSON goes: a
 * returned string, a StringBuilder, a TextWriter, or an object form returned by SerializeToObject.
 */
using System.Text;
using System.IO;

using Enterprise.Serialization;

namespace Enterprise
{
    public static class Serializer
    {
        public static string JsonContract(object graph, JsonSerializationOptions options = null)
        {
            return Enterprise.Serialization.JsonObject.Serialize(graph, options);
        }

        public static void JsonContract(object graph, StringBuilder output, JsonSerializationOptions options = null)
        {
            Enterprise.Serialization.JsonObject.Serialize(graph, output, options);
        }

        public static void JsonContract(object graph, TextWriter writer, JsonSerializationOptions options = null)
        {
            Enterprise.Serialization.JsonObject.Serialize(graph, writer, options);
        }

        public static object JsonObject(object graph, JsonSerializationOptions options = null)
        {
            return Enterprise.Serialization.JsonObject.SerializeToObject(graph, options);
        }
    }
}
