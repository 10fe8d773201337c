using System.Text;

namespace Foundation.Encoding
{
    /// <summary>
    /// Base-64 encodimg using the most standard URL-safe character set
    /// </summary>
    public class Base64UrlEncoding
        : Base64Encoding
    {
        /// <summary>
        /// The character set used by this encoding implementation
        /// </summary>
        private static readonly char[] _characters;

        /// <summary>
        /// Initializes a new standard encoding using the most standard URL-safe character set
        /// </summary>
        public Base64UrlEncoding()
            : base(_characters)
        {
        }

        /// <summary>
        /// Initialies a new URI-safe encoding using the character set provided
        /// </summary>
        /// <param name="characters"></param>
        protected Base64UrlEncoding(char[] characters)
            : base(characters)
        {
        }

        /// <summary>
        /// Decodes the input character to its binary equivalent, or 255 when the
        /// character is not part of the character set
        /// </summary>
        /// <returns></returns>
        protected override byte Decode(char input)
        {
            var i = (int)input;

            //A-Z
            if (i >= 65 &&
                i <=90)
            {
                return (byte)(i - 65);
            }

            //a-z
            if (i >= 97 &&
                i <= 122)
            {
                return (byte)((i - 97) + 26);
            }

            //0-9
            if (i >= 48 &&
                i <= 57)
            {
                return (byte)((i - 48) + 52);
            }

            //+-
            if (i == '+' ||
                i == '-')
            {
                return 62;
            }

            //_/
            if (i == '_' ||
                i == '/')
            {
                return 63;
            }

            // 255 is the invalid marker. Callers reject any decoded value above 63.
            return 255;
        }

        /// <summary>
        /// Initializes the list of valid characters for the encoding
        /// </summary>
        static Base64UrlEncoding()
        {
            _characters = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789-_".ToCharArray();
        }
    }
}
