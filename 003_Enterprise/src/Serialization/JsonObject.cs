namespace Enterprise.Serialization {
   using System;
   using System.Collections.Generic;
   using System.IO;
   using System.Text;

   /// <summary>
   /// Provides a lightweight utility for serialization and deserialization of data 
   /// to and from a JSON format.
   /// </summary>
   public class JsonObject {
      /// <summary>
      /// Shared by every parse in the process; ParseString decodes through whatever encoder is set
      /// here.
      /// </summary>
      private static IJsonStringEncoder _encoding = new JsonStringEncoder();

      /// <summary>
      /// Gets or sets the encoding.
      /// </summary>
      /// <value>The encoding.</value>
      public static IJsonStringEncoder Encoding {
         // Replacing the encoder affects all later parses in the process.
         get { return _encoding; }
         set { _encoding = value; }
      }

      #region Serialize
      public static string Serialize(object graph, JsonSerializationOptions options = null) {
         // A null graph gives null rather than the text "null".
         if (graph == null) { return null; }

         // Uses the runtime type, so a derived instance serializes with its own members.
         return new JsonTypeSerializer(graph.GetType()).Serialize(graph, options);
      }

      public static void Serialize(object graph, StringBuilder output, JsonSerializationOptions options = null) {
         // A null graph writes nothing to the builder.
         if (graph == null) { return; }
         new JsonTypeSerializer(graph.GetType()).Serialize(graph, output, options);
      }

      public static void Serialize(object graph, TextWriter writer, JsonSerializationOptions options = null) {
         // A null graph writes nothing to the writer.
         if (graph == null) { return; }
         new JsonTypeSerializer(graph.GetType()).Serialize(graph, writer, options);
      }

      public static object SerializeToObject(object graph, JsonSerializationOptions options = null) {
         // A null graph gives null.
         if (graph == null) { return null; }
         return new JsonTypeSerializer(graph.GetType()).SerializeObject(graph, options);
      }
      #endregion

      #region Deserialize
      /// <summary>
      /// Deserializes the specified message.
      /// </summary>
      /// <param name="type">The type on which the message content is to be deserialized.</param>
      /// <param name="message">The message.</param>
      /// <returns>An populated instance of <see cref="type"/>.</returns>
      public static object Deserialize(Type type, string message, JsonDeserializationOptions options = null) {
         // A null destination passes on, so the deserializer decides what instance it fills.
         return Deserialize(type, message, (object)null, options);
      }

      /// <summary>
      /// Deserializes the specified message.
      /// </summary>
      /// <param name="type">The type on which the message content is to be deserialized.</param>
      /// <param name="message">The message.</param>
      /// <returns>An populated instance of <see cref="type"/>.</returns>
      public static object Deserialize(Type type, string message, object destination, JsonDeserializationOptions options = null) {
         return new JsonTypeDeserializer(type).Deserialize(message, destination, options);
      }

      public static object DeserializeObject(Type type, object source, JsonDeserializationOptions options = null) {
         return DeserializeObject(type, source, (object)null, options);
      }

      public static object DeserializeObject(Type type, object source, object destination, JsonDeserializationOptions options = null) {
         // Passes no enumeration rules, so only the options steer the read.
         return new JsonTypeDeserializer(type).DeserializeFromObject(source, destination, (DataEnumerationRules)null, options);
      }

      public static T Deserialize<T>(string message, JsonDeserializationOptions options = null) {
         // The cast throws if the result is not a T; a null result throws for a value type T.
         return (T)(Deserialize(typeof(T), message, (object)null, options));
      }

      public static T Deserialize<T>(string message, object destination, JsonDeserializationOptions options = null) {
         return (T)(Deserialize(typeof(T), message, destination, options));
      }

      public static T DeserializeObject<T>(object source, JsonDeserializationOptions options = null) {
         // The cast throws if the result is not a T; a null result throws for a value type T.
         return (T)(DeserializeObject(typeof(T), source, (object)null, options));
      }

      public static T DeserializeObject<T>(object source, object destination, JsonDeserializationOptions options = null) {
         return (T)(DeserializeObject(typeof(T), source, destination, options));
      }
      #endregion

      #region Parsing
      /// <summary>
      /// Parses the specified message.
      /// </summary>
      /// <param name="message">The message.</param>
      /// <returns>A <see cref="System.Collections.Generic.Dictionary<TKey, TValue>"/> containing the meta-data deserialized from the message.</returns>
      public static object Parse(string message) {
         // A fresh parser per call keeps the default length and depth limits and leaves no depth
         // state shared between calls.
         var content = new JsonParser();

         return content.Parse(message);
      }

      /// <summary>
      /// Parses the dictionary.
      /// </summary>
      /// <param name="message">The message.</param>
      /// <returns>A dictionary representing the deserialized contents of the message.</returns>
      public static Dictionary<string, object> ParseDictionary(string message) {
         // Returns null when the top level is an array, a scalar or empty input, not just on
         // failure.
         return (Parse(message) as Dictionary<string, object>);
      }
      #endregion
   }
}
