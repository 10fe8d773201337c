/*
 * Wraps a platform biometric service, resolved through DependencyService, and the
 * Plugin.Fingerprint prompt to check availability and to enroll, re-enroll, authenticate or delete
 * a biometric profile for a principal. Enroll, ReEnroll and Authenticate follow one pattern: get a
 * BiometricsProfile from the platform service, show a prompt through one of the two
 * VerifyBiometrics overloads, and then produce a token. The token is signed locally by InitToken
 * with the profile's Sign delegate on Android, or taken from the profile's SignedJwtToken
 * elsewhere. The result is wrapped by SignedProfile. Failures come back as BiometricsResult values
 * built by InvalidProfile, VerificationFailed or PlatformNotImplemented, each carrying a
 * BiometricsAvailability for the caller. On Android, UseSYMEREXMethod chooses between a prompt
 * tied to the profile's CryptoObject and a plain plugin prompt followed by the shared path.
 */
using Foundation.Security.Tokens;
using Plugin.Fingerprint;
using Plugin.Fingerprint.Abstractions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using RalreLia.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace RalreLia.BioMetrics
{
    /// <summary>
    /// Holds no fields; every public method resolves IBiometricAuthentication again, so a new
    /// instance can be made for each use.
    /// </summary>
    public class BiometricsHelper
    {
        /// <summary>
        /// Starts from the registration state, Registered or Available, and then lets the platform
        /// override it. Example: a registered principal on Android where the plugin reports
        /// Available returns Registered, while the same principal with a plugin status of Denied
        /// returns Declined.
        /// </summary>
        public async Task<BiometricsAvailability> IsAvailable(string principal)
        {
            var biometric = DependencyService.Get<IBiometricAuthentication>();

            if (biometric == null)
            {
                // No platform implementation is registered, so biometrics are reported as absent
                // whatever the principal.
                return BiometricsAvailability.None;
            }



            BiometricsAvailability preAvailability;

            if (biometric.IsRegistered(principal))
            {
                preAvailability = BiometricsAvailability.Registered;
            }
            else
            {
                preAvailability = BiometricsAvailability.Available;
            }

            if (Device.RuntimePlatform == Device.Android)
            {
                var availability = await CrossFingerprint.Current.GetAvailabilityAsync(false);
                var deviceSettings = availability;
                // The plugin result is saved before the 100 ms delay and restored after it, so the
                // switch checks the value read before the delay.
                await Task.Delay(100);
                availability = deviceSettings;
                switch (availability)
                {
                    case FingerprintAvailability.Available:
                        // Available changes nothing, so the earlier Registered or Available value
                        // is returned.
                        break;
                    case FingerprintAvailability.NoPermission:
                    case FingerprintAvailability.Denied:
                        // A denied or missing permission is reported as Declined, separately from
                        // a device that has no usable biometrics.
                        return BiometricsAvailability.Declined;
                    default:
                        // Every other plugin status, such as a missing sensor or no enrolled
                        // biometrics, becomes None.
                        return BiometricsAvailability.None;
                }
            }
            else if (Device.RuntimePlatform == Device.iOS)
            {
                var iOSAvail = biometric.IsAvailable();

                // Only a state other than Available replaces the registration state, so Registered
                // survives when the device reports Available.
                if (iOSAvail != BiometricsAvailability.Available)
                {
                    preAvailability = iOSAvail;
                }

                return preAvailability;
            }

            return preAvailability;
        }

        /// <summary>
        /// Updates the user-name list in Settings before touching the platform store, so Settings
        /// change even when no platform service exists. LastBiometricUserName is cleared every
        /// time, including when the principal was not in the list. Returns the platform's result,
        /// or false when no platform service is found.
        /// </summary>
        public bool DeleteProfile(string principal)
        {

            List<string> bioNames = new List<string>();

            bioNames = StringHelper.GetBiometricsUserNames();

            if (bioNames.Count > 0)
            {
                // List.Remove drops only the first matching entry and does nothing when the
                // principal is absent.
                bioNames.Remove(principal);
            }

            Settings.LastBiometricUserName = string.Empty;

            // An empty list is stored as an empty string, not as a serialized empty list.
            if (bioNames.Count == 0)
            {
                // NO more biometric entries this device.
                Settings.BiometricUserNames = string.Empty;
            }
            else
            {
                Settings.BiometricUserNames = StringHelper.Serialize<List<string>>(bioNames);
            }

            var biometric = DependencyService.Get<IBiometricAuthentication>();

            if (biometric != null)
            {
                return biometric.DeleteProfile(principal);
            }
            else
                return false;
        }

        /// <summary>
        /// Creates a new profile and prompts with the UpdateAndroidBiometrics text, with no
        /// platform branching. Any failure before signing deletes the newly created profile so that
        /// no half-enrolled entry remains.
        /// </summary>
        public async Task<BiometricsResult> ReEnroll(string principal)
        {
            var biometrics = DependencyService.Get<IBiometricAuthentication>();

            if (biometrics == null)
            {
                // This should never happen on iOS or android.
                return PlatformNotImplemented();
            }

            var profile = await biometrics.Enroll(principal);

            // A profile is usable only when it reports success and has either a Sign delegate or a
            // token that is already signed.
            if (!profile.Success || (profile.Sign == null && profile.SignedJwtToken == null))
            {
                biometrics.DeleteProfile(principal);
                return InvalidProfile(profile);
            }

            var validation = await VerifyBiometrics(profile, BiometricsResources.UpdateAndroidBiometrics);

            if (!validation.Authenticated)
            {
                biometrics.DeleteProfile(principal);
                return VerificationFailed(validation);
            }

            if (!profile.Success)
            {
                return InvalidProfile(profile);
            }

            var signedToken = InitToken(profile.Sign);

            // In a compact JWT the last dot-separated segment is the signature, so a trailing dot
            // means the signature came out empty and the token is rejected.
            if (signedToken.EndsWith("."))
            {
                return InvalidProfile(profile);
            }

            return SignedProfile(profile, signedToken);
        }

        /// <summary>
        /// On Android, the new method follows the same steps as ReEnroll but uses the default
        /// prompt text. The old Android method prompts first and then uses the shared enroll path.
        /// On iOS, the keychain may be cleared first, and there is no prompt in this method.
        /// </summary>
        public async Task<BiometricsResult> Enroll(string principal)
        {
            var biometrics = DependencyService.Get<IBiometricAuthentication>();

            if (biometrics == null)
            {
                // This should never happen on iOS or android.
                return PlatformNotImplemented();
            }

            // On Android, we need to ask for authentication at Enroll time. On iOS
            // it's on Authenticate

            if (Device.RuntimePlatform == Device.Android)
            {
                // This branch returns in every case, so the shared enroll path below is reached
                // only by the old Android method and by other platforms.
                if (biometrics.UseSYMEREXMethod()) //new implementation
                {
                    var profile = await biometrics.Enroll(principal);

                    if (!profile.Success || (profile.Sign == null && profile.SignedJwtToken == null))
                    {
                        biometrics.DeleteProfile(principal);
                        return InvalidProfile(profile);
                    }

                    var validation = await VerifyBiometrics(profile);

                    if (!validation.Authenticated)
                    {
                        biometrics.DeleteProfile(principal);
                        return VerificationFailed(validation);
                    }

                    if (!profile.Success)
                    {
                        return InvalidProfile(profile);
                    }

                    var signedToken = InitToken(profile.Sign);

                    if (signedToken.EndsWith("."))
                    {
                        return InvalidProfile(profile);
                    }

                    return SignedProfile(profile, signedToken);
                }
                else //old method
                {
                    // The old method only confirms the user here. A failure returns before any
                    // profile is created, so nothing needs deleting.
                    var validation = await VerifyBiometrics();

                    if (!validation.Authenticated)
                    {
                        return VerificationFailed(validation);
                    }
                }
            }
            else if (Device.RuntimePlatform == Device.iOS)
            {
                var keyChainUserNames = StringHelper.GetBiometricsUserNames();

                // With no stored biometric user names, no keychain entry can belong to a known
                // user, so all of them are removed before the new enrollment.
                if (keyChainUserNames.Count == 0)
                {
                    // whack all BIO entires in keychain, as none are user's being reenrolled. 1st time left app.
                    biometrics.DeleteAllProfiles();
                }
            }

            var profileOld = await biometrics.Enroll(principal);

            if (!profileOld.Success || (profileOld.Sign == null && profileOld.SignedJwtToken == null))
            {
                biometrics.DeleteProfile(principal);
                return InvalidProfile(profileOld);
            }

            // Android signs a fresh token with the profile's delegate; other platforms use the
            // token the platform service returns already signed.
            string oldBioToken = Device.RuntimePlatform == Device.Android ? InitToken(profileOld.Sign) : profileOld.SignedJwtToken;

            if (!profileOld.Success)
            {
                return InvalidProfile(profileOld);
            }

            if (oldBioToken.EndsWith("."))
            {
                return InvalidProfile(profileOld);
            }

            return SignedProfile(profileOld, oldBioToken);
        }

        /// <summary>
        /// Reads an existing profile with Get instead of enrolling a new one, and never deletes a
        /// profile on failure. With the new Android method, the result's UpgradeBioKey reports
        /// whether the profile lacked a CryptoObject. The old Android method prompts through the
        /// plugin, and iOS goes straight to Get. Both then use the shared path, which does not
        /// check for a trailing dot.
        /// </summary>
        public async Task<BiometricsResult> Authenticate(string principal)
        {
            var biometrics = DependencyService.Get<IBiometricAuthentication>();

            if (biometrics == null)
            {
                // At some point, we hit this condition, so we are simply returning.
                return PlatformNotImplemented();
            }

            if (Device.RuntimePlatform == Device.Android)
            {
                if (biometrics.UseSYMEREXMethod()) //if using new implementation, get from Keystore and decrypt to verify biometris
                {
                    var profile = await biometrics.Get(principal);
                    bool bOriginalBioKey = false; // if true, need to upgrade
                    // This is recorded before the usability check, but it only reaches the caller
                    // through UpgradeBioKey on the successful return.
                    if (profile.Success && profile.CryptoObject == null)
                    {
                        bOriginalBioKey = true;
                    }
                    if (!profile.Success || (profile.Sign == null && profile.SignedJwtToken == null))
                    {
                        return InvalidProfile(profile);
                    }


                    try
                    {
                        var validation = await VerifyBiometrics(profile);

                        if (!validation.Authenticated)
                        {
                            return VerificationFailed(validation);
                        }
                    }
                    catch
                    {
                        // Any exception from the prompt becomes a Failed status with a null
                        // ErrorMessage. On Android, VerificationFailed maps that to AuthFailed: a
                        // null message is not "CANCEL", and an empty string does not contain "time
                        // out".
                        var fakeResult = new FingerprintAuthenticationResult();
                        fakeResult.Status = FingerprintAuthenticationResultStatus.Failed;
                        return VerificationFailed(fakeResult);
                    }

                    if (!profile.Success)
                    {
                        return InvalidProfile(profile);
                    }

                    //2. validate password/bio token on new method, does it verify properly
                    string verTokenNEW = InitToken(profile.Sign);

                    if (verTokenNEW.EndsWith("."))
                    {
                        // When signing yields no signature and there is no presigned token, the
                        // result reports Declined in place of the profile's own availability.
                        if(profile.SignedJwtToken == null)
                        {
                            profile.Availability = BiometricsAvailability.Declined;
                        }
                        return InvalidProfile(profile);
                    }

                    var result = SignedProfile(profile, verTokenNEW);
                    result.UpgradeBioKey = bOriginalBioKey;
                    return result;
                } // end new method
                else //old  method
                {
                    var validation = await VerifyBiometrics();

                    if (!validation.Authenticated)
                    {
                        return VerificationFailed(validation);
                    }
                }

            }

            //4. if using old method, or old method for iOS
            var oldprofile = await biometrics.Get(principal);

            if (!oldprofile.Success || (oldprofile.Sign == null && oldprofile.SignedJwtToken == null))
            {
                return InvalidProfile(oldprofile);
            }

            // Unlike the enroll paths, this path does not check the token for a trailing dot
            // before returning it.
            string oldToken = Device.RuntimePlatform == Device.Android ? InitToken(oldprofile.Sign) : oldprofile.SignedJwtToken;

            if (!oldprofile.Success)
            {
                return InvalidProfile(oldprofile);
            }

            return SignedProfile(oldprofile, oldToken);
        }

        /// <summary>
        /// Carries the profile's error message and availability, with no token or certificate.
        /// </summary>
        BiometricsResult InvalidProfile(BiometricsProfile profile)
        {
            return new BiometricsResult()
            {
                Success = false,
                ErrorMessage = profile.ErrorMessage,
                Availability = profile.Availability
            };
        }

        /// <summary>
        /// Leaves Availability null and UpgradeBioKey false; Authenticate sets UpgradeBioKey
        /// afterwards when it needs to.
        /// </summary>
        BiometricsResult SignedProfile(BiometricsProfile profile, string token)
        {
            return new BiometricsResult()
            {
                Success = true,
                AccessToken = token,
                Certificate = profile.Certificate,
            };
        }

        /// <summary>
        /// Builds an RS256 JWT with a "nonce" claim and an "iat" claim. The signature bytes come
        /// from the supplied delegate, which is the profile's Sign function.
        /// </summary>
        string InitToken(Func<byte[], string, byte[]> signWith)
        {
            var token = new JsonWebToken();
            token.AppendHeaders("RS256", "JWT");
            token.AppendNonce(16, "nonce");
            token.AppendTimestamp(false, "iat");
            return token.Sign(signWith, "RS256", null);
        }

        /// <summary>
        /// Shows the plain plugin prompt, with no crypto object, titled with App.BiometricsType and
        /// with uppercased cancel and fallback labels. The cancellation token source is local and
        /// not kept, so nothing here can cancel the prompt.
        /// </summary>
        Task<FingerprintAuthenticationResult> VerifyBiometrics()
        {
            var dialogText = string.Format(BiometricsResources.ActivateDialogText, App.BiometricsType);
            var checkAuthentication = new AuthenticationRequestConfiguration(App.BiometricsType, dialogText)
            {
                CancelTitle = AppResources.Cancel.ToUpper(),
                FallbackTitle = AppResources.Done.ToUpper()
            };

            var cancellationTokenSource = new CancellationTokenSource();
            return CrossFingerprint.Current.AuthenticateAsync(checkAuthentication, cancellationTokenSource.Token);
        }

        Task<FingerprintAuthenticationResult> VerifyBiometrics(BiometricsProfile crypto, string reason = null)
        {
            // A null or empty reason falls back to the same default text as the parameterless
            // overload.
            if (string.IsNullOrEmpty(reason))
            {
                reason = string.Format(BiometricsResources.ActivateDialogText, App.BiometricsType);
            }
            var checkAuthentication = new AuthenticationRequestConfiguration(App.BiometricsType, reason)
            {
                CancelTitle = AppResources.Cancel.ToUpper(),
                FallbackTitle = AppResources.Done.ToUpper()
            };

            var cancellationTokenSource = new CancellationTokenSource();

            // The profile's CryptoObject is passed on to the platform's SYMEREXAuthenticateAsync,
            // which shows the prompt in place of CrossFingerprint.
            var symerexCrypto = new SYMEREXBiometrics() { CryptoObject = crypto.CryptoObject };

            var resy = DependencyService.Get<IWNBBiometricAuthenication>();
            return resy.SYMEREXAuthenticateAsync(symerexCrypto, checkAuthentication, cancellationTokenSource.Token);
        }

        /// <summary>
        /// Converts a plugin authentication result into a failed BiometricsResult and chooses
        /// Availability from the status. Statuses not listed in the switch leave Availability null.
        /// </summary>
        BiometricsResult VerificationFailed(FingerprintAuthenticationResult result)
        {
            var convertResult = new BiometricsResult
            {
                Success = false,
                ErrorMessage = result.ErrorMessage
            };

            switch (result.Status)
            {
                case FingerprintAuthenticationResultStatus.Succeeded:
                    convertResult.Availability = BiometricsAvailability.Available;
                    break;
                case FingerprintAuthenticationResultStatus.NotAvailable:
                    convertResult.Availability = BiometricsAvailability.None;
                    break;
                case FingerprintAuthenticationResultStatus.Canceled:
                    // A cancel counts as Declined on Android but keeps biometrics Available on
                    // iOS.
                    convertResult.Availability = Device.RuntimePlatform == Device.iOS ? BiometricsAvailability.Available : BiometricsAvailability.Declined;
                    break;
                case FingerprintAuthenticationResultStatus.FallbackRequested:
                case FingerprintAuthenticationResultStatus.Denied:
                    convertResult.Availability = BiometricsAvailability.Declined;
                    break;
                case FingerprintAuthenticationResultStatus.TooManyAttempts:
                    convertResult.Availability = BiometricsAvailability.LockedOut;
                    break;
                case FingerprintAuthenticationResultStatus.Failed: // user either cancelled or canceled attempts
                    if (Device.RuntimePlatform == Device.Android)
                    {
                        // The case-insensitive comparison uses the current culture, so "Cancel"
                        // and "cancel" both map to UserCancelled.
                        if (string.Equals(result.ErrorMessage, "CANCEL", StringComparison.CurrentCultureIgnoreCase))
                        {
                            convertResult.Availability = BiometricsAvailability.UserCancelled;
                        }
                        else if ((result.ErrorMessage ?? string.Empty).ToLower().Contains("time out"))
                        {
                            convertResult.Availability = BiometricsAvailability.Timeout;
                        }
                        else
                        {
                            convertResult.Availability = BiometricsAvailability.AuthFailed;
                        }
                    }
                    else
                    {
                        convertResult.Availability = BiometricsAvailability.AuthFailed;
                    }
                    break;
            }

            return convertResult;
        }

        /// <summary>
        /// Used when no platform service is registered; reports None with no error message.
        /// </summary>
        BiometricsResult PlatformNotImplemented()
        {
            return new BiometricsResult
            {
                Success = false,
                Availability = BiometricsAvailability.None
            };
        }
    }

    /// <summary>
    /// Returned to callers. A successful result holds the token and certificate, and a failed one
    /// holds the error and availability.
    /// </summary>
    public class BiometricsResult
    {
        public bool Success { get; set; }
        public BiometricsAvailability? Availability { get; set; }
        public string ErrorMessage { get; set; }
        public string AccessToken { get; set; }
        public System.Security.Cryptography.X509Certificates.X509Certificate Certificate { get; set; }
        public bool UpgradeBioKey { get; set; }

        /// <summary>
        /// Converts the .NET certificate to a BouncyCastle certificate and writes it as PEM text.
        /// Returns null when there is no certificate.
        /// </summary>
        public string EncodeCertificate()
        {
            if (Certificate == null)
            {
                return null;
            }
            var f = Org.BouncyCastle.Security.DotNetUtilities.FromX509Certificate(this.Certificate);
            StringWriter stringWriter = new StringWriter();
            Org.BouncyCastle.OpenSsl.PemWriter pem = new Org.BouncyCastle.OpenSsl.PemWriter(stringWriter);
            pem.WriteObject(f);
            // The writer is flushed before the StringWriter is read, so that all of the written
            // PEM text is present in the returned string.
            pem.Writer.Flush();
            return stringWriter.ToString();
        }
    }
}
