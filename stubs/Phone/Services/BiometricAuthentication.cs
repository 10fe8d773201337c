// Stand-in host: the phone's biometric key store (IBiometricAuthentication). Each principal gets an
// RSA key pair and a self-signed certificate, kept in the phone's data folder; the key signs the
// app's biometric tokens. Using the key is allowed after the fingerprint prompt the app shows.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using RalreLia.BioMetrics;

namespace Phone.Services
{
    public sealed class BiometricAuthentication : IBiometricAuthentication
    {
        readonly Host host;

        public BiometricAuthentication(Host host)
        {
            this.host = host;
        }

        string Folder => Path.Combine(host.DataFolder, "Biometrics");

        /// <summary>
        /// One file per principal; as on the phone, principals differing only in case share a key.
        /// </summary>
        string KeyFile(string principal)
        {
            return Path.Combine(Folder, Convert.ToHexString(Encoding.UTF8.GetBytes(principal.ToLowerInvariant())) + ".pem");
        }

        public bool IsRegistered(string principal)
        {
            return File.Exists(KeyFile(principal));
        }

        public bool DeleteProfile(string principal)
        {
            string file = KeyFile(principal);
            if (!File.Exists(file))
            {
                return false;
            }

            File.Delete(file);
            return true;
        }

        public void DeleteAllProfiles()
        {
            if (Directory.Exists(Folder))
            {
                foreach (string file in Directory.GetFiles(Folder, "*.pem"))
                {
                    File.Delete(file);
                }
            }
        }

        /// <summary>
        /// Creates a new key pair for the principal, replacing any earlier one.
        /// </summary>
        public Task<BiometricsProfile> Enroll(string principal)
        {
            Directory.CreateDirectory(Folder);
            RSA rsa = RSA.Create(2048);
            var request = new CertificateRequest(new X500DistinguishedName("CN=" + principal.ToLowerInvariant()), rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            X509Certificate2 certificate = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddMinutes(-5), DateTimeOffset.UtcNow.AddYears(10));
            File.WriteAllText(KeyFile(principal), rsa.ExportPkcs8PrivateKeyPem() + "\n" + certificate.ExportCertificatePem() + "\n");
            return Task.FromResult(Profile(rsa, certificate));
        }

        public Task<BiometricsProfile> Get(string principal)
        {
            string file = KeyFile(principal);
            if (!File.Exists(file))
            {
                return Task.FromResult(new BiometricsProfile { Success = false, Availability = BiometricsAvailability.None });
            }

            string pem = File.ReadAllText(file);
            RSA rsa = RSA.Create();
            rsa.ImportFromPem(pem);
            X509Certificate2 certificate = X509Certificate2.CreateFromPem(pem);
            return Task.FromResult(Profile(rsa, certificate));
        }

        static BiometricsProfile Profile(RSA rsa, X509Certificate2 certificate)
        {
            return new BiometricsProfile
            {
                Success = true,
                Certificate = certificate,
                CryptoObject = rsa,
                Sign = (content, algorithm) => rsa.SignData(content, Hash(algorithm), RSASignaturePadding.Pkcs1),
                Availability = BiometricsAvailability.Available,
            };
        }

        /// <summary>
        /// RS256/RS384/RS512 (or a hash name) to the hash it signs with.
        /// </summary>
        static HashAlgorithmName Hash(string algorithm)
        {
            string name = (algorithm ?? "RS256").ToUpperInvariant();
            if (name.EndsWith("384", StringComparison.Ordinal))
            {
                return HashAlgorithmName.SHA384;
            }

            if (name.EndsWith("512", StringComparison.Ordinal))
            {
                return HashAlgorithmName.SHA512;
            }

            return HashAlgorithmName.SHA256;
        }

        /// <summary>
        /// The stand-in phone has a fingerprint reader with a finger enrolled.
        /// </summary>
        public BiometricsAvailability IsAvailable()
        {
            return BiometricsAvailability.Available;
        }

        /// <summary>
        /// True from Android API 23 on, as on the phone.
        /// </summary>
        public bool UseSYMEREXMethod()
        {
            return PlatformSpecific.ApiLevel >= 23;
        }
    }
}
