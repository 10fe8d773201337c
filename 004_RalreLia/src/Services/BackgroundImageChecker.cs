/*
 * Keeps the device's downloaded background image in step with what the server offers.
 * DeviceBackgroundProcessing fetches the available backgrounds, and GetBackgroundsSuccess compares
 * the first one with the record serialized in Settings.BackgroundImage. It then requests a
 * download, updates only the layout fields, or falls back to the default image.
 * GetBackgroundSuccess copies the downloaded file to its final name and saves the record and path,
 * which GetBackgroundImage reads to decide whether a custom image can be shown. The fields
 * deviceBackground and backgroundFile carry state between these steps.
 */
using Core.Consumer.Announce;
using Core.Consumer.Announce.Backgrounds;
using Microsoft.AppCenter.Crashes;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using RalreLia.DeviceBackground;
using RalreLia.Helpers;
using RalreLia.Interfaces;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace RalreLia.Services
{
    public class BackgroundImageChecker
    {
        /// <summary>
        /// Created on the first call to DeviceBackgroundProcessing and never cleared, so later
        /// calls on the same instance do not query the server again.
        /// </summary>
        DeviceBackgroundClient backgroundClient;
        string backgroundFile = string.Empty;
        /// <summary>
        /// The server's first background from the last list; GetBackgroundSuccess reads its Id,
        /// type and layout when saving.
        /// </summary>
        IDeviceBackground deviceBackground;

        public async Task DeviceBackgroundProcessing(Page page)
        {
            // Temporary download target under the app data folder, passed to GetBackground and
            // later copied from.
            backgroundFile = Path.Combine(FileSystem.AppDataDirectory, "Background/Image.dat");

            if (backgroundClient == null)
            {
                backgroundClient = new DeviceBackgroundClient(page);
                // Android is chosen when RuntimePlatform is Android, otherwise iOS.
                await backgroundClient.GetBackgroundsAvailable(GetBackgroundsSuccess, Device.RuntimePlatform == Device.Android ? DevicePlatform.Android : DevicePlatform.iOS, GetBackgroundsFailure, true);
            }
        }

        Task GetBackgroundsFailure(ApiCore<IDeviceBackgroundPage, DeviceBackgroundPageAnomaly> message, DeviceBackgroundPageAnomaly response)
        {
            SendToAppCenter("Step1", "Get Backgrounds Available Failed");
            // Logs the failure first, then hands the anomaly to AnomalyHelper with
            // "GetBackgroundsAvailable" as context.
            return AnomalyHelper.CatchAnomaly(response, nameof(backgroundClient.GetBackgroundsAvailable));
        }

        async Task<Task> GetBackgroundsSuccess(ApiCore<IDeviceBackgroundPage, DeviceBackgroundPageAnomaly> message, IDeviceBackgroundPage response)
        {
            // A null response or an empty list resets to the default image in the else branch;
            // otherwise only Backgrounds[0] is considered.
            if (response != null && response.Backgrounds.Count > 0)
            {
                // A missing or default stored record always leads to a download.
                Helpers.DeviceBackground deviceBackgroundControl = StringHelper.Deserialize<Helpers.DeviceBackground>(Settings.BackgroundImage);
                deviceBackground = response.Backgrounds[0];

                // Any difference in hash, id, content type or length triggers a fresh download. A
                // null server ContentLength counts as 0, so a stored length of 0 matches it.
                if (deviceBackgroundControl == null || deviceBackgroundControl.IsDefaultImage ||
                    !deviceBackgroundControl.Hash.Equals(deviceBackground.Hash) ||
                    !deviceBackgroundControl.Id.Equals(deviceBackground.Id) ||
                    !deviceBackgroundControl.ContentType.Equals(deviceBackground.ContentType) ||
                    deviceBackgroundControl.ContentLength != deviceBackground.ContentLength.GetValueOrDefault())
                {
                    await backgroundClient.GetBackground(GetBackgroundSuccess, deviceBackground.Id, backgroundFile, GetBackgroundFailure, true);
                }
                else if ((deviceBackgroundControl.Aspect != deviceBackground.Aspect) ||
                        (deviceBackgroundControl.HorizontalAlignment != deviceBackground.HorizontalAlignment) ||
                        (deviceBackgroundControl.VerticalAlignment != deviceBackground.VerticalAlignment))
                {
                    deviceBackgroundControl.Aspect = deviceBackground.Aspect;
                    deviceBackgroundControl.HorizontalAlignment = deviceBackground.HorizontalAlignment;
                    deviceBackgroundControl.VerticalAlignment = deviceBackground.VerticalAlignment;
                    Settings.BackgroundImage = StringHelper.Serialize(deviceBackgroundControl);
                }
            }
            else
            {
                SetDefaultBackgroundImage();
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Deletes the recorded image file if present, then stores a record with IsDefaultImage set
        /// and an empty path, so GetBackgroundImage returns false.
        /// </summary>
        public static void SetDefaultBackgroundImage()
        {
            //Removing and Reseting the logo
            string backgroundImageFile = Settings.BackgroundImageFile;

            if (!string.IsNullOrWhiteSpace(backgroundImageFile) && File.Exists(backgroundImageFile))
            {
                File.Delete(backgroundImageFile);
            }

            Settings.BackgroundImage = StringHelper.Serialize(new Helpers.DeviceBackground { IsDefaultImage = true });
            Settings.BackgroundImageFile = string.Empty;
        }

        Task GetBackgroundSuccess(ApiCore<IDeviceBackgroundView, DeviceBackgroundViewAnomaly> message, IDeviceBackgroundView response)
        {
            try
            {
                string logoPath = Path.Combine(FileSystem.AppDataDirectory, "Background");

                if (!Directory.Exists(logoPath))
                {
                    Directory.CreateDirectory(logoPath);
                }

                // Example: "image/png" becomes ".png", while "image/svg+xml" contains "svg" and
                // becomes ".svg".
                string imageExtension = deviceBackground.ContentType.Replace("image/", string.Empty);
                imageExtension = imageExtension.Contains("svg") ? ".svg" : $".{imageExtension}";

                //Removing and Reseting the logo
                string backgroundImageFile = Settings.BackgroundImageFile;

                // The old image is removed first because its extension may differ from the new one
                // and would otherwise be left behind.
                if (!string.IsNullOrWhiteSpace(backgroundImageFile) && File.Exists(backgroundImageFile))
                {
                    File.Delete(backgroundImageFile);
                }

                string backgroundSaveFile = Path.Combine(FileSystem.AppDataDirectory, "Background/LogoImage" + imageExtension);

                // File.Copy without an overwrite flag throws if the target exists, so a file of
                // the same name is deleted first.
                if (File.Exists(backgroundSaveFile))
                {
                    File.Delete(backgroundSaveFile);
                }

                File.Copy(backgroundFile, backgroundSaveFile);

                //Image Size
                Size size = string.Equals(imageExtension, ".svg", StringComparison.CurrentCultureIgnoreCase) ? App.ScreenSize : DependencyService.Get<IImageSize>().GetImageSize(backgroundSaveFile);

                Settings.BackgroundImage = StringHelper.Serialize(new Helpers.DeviceBackground
                {
                    Id = deviceBackground.Id,
                    Hash = deviceBackground.Hash,
                    ContentLength = deviceBackground.ContentLength.GetValueOrDefault(),
                    ContentType = deviceBackground.ContentType,
                    Aspect = deviceBackground.Aspect,
                    HorizontalAlignment = deviceBackground.HorizontalAlignment,
                    VerticalAlignment = deviceBackground.VerticalAlignment,
                    ImageHeight = size.Height,
                    ImageWidth = size.Width,
                    IsDefaultImage = false
                });

                // Stored last, so the path is recorded only after the copy and the record have
                // succeeded.
                Settings.BackgroundImageFile = backgroundSaveFile;
            }
            catch(Exception ex)
            {
                // Any failure above resets to the default image before the exception is reported.
                SetDefaultBackgroundImage();
                Crashes.TrackError(ex);
            }

            return Task.CompletedTask;
        }

        Task GetBackgroundFailure(ApiCore<IDeviceBackgroundView, DeviceBackgroundViewAnomaly> message, DeviceBackgroundViewAnomaly response)
        {
            SendToAppCenter("Step3", "Get Requested Background Failure");
            return AnomalyHelper.CatchAnomaly(response, nameof(backgroundClient.GetBackground));
        }

        Task SendToAppCenter(string sKey, string sValue)
        {
            try
            {
                // Throwing and catching gives Crashes.TrackError an exception with a stack trace,
                // tagged with the key and value.
                throw new Exception("Backgound Process");
            }
            catch (Exception ex)
            {
                Dictionary<string, string> sDictionary = new Dictionary<string, string> { { sKey, sValue } };
                Crashes.TrackError(ex, sDictionary);
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Returns true only when a stored record exists, is not the default, names a path, and
        /// that file is present; it also creates the Background folder if missing.
        /// </summary>
        public static bool GetBackgroundImage()
        {
            string backgorundFile = Path.Combine(FileSystem.AppDataDirectory, "Background");

            if (!Directory.Exists(backgorundFile))
            {
                Directory.CreateDirectory(backgorundFile);
            }

            if (string.IsNullOrWhiteSpace(Settings.BackgroundImage))
            {
                return false;
            }

            if (StringHelper.Deserialize<Helpers.DeviceBackground>(Settings.BackgroundImage).IsDefaultImage)
            {
                return false;
            }

            if (string.IsNullOrWhiteSpace(Settings.BackgroundImageFile))
            {
                return false;
            }

            return File.Exists(Settings.BackgroundImageFile);
        }
    }
}
