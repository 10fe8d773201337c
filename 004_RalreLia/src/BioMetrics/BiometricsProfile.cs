/*
 * Carries what the platform biometric service returns to BiometricsHelper: status, certificate,
 * either a Sign delegate or a presigned token, and an opaque CryptoObject for the prompt.
 */
using System;

namespace RalreLia.BioMetrics
{
    public class BiometricsProfile
    {
        public bool Success { get; set; }
        public string ErrorMessage { get; set; }
        public BiometricsAvailability? Availability { get; set; }

        public long ErroCode { get; set; }

        public System.Security.Cryptography.X509Certificates.X509Certificate Certificate { get; set; }
        /// <summary>
        /// Receives the data to sign and an algorithm string and returns the signature bytes;
        /// InitToken uses it for RS256.
        /// </summary>
        public Func<byte[], string, byte[]> Sign { get; set; }
        public string SignedJwtToken { get; set; }
        public Object CryptoObject { get; set; }
    }
}
