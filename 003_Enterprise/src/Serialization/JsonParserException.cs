using System;

namespace Enterprise.Serialization {
   /// <summary>
   /// The exception type used by the <see cref="JsonObject"/> class to
   /// inform that an error occurred during the serialization and deserialization
   /// process.
   /// </summary>
   public class JsonParserException : Exception {
      /// <summary>
      /// Initializes a new instance of the <see cref="JsonParserException"/> class.
      /// </summary>
      public JsonParserException() : base() {}
      /// <summary>
      /// Initializes a new instance of the <see cref="JsonParserException"/> class.
      /// </summary>
      /// <param name="message">The message.</param>
      public JsonParserException(string message) : base(message) {}
      /// <summary>
      /// Initializes a new instance of the <see cref="JsonParserException"/> class.
      /// </summary>
      /// <param name="message">The message.</param>
      /// <param name="innerException">The inner exception.</param>
      public JsonParserException(string message, Exception innerException) : base(message, innerException) {}

      /// <summary>
      /// Gets or sets the position.
      /// </summary>
      /// <value>The position.</value>
      public int? Position { get; protected internal set; }
      /// <summary>
      /// Gets or sets the character at point of position.
      /// </summary>
      /// <value>The character.</value>
      public char? Character { get; protected internal set; }
   }
}
