using System;
using System.Security.Cryptography;

namespace Foundation.Security.Tokens
{
    /// <summary>
    /// Describes a base functionality for an HMAC-based (RFC 4226) one-time password algorithm.
    /// </summary>
    public abstract class HMACOneTimePassword
    {
        /// <summary>
        /// Gets or sets the number of digits for the password; the default is <c>6</c>.
        /// </summary>
        public int Digits
        {
            get => _digits;
            set
            {
                _digits = value;
                // The code modulus is kept in step with Digits: 6 digits gives 1000000, and 8
                // gives 100000000.
                _codeModifier = (int)Math.Pow(10, value);
            }
        }

        /// <summary>
        /// Calculates the appropriate password given the bytes provided.
        /// </summary>
        /// <param name="secret">The secret for the OTP algorithm; typically 20 bytes.</param>
        /// <param name="counter">The counter to use when encoding the bytes.</param>
        /// <returns>A string representing the OTP value for the given counter.</returns>
        protected string Calculate(byte[] secret, byte[] counter)
        {
            var hash = (byte[])null;
            using (var hmac = new HMACSHA1(secret))
                hash = hmac.ComputeHash(counter);

            // Dynamic truncation: the low nibble of the last hash byte picks the start of four
            // bytes, from 0 to 15, which always fits within the 20-byte SHA-1 hash.
            var offset = hash[hash.Length - 1] & 0x0f;
            // The top bit is masked off so the 31-bit result is never negative before the modulus
            // is applied.
            var truncstart = ((hash[offset] & 0x7F) << 24) | ((hash[offset + 1] & 0xFF) << 16) | ((hash[offset + 2] & 0xFF) << 8) | (hash[offset + 3] & 0xFF);
            var calculated = truncstart % _codeModifier;
            // Leading zeros are kept by padding, so a result of 4521 with 6 digits becomes
            // "004521".
            return calculated.ToString().PadLeft(_digits, '0');
        }

        /// <summary>
        /// Gets the <see cref="Digits"/> used when calculating the OTP for the counter.
        /// </summary>
        private int _digits = 6;
        /// <summary>
        /// Gets the modifier value that is used when calculating the OTP based on <see cref="Digits"/>.
        /// </summary>
        private int _codeModifier = 1000000;
    }
}
