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
            // BitConverter uses the machine byte order, so the counter bytes, and therefore the
            // password, depend on the platform's endianness.
            var counterBytes = BitConverter.GetBytes(counter);
            return Calculate(secret, counterBytes);
        }
    }
}
