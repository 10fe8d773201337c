namespace Foundation.Encoding
{
    /// <summary>
    /// Shared instances of the Base64 variants, created once and reused on every access.
    /// </summary>
    public class Base64
    {
        private static readonly IBase64Encoding _standard
            = new Base64StandardEncoding();
        private static readonly IBase64Encoding _url
            = new Base64UrlEncoding();

        public static IBase64Encoding Standard
        {
            get
            {
                return _standard;
            }
        }

        public static IBase64Encoding Url
        {
            get
            {
                return _url;
            }
        }
    }
}
