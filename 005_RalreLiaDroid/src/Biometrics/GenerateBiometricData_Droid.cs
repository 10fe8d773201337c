/*
 * Carries out biometric profile operations on Android by building a PlatformEncryptionKeyHelper
 * for each call from the current activity's app context and the principal. The helper lower-cases
 * that name and uses it as both the keystore alias and the SecureStorage key. Enroll creates the
 * RSA key pair, initializes a signature against it, generates a certificate and stores its string
 * form in SecureStorage. Get reinitializes the signature, restores any stored certificate onto the
 * helper and reports whether the key survives. Both return a BiometricsProfile whose Sign delegate
 * is that helper's GetSignature, so later signing uses whatever state the helper holds.
 */
using System;
using System.Collections.Generic;
using Java.Security;
using Java.Util;
using RalreLia.BioMetrics;
using Plugin.CurrentActivity;
using Xamarin.Essentials;
using Microsoft.AppCenter.Crashes;
using RalreLia;
using System.Threading.Tasks;

namespace RalreLia.Droid.Biometrics
{
    public class GenerateBiometricData_Droid : IBiometricAuthentication
    {
        /// <summary>
        /// Registered means only that the keystore holds the alias; neither SecureStorage nor
        /// whether the key can still be initialized is checked.
        /// </summary>
        public bool IsRegistered(string principal)
        {
            PlatformEncryptionKeyHelper crypto = new PlatformEncryptionKeyHelper(CrossCurrentActivity.Current.AppContext, principal);
            return crypto.KeysExist();
        }

        public bool DeleteProfile(string principal)
        {
            PlatformEncryptionKeyHelper crypto = new PlatformEncryptionKeyHelper(CrossCurrentActivity.Current.AppContext, principal);
            // Blocks on the async read through Result; GetSecureStorageValue catches its own
            // exceptions, so a failed read gives an empty string and the SecureStorage entry is
            // left in place.
            string valuestring = GetSecureStorageValue(crypto._keyName)?.Result;
            if (!string.IsNullOrWhiteSpace(valuestring))
            {
                SecureStorage.Remove(crypto._keyName);
            }
            // The keystore entry is deleted whether or not a stored certificate existed, and the
            // return value reflects only that keystore deletion.
            return crypto.DeleteKey();
        }

        /// <summary>
        /// Returns the stored string, or an empty string when the read throws; a missing key comes
        /// back as null, so callers test with IsNullOrWhiteSpace.
        /// </summary>
        private async Task<string> GetSecureStorageValue(string _key)
        {
            string _svalue = string.Empty;
            try
            {
                _svalue = await SecureStorage.GetAsync(_key);
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Error Reading Secure Key = " + ex.Message);
                Dictionary<string, string> prop = new Dictionary<string, string>();
                prop.Add("Catch Type", "DeleteEntry Failure");
                prop.Add("Build Version", MainApplication.DroidVersion);
                prop.Add("KeyName", _key);
                prop.Add("Message", ex.Message);
                prop.Add("Android Device", Android.OS.Build.Model);
                Crashes.TrackError(ex, prop);
            }

            return _svalue;
        }

