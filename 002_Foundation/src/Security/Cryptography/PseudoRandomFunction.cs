/*
 * Lists four HMAC variants, from SHA-512 down to SHA-1.
 */
using System.Security.Cryptography.X509Certificates;

namespace Foundation.Security.Cryptography
{
    public enum PseudoRandomFunction
    {
        HMACSHA512,
        HMACSHA384,
        HMACSHA256,
        HMACSHA1
    }
}
