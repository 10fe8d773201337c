using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using Foundation.Encoding;
using Foundation.Serialization.Json;

namespace Foundation.Security.Tokens
{
    /// <summary>
    /// A JSON web token (RFC 7519) built from header fields and claims, and written in the compact
    /// form header.payload.signature, each part base64url-encoded without padding.
    /// </summary>
    public class JsonWebToken
    {
        private static readonly DateTime _epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        private static readonly char[] _nonceCharacters = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789".ToCharArray();

        private readonly Dictionary<string, object> _headers = new Dictionary<string, object>();
        private readonly Dictionary<string, object> _claims = new Dictionary<string, object>();

        /// <summary>
        /// Sets the algorithm (alg) and type (typ) header fields.
        /// </summary>
        public void AppendHeaders(string algorithm, string type)
        {
            _headers["alg"] = algorithm;
            _headers["typ"] = type;
        }

        /// <summary>
        /// Adds a claim holding a random alphanumeric value of the given length.
        /// </summary>
        public void AppendNonce(int length, string name)
        {
            var random = new byte[length];
            using (var generator = RandomNumberGenerator.Create())
                generator.GetBytes(random);

            var nonce = new char[length];
            for (int i = 0; i < length; i++)
                nonce[i] = _nonceCharacters[random[i] % _nonceCharacters.Length];

            _claims[name] = new string(nonce);
        }

        /// <summary>
        /// Adds a claim holding the current time since the Unix epoch, in seconds unless
        /// inMilliseconds is set.
        /// </summary>
        public void AppendTimestamp(bool inMilliseconds, string name)
        {
            var elapsed = DateTime.UtcNow - _epoch;
            _claims[name] = inMilliseconds ? (long)elapsed.TotalMilliseconds : (long)elapsed.TotalSeconds;
        }

        /// <summary>
        /// Signs header.payload with the delegate, which receives the ASCII bytes to sign and the
        /// algorithm name. When signing fails or gives nothing, the signature part is empty, so the
        /// token ends with ".".
        /// </summary>
        public string Sign(Func<byte[], string, byte[]> signWith, string algorithm, string keyId)
        {
            _headers["alg"] = algorithm;
            if (keyId != null)
                _headers["kid"] = keyId;

            var content = Encode(_headers) + "." + Encode(_claims);

            byte[] signature = null;
            try
            {
                signature = signWith(System.Text.Encoding.ASCII.GetBytes(content), algorithm);
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex);
            }

            return content + "." + (signature == null || signature.Length == 0 ? string.Empty : Base64.Url.Encode(signature));
        }

        private static string Encode(Dictionary<string, object> part)
        {
            return Base64.Url.Encode(System.Text.Encoding.UTF8.GetBytes(JsonSerializer.Serialize(part)));
        }
    }
}
