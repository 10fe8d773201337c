using System;

namespace Enterprise.ContentManagement
{
    /// <summary>
    /// Represents an error raised by a content provider.
    /// </summary>
    public class ContentProviderException : Exception
    {
        /// <summary>
        /// Carries no message; the other constructors let callers supply one and wrap an underlying
        /// cause.
        /// </summary>
        public ContentProviderException() { }

        public ContentProviderException(string message) : base(message) { }

        public ContentProviderException(string message, Exception innerException) :
            base(message, innerException) { }
    }
}
