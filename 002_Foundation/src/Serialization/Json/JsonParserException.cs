using System;


namespace Foundation.Serialization.Json
{
    /// <summary>
    /// Represents an error occuring while parsing within a JSON message body character source, collection or file.
    /// </summary>
    public class JsonParserException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the JsonParserException class.
        /// </summary>
        public JsonParserException() 
        { }
        /// <summary>
        /// Initializes a new instance of the JsonParserException class with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public JsonParserException(String message) : base(message) 
        { }
        /// <summary>
        /// Initializes a new instance of the JsonParserException class with a specified error message and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="innerException">The exception that is the cause of the current exception, or a null reference (Nothing in Visual Basic) if no inner exception is specified.</param>
        public JsonParserException(String message, Exception innerException) : base(message, innerException) 
        { }

        /// <summary>
        /// Gets the position within the document where the error occured.
        /// </summary>
        public Int32? Position { get; protected internal set; }

        /// <summary>
        /// Gets the character that was unexpected.
        /// </summary>
        public Char? Character { get; protected internal set; }
    }
}
