/*
 * Re-enrolls the last logged-in user's biometric key and, on success, registers a new credential
 * through BiometricClient. The username is captured once in the constructor. UpgradeBioKey runs
 * the prompt and handles lockout, missing permission and decline with alerts. Failure paths end in
 * CloseOut directly, and the success path reaches it through EnrollResponse. CloseOut deletes the
 * local profile, clears App.IsBiometricsRegistered and alerts on failure, then sends
 * UpgradingBiometricKey from the page in both cases.
 */
using System.Threading.Tasks;
using Enterprise.Security.Authentication.Credentials;
using RalreLia.Authentication;
using RalreLia.Services;
using Xamarin.Forms;

namespace RalreLia.BioMetrics
{
    public class UpgradeAndroidBiometricKey
    {
        Page _page;
        string loginUsername;

        /// <summary>
        /// The page is used for alerts and as the sender of the final message.
        /// </summary>
        public UpgradeAndroidBiometricKey(Page page)
        {
            _page = page;
            loginUsername = App.LastLoginUsername;
        }

        /// <summary>
        /// Being async void, this returns to its caller at the first await. Completion is visible
        /// only through the MessagingCenter messages sent later.
        /// </summary>
        public async void UpgradeBioKey()
        {
            App.UsingBiometricsPrompt = true;
            var helper = new BiometricsHelper();
            var result = await helper.ReEnroll(loginUsername);
            App.UsingBiometricsPrompt = false;

            await Task.Delay(100);
            if (result.Availability != null)
            {
                var lockedOut = result.Availability.Value == BiometricsAvailability.LockedOut;
                // On Android AuthFailed counts as a lockout too; on iOS an AuthFailed result falls
                // through to the success check below.
                if (Device.RuntimePlatform == Device.Android)
                {
                    lockedOut = result.Availability.Value == BiometricsAvailability.LockedOut ||
                        result.Availability.Value == BiometricsAvailability.AuthFailed;
                }
                if (lockedOut)
                {
                    // iOS shows the fixed locked-out text, while other platforms show the
                    // platform's own error message.
                    await _page.DisplayAlert(AuthResource.ErrorMessageTitle, Device.RuntimePlatform == Device.iOS ? BiometricsResources.LockedOutMessage : result.ErrorMessage,
                        ApiResource.OK);
                    // A lockout sends two messages: this one from the helper object, then
                    // UpgradingBiometricKey from the page inside CloseOut.
                    MessagingCenter.Send<object, bool>(this, Constants.EnableBiometricDialogMessage, false);
                    await CloseOut();
                    return;
                }
                if (result.Availability.Value == BiometricsAvailability.NoPermission)
                {
                    await _page.DisplayAlert(AuthResource.ErrorMessageTitle, BiometricsResources.PermissionError,
                                ApiResource.OK);
                    await CloseOut();
                    return;
                }
                if (result.Availability.Value == BiometricsAvailability.Declined)
                {
                    var error = BiometricsResources.DeviceBiometricsChanged;
                    if (!string.IsNullOrWhiteSpace(result.ErrorMessage))
                    {
                        error = error + " - " + result.ErrorMessage;
                    }
                    await _page.DisplayAlert(AuthResource.ErrorMessageTitle, error,
                                ApiResource.OK);
                    await CloseOut();
                    return;
                }
            }

            // Reached for a null availability or any status not handled above; a result that is
            // not a success is treated as an incomplete upgrade.
            if (result.Success)
            {
                // Create the User Certificate for the device.
                string certificate = result.EncodeCertificate();

                // They just answered yes to the question
                var enrollRequest = new UserCredentialCreation
                {
                    Type = "biometrics",
                    Subject = App.UserDeviceName,
                    Verify = result.AccessToken,
                    Key = certificate,
                };

                var bioClient = new BiometricClient(_page);

                await bioClient.Enroll(EnrollResponse, enrollRequest, null, null, true);
            }
            else
            {
                await CloseOut();
            }
        }
        /// <summary>
        /// Passes the server's verdict to CloseOut, so a rejected credential is handled the same
        /// way as a failed prompt.
        /// </summary>
        internal async void EnrollResponse(Api<UserCredentialResponse> message, UserCredentialResponse response)
        {
            await CloseOut(response.Success);
        }

        /// <summary>
        /// On failure this deletes the local profile and clears the registered flag before
        /// alerting. Both outcomes end with the same message carrying no payload, and the returned
        /// bool just echoes bSuccess.
        /// </summary>
        async Task<bool> CloseOut(bool bSuccess = false)
        {
            if (!bSuccess)
            {
                var bioHelper = new BiometricsHelper();
                bioHelper.DeleteProfile(loginUsername);
                App.IsBiometricsRegistered = false;
                await _page.DisplayAlert(AuthResource.ErrorMessageTitle, BiometricsResources.UpdateAndroidBiometricsNotComplete,
                            ApiResource.OK);
            }
            MessagingCenter.Send<object>(_page, Constants.UpgradingBiometricKey);
            return bSuccess;

        }
    }
}
