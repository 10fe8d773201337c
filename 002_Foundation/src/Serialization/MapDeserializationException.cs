namespace Foundation.Serialization
{
    using System;

    /// <summary>Exception type for errors while deserializing a mapped type. </summary>
    public class MapDeserializationException : Exception
    {
        /// <summary>
        /// ExpectedType and SourceContent are not set by any constructor; callers assign them after
        /// creating the exception.
        /// </summary>
        public MapDeserializationException() { }
        public MapDeserializationException(string message) : base(message) { }
        public MapDeserializationException(string message, Exception innerException) : base(message, innerException) { }

        /// <summary>The type being deserialized (or the expected type). </summary>
        public Type ExpectedType { get; set; }

        /// <summary>The data being deserialized. </summary>
        public object SourceContent { get; set; }
    }
}
