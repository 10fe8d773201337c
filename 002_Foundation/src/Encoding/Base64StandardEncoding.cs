namespace Foundation.Encoding
{
    /// <summary>
    /// Base-64 encoding using the standard character set
    /// </summary>
    public class Base64StandardEncoding
        : Base64UrlEncoding
    {
        /// <summary>
        /// The character set used by this encoding implementation
        /// </summary>
        private static readonly char[] _characters;

        /// <summary>
        /// Initializes a new encoding using the standard character set
        /// </summary>
        public Base64StandardEncoding()
            : base(_characters)
        {
        }

        /// <summary>
        /// Initializes the list of valid characters for the encoding
        /// </summary>
        static Base64StandardEncoding()
        {
            // This alphabet differs from the URL alphabet only at positions 62 and 63. Decode is
            // inherited, so text using either alphabet decodes with either class.
            _characters = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789+/".ToCharArray();
        }
    }
}
