/*
 * Tests Foundation's token helpers. CounterBasedPassword is checked against the RFC 4226 HOTP test
 * vectors. AuthorizedRestClient copies an IAuthorizationToken from a dependency container into a
 * Bearer header. JsonWebToken builds a token and signs it through a signing delegate the caller
 * supplies, once with a working RSA key and once with a signer that throws.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using Foundation.Discovery;
using Foundation.Encoding;
using Foundation.Http;
using Foundation.Security.Tokens;
using Xunit;

namespace Tests.Foundation
{
    public class TokenTests
    {
        [Fact]
        public void CounterBasedPasswordMatchesRfc4226Vectors()
        {
            // The 20-byte ASCII secret of the RFC test vectors; counters 0 to 3 must yield its
            // first four codes.
            var secret = Encoding.ASCII.GetBytes("12345678901234567890");
            var hotp = new CounterBasedPassword();

            var codes = Enumerable.Range(0, 4).Select(counter => hotp.Calculate(secret, counter)).ToArray();

            Assert.Equal(new[] { "755224", "287082", "359152", "969429" }, codes);
        }

        [Fact]
        public void AuthorizationTokenIsSentAsAuthorizationHeader()
        {
            var dependencies = new DependencyManager();
            // The token is placed in the container by interface type, which is how the client
            // looks it up.
            dependencies.SetValue<IAuthorizationToken>(new AuthorizationToken { Value = "abc123", ExpiresIn = 300 });
            var message = new HttpRequestMessage(HttpMethod.Get, "http://127.0.0.1/accounts");

            // The token is read from the container passed in the load context and written onto the
            // message.
            AuthorizedRestClient.AppendAuthorizationToken(message, new DependencyLoadContext { Container = dependencies });

            Assert.Equal("Bearer", message.Headers.Authorization.Scheme);
            Assert.Equal("abc123", message.Headers.Authorization.Parameter);
        }

        [Fact]
        public void JsonWebTokenIsSignedAndVerifiesWithThePublicKey()
        {
            using var rsa = RSA.Create(2048);
            var token = new JsonWebToken();
            token.AppendHeaders("RS256", "JWT");
            // A 16-character nonce under the "nonce" claim, as the payload check below expects.
            token.AppendNonce(16, "nonce");
            token.AppendTimestamp(false, "iat");

            // The delegate receives the bytes to sign; RS256 means SHA-256 with PKCS#1 v1.5
            // padding, which the RSA call uses.
            var jwt = token.Sign((data, algorithm) => rsa.SignData(data, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1), "RS256", null);

            // A compact JWT has three dot-separated parts: header, payload and signature, each
            // base64url-encoded.
            var parts = jwt.Split('.');
            Assert.Equal(3, parts.Length);
            using var header = JsonDocument.Parse(Base64.Url.GetBytes(parts[0]));
            using var payload = JsonDocument.Parse(Base64.Url.GetBytes(parts[1]));
            Assert.Equal("RS256", header.RootElement.GetProperty("alg").GetString());
            Assert.Equal("JWT", header.RootElement.GetProperty("typ").GetString());
            Assert.Equal(16, payload.RootElement.GetProperty("nonce").GetString().Length);
            // The "iat" claim is in Unix seconds and must fall within the last minute.
            Assert.InRange(payload.RootElement.GetProperty("iat").GetInt64(), DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 60, DateTimeOffset.UtcNow.ToUnixTimeSeconds());
            // The signature covers the ASCII text "header.payload" and must verify with the same
            // key pair.
            Assert.True(rsa.VerifyData(Encoding.ASCII.GetBytes(parts[0] + "." + parts[1]), Base64.Url.GetBytes(parts[2]), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1));
        }

        [Fact]
        public void FailedSigningLeavesAnEmptySignature()
        {
            var token = new JsonWebToken();
            token.AppendHeaders("RS256", "JWT");

            // The signer throws, yet Sign still returns a token whose signature part after the
            // last dot is empty.
            var jwt = token.Sign((data, algorithm) => throw new CryptographicException("key invalidated"), "RS256", null);

            Assert.EndsWith(".", jwt);
        }
    }
}
