using System;

namespace Foundation.Security.Tokens
{
    /// <summary>
    /// Describes a one-time password created using a counter-based strategy.
    /// </summary>
    public class CounterBasedPassword : HMACOneTimePassword
    {
        /// <summary>
		/// Creates an instance of the <see cref="CounterBasedPassword"/>.
		/// </summary>
        public CounterBasedPassword()
        { }

        /// <summary>
        /// Calculate a one-time password using the secret and the counter given.
        /// </summary>
        /// <param name="secret">A 20-byte array for the secret provisioned to the user.</param>
        /// <param name="counter">The counter to use when calculating the hash.</param>
        /// <returns>Returns the string value that represents the hashed one-time password.</returns>
        public string Calculate(byte[] secret, long counter)
        {
            // RFC 4226 hashes the counter as 8 bytes in big-endian order, whatever the machine's.
            var counterBytes = BitConverter.GetBytes(counter);
            if (BitConverter.IsLittleEndian)
                Array.Reverse(counterBytes);
            return Calculate(secret, counterBytes);
        }
    }
}
