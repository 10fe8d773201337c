// Stand-in for the bank's online service (stubs/BankService): user credentials (biometrics; the security page's password change). The app registers
// a certificate (PEM) and later signs a JSON web token (RS256) with the key behind it; the service checks
// that signature against the registered certificate.
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Json;
using Enterprise.Security.Authentication;
using Enterprise.Security.Authentication.Answers;
using Enterprise.Security.Authentication.Credentials;
using Microsoft.AspNetCore.Builder;

namespace BankService
{
    public static class CredentialEndpoints
    {
        /// <summary>How far a token's issue time may be from the service's clock.</summary>
        public static readonly TimeSpan TokenWindow = TimeSpan.FromMinutes(10);

        public static void Map(WebApplication app)
        {
            app.Api<UserCredentialResponse>("POST", "credentials/setup", Setup);
            app.Api<UserCredentialResponse>("DELETE", "credentials/remove", Remove);
            app.Api<UserCredentialResponse>("DELETE", "credentials/delete", Delete);
            app.Api<UserCredentialSearchResponse>("GET", "credentials", List);
        }

        private static UserCredential Credential(CredentialRecord record) =>
            Contract.New<UserCredential>(new { Id = record.Id.ToString(), Type = "biometrics", Subject = record.Device, Tag = record.Tag, Established = (DateTime?)record.Created });

        private static UserCredentialResponse Setup(Call c)
        {
            var request = c.Require<UserCredentialCreation>("request");
            if (request.Type == "password")
            {
                return ChangePassword(c, request);
            }
            if (request.Type != "biometrics" || string.IsNullOrWhiteSpace(request.Key) || string.IsNullOrWhiteSpace(request.Verify))
            {
                throw new Fault(400, "The biometric registration is incomplete.", "request");
            }
            if (!Verify(request.Verify, request.Key, out var reason))
            {
                throw new Fault(400, "The biometric key could not be verified: " + reason, "verify");
            }
            var tag = DeviceTag(c);
            c.User.Credentials.RemoveAll(r => r.Tag == tag);
            var record = new CredentialRecord { Id = c.Bank.NextId(), Device = request.Subject, Tag = tag, Key = request.Key, Created = DateTime.Now };
            c.User.Credentials.Add(record);
            Console.WriteLine($"[bank] {c.User.Username} registered biometrics on {request.Subject}");
            return Contract.Fill(new UserCredentialResponse(), new { Credentials = Credential(record) });
        }

        /// <summary>
        /// The security page's change password sets up a "password" credential: Verify is the
        /// current password, Key the new one.
        /// </summary>
        private static UserCredentialResponse ChangePassword(Call c, UserCredentialCreation request)
        {
            if (request.Verify != c.User.Password)
            {
                throw new Fault(400, "Your current password is not correct.", "verify");
            }
            if (!AuthenticationEndpoints.IsStrong(request.Key))
            {
                throw new Fault(400, AuthenticationEndpoints.PasswordRule, "key");
            }
            c.User.Password = request.Key;
            Console.WriteLine($"[bank] {c.User.Username} changed the password");
            return Contract.Fill(new UserCredentialResponse(), new { Credentials = Contract.New<UserCredential>(new { Type = "password", Subject = c.User.Username, Established = (DateTime?)DateTime.Now }) });
        }

        /// <summary>Turns biometric sign-in off for the device the user is signed in on.</summary>
        private static UserCredentialResponse Remove(Call c)
        {
            var tag = DeviceTag(c);
            c.User.Credentials.RemoveAll(r => r.Tag == tag);
            return new UserCredentialResponse();
        }

        private static UserCredentialResponse Delete(Call c)
        {
            var id = c.Text("id");
            var record = c.User.Credentials.FirstOrDefault(r => r.Id.ToString() == id) ?? throw new Fault(404, "The biometric credential was not found.", "id");
            c.User.Credentials.Remove(record);
            return Contract.Fill(new UserCredentialResponse(), new { Credentials = Credential(record) });
        }

