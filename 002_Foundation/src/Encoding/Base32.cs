/*
 * Exposes three IBase32Encoding variants as static properties. Each instance is created once, when
 * the class is first used, and the same object is then returned on every access, so all callers
 * share one encoder per variant.
 */
using System.Text;

namespace Foundation.Encoding
{
    public class Base32
    {
        private static readonly IBase32Encoding _standard
            = new Base32StandardEncoding();
        private static readonly IBase32Encoding _hex
            = new Base32HexEncoding();
        private static readonly IBase32Encoding _safe
            = new Base32SafeEncoding();

        public static IBase32Encoding Standard
        {
            get
            {
                return _standard;
            }
        }

        public static IBase32Encoding Hex
        {
            get
            {
                return _hex;
            }
        }

        public static IBase32Encoding Safe
        {
            get
            {
                return _safe;
            }
        }
    }
}