        public async Task<BiometricsProfile> Enroll(string principal)
        {
            PlatformEncryptionKeyHelper crypto = new PlatformEncryptionKeyHelper(CrossCurrentActivity.Current.AppContext, principal);

            try
            {
                // CreateKeyPair deletes any existing key under this alias first, so enrolling
                // again replaces the old key.
                crypto.CreateKeyPair();
            }
            catch (Java.Security.GeneralSecurityException gsex)
            {
                // The text after a single colon becomes the error message; "X: reason" gives
                // "reason", while a message with no colon or with two colons gives an empty
                // string.
                string[] sError = gsex.Message.Split(':');
                System.Console.WriteLine("Error Creating Key = " + gsex.Message);

                return new BiometricsProfile
                {
                    Success = false,
                    ErrorMessage = sError.Length == 2 ? sError[1].Trim() : string.Empty,
                    Availability = BiometricsAvailability.Unknown
                };
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Error Creating Key = " + ex.Message);

                return new BiometricsProfile
                {
                    Success = false,
                    Availability = BiometricsAvailability.Unknown
                };
            }

            // The invalidation flag is discarded here; a null result means the new private key
            // could not be loaded into a signature, so enrollment reports failure while the new
            // key pair stays in the keystore.
            var cryptoObject = crypto.InitCipher(out var _);

            string certificateKeyString;
            // The certificate is generated and returned in the profile even when enrollment fails;
            // only a successful initialization stores its string form.
            var certificate = BouncyKeyHelper.GenerateCertificate(crypto._keyName, out certificateKeyString);

            bool bSuccess = cryptoObject != null;

            if (bSuccess)
            {
                bool bStore = false;
                {
                    // Setting NewCertificate makes the helper's GetSignature sign through this
                    // certificate instead of the keystore signature.
                    crypto.NewCertificate = certificate;

                    try
                    {
                        // A storage failure is logged and reported but leaves bSuccess true, so
                        // the profile can succeed while no certificate string is persisted.
                        await SecureStorage.SetAsync(crypto._keyName, certificateKeyString);
                    }
                    catch (Exception ex)
                    {
                        System.Console.WriteLine("Error Reading Secure Key = " + ex.Message);
                        Dictionary<string, string> prop = new Dictionary<string, string>();
                        prop.Add("Catch Type", "DeleteEntry Failure");
                        prop.Add("Build Version", MainApplication.DroidVersion);
                        prop.Add("KeyName", crypto._keyName);
                        prop.Add("Message", ex.Message);
                        prop.Add("Android Device", Android.OS.Build.Model);
                        Crashes.TrackError(ex, prop);
                    }
                }

                System.Console.WriteLine(
                    string.Format("-- Length of Certificate Pem String {0} -- Storage Value = {1}",
                    certificateKeyString.Length, bStore)
                    );
            }

            return new BiometricsProfile
            {
                Success = bSuccess,
                Certificate = certificate,
                CryptoObject = cryptoObject,
                Sign = crypto.GetSignature,
                Availability = bSuccess ? BiometricsAvailability.Available : BiometricsAvailability.Unknown
            };
        }

        /// <summary>
        /// InitCipher sets the flag on any Java exception and then returns null, so hasKeys ends
        /// true only when initialization succeeded and the alias still exists.
        /// </summary>
        public async Task<BiometricsProfile> Get(string principal)
        {
            PlatformEncryptionKeyHelper crypto = new PlatformEncryptionKeyHelper(CrossCurrentActivity.Current.AppContext, principal);

            var hasKeys = true;
            var cryptoObject = crypto.InitCipher(out var invalidatedByBiometricEnrollment);

            if (invalidatedByBiometricEnrollment)
            {
                hasKeys = false;
            }
            else if (cryptoObject != null)
            {
                hasKeys = crypto.KeysExist();
            }
            else
            {
                hasKeys = false;
            }

            if (cryptoObject != null)
            {
                // The stored certificate is restored only after a successful initialization;
                // without a stored value, Sign falls back to the keystore signature that
                // InitCipher prepared.
                string secureValue = GetSecureStorageValue(crypto._keyName)?.Result;

                if (!string.IsNullOrWhiteSpace(secureValue))
                {
                    var _certificate = BouncyKeyHelper.CertificateFromString(crypto._keyName, secureValue);

                    crypto.NewCertificate = _certificate;
                }
            }

            return new BiometricsProfile
            {
                Success = hasKeys,
                CryptoObject = cryptoObject,
                Sign = crypto.GetSignature,
                Availability = hasKeys ? BiometricsAvailability.Available : BiometricsAvailability.Unknown

            };
        }

        public System.Threading.Tasks.Task Authenticate(Action onSuccess, Action onFailure)
        {
            throw new NotImplementedException();
        }

        public void DeleteAllProfiles()
        {
            PlatformEncryptionKeyHelper crypto = new PlatformEncryptionKeyHelper(CrossCurrentActivity.Current.AppContext, "");
            crypto.DeleteAllProfiles();
        }

        public BiometricsAvailability IsAvailable()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// True from API level 23 (Android 6.0, M) upward; an SdkInt of 22 gives false.
        /// </summary>
        public bool UseSYMEREXMethod()
        {
            var sdk_int = (int)Android.OS.Build.VERSION.SdkInt;
            return (sdk_int >= (int)Android.OS.BuildVersionCodes.M);
        }
    }
}