        private static UserCredentialSearchResponse List(Call c)
        {
            var list = new UserCredentialCollection();
            list.AddRange(c.User.Credentials.Select(Credential));
            return Contract.Fill(new UserCredentialSearchResponse(), new { Credentials = list });
        }

        /// <summary>The tag of the device the request comes from, or that the session signed in from.</summary>
        public static string DeviceTag(Call c) =>
            (c.Device ?? (c.Session != null && c.Session.Bag.TryGetValue("device", out var device) ? device as Enterprise.Security.DeviceProfile : null))?.Tag;

        /// <summary>Sign-in with a token signed by a registered biometric key.</summary>
        public static AuthenticationResponse BiometricSignIn(Call c, string principal, CredentialsAnswer answer)
        {
            var user = c.Bank.FindUser(principal);
            var invalid = "Your biometric sign-in is no longer valid. Sign in with your password and turn biometrics on again.";
            if (user == null || user.Locked || user.Credentials.Count == 0)
            {
                return Invalid(invalid);
            }
            var candidates = user.Credentials.Where(r => answer.Subject == null || r.Device == answer.Subject).ToList();
            if (!candidates.Any(r => Verify(answer.Verify, r.Key, out _)))
            {
                return Invalid(invalid);
            }
            var session = c.EnsureSession();
            session.Bag["device"] = c.Device;
            session.User = user;
            session.Pending = null;
            session.Authenticated = true;
            Console.WriteLine($"[bank] {user.Username} signed in with biometrics");
            return new AuthenticationResponse { Result = AuthenticationEndpoints.Result("Success") };
        }

        private static AuthenticationResponse Invalid(string message)
        {
            var response = new AuthenticationResponse { Result = Contract.Named<AuthenticationResult>("InvalidProfile", "BiometricProfileInvalid") };
            response.Messages.Add(new AuthenticationMessage { Message = message, Severity = AuthenticationEndpoints.Severity("Error") });
            return response;
        }

        /// <summary>Checks an RS256 JSON web token against a PEM certificate (or public key), and its issue time.</summary>
        public static bool Verify(string token, string pem, out string reason)
        {
            reason = null;
            var parts = (token ?? string.Empty).Split('.');
            if (parts.Length != 3 || parts[2].Length == 0)
            {
                reason = "the token is not signed";
                return false;
            }
            try
            {
                using var rsa = pem.Contains("CERTIFICATE") ? X509Certificate2.CreateFromPem(pem).GetRSAPublicKey() : Key(pem);
                var signed = Encoding.ASCII.GetBytes(parts[0] + "." + parts[1]);
                if (!rsa.VerifyData(signed, Base64Url(parts[2]), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1))
                {
                    reason = "the signature does not match";
                    return false;
                }
                using var payload = JsonDocument.Parse(Base64Url(parts[1]));
                if (payload.RootElement.TryGetProperty("iat", out var iat) && iat.TryGetInt64(out var seconds))
                {
                    var issued = DateTimeOffset.FromUnixTimeSeconds(seconds);
                    if ((DateTimeOffset.UtcNow - issued).Duration() > TokenWindow)
                    {
                        reason = "the token is out of date";
                        return false;
                    }
                }
                return true;
            }
            catch (Exception ex) when (ex is CryptographicException || ex is FormatException || ex is JsonException || ex is ArgumentException)
            {
                reason = ex.Message;
                return false;
            }
        }

        private static RSA Key(string pem)
        {
            var rsa = RSA.Create();
            rsa.ImportFromPem(pem);
            return rsa;
        }

        private static byte[] Base64Url(string text)
        {
            var s = text.Replace('-', '+').Replace('_', '/');
            return Convert.FromBase64String(s.PadRight(s.Length + (4 - s.Length % 4) % 4, '='));
        }
    }
}
