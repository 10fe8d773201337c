/*
 * Exposes the app's persistent settings as static properties backed by Xamarin.Essentials
 * Preferences. Each pair of a key constant and a default value feeds one property. The getter
 * reads the key and falls back to the default when the key was never written. The setter writes
 * straight through, so every read goes to storage and nothing is cached here. The key strings are
 * the on-device names of the stored values, so changing one leaves values saved under the old
 * string unread.
 */
using Xamarin.Essentials;
using System;

namespace RalreLia.Helpers
{
    public static class Settings
    {
        const string SytadorUniqueIDKey = "guid_key";
        /// <summary>
        /// Computed once when the class is initialised, from Guid.Empty's ToString form.
        /// </summary>
        static readonly string GuidDefault = Guid.Empty.ToString();

        /// <summary>
        /// Stored values are identified by these strings, not by the constant names; two constants
        /// with the same string would share one stored value.
        /// </summary>
        const string DIDKey = "did";
        static readonly string DIDDefault = string.Empty;

        const string SIDKey = "sid";
        static readonly string SIDDefault = string.Empty;

        const string UserNameKey = "username_key";
        static readonly string UserNameDefault = string.Empty;

        const string LastBiometricsUserNameKey = "lastbiometricsusername_key";
        static readonly string LastBiometricsUserNameDefault = string.Empty;

        const string BiometricsUserNamesKey = "biometricsusernames_key";
        static readonly string BiometricsUserNamesDefault = string.Empty;
		
        const string DoNotShowKey = "donotshow_key";
        static readonly bool DoNotShowDefault = false;
        
        const string ShowInternationalUnBlockKey = "showinternationalunblock_key";
        /// <summary>
        /// Boolean defaults differ: DoNotShow starts false, while this and EnableCrashReporting
        /// start true until first written.
        /// </summary>
        static readonly bool ShowInternationalUnBlockDefault = true;

        const string EnableCrashReportingKey = "enablecrashreporting_key";
        static readonly bool EnableCrashReportingDefault = true;

        const string AdvertisementIdKey = "advertismentsid_key";
        static readonly string AdvertisementDefault = string.Empty;

        const string BackgroundImageFileKey = "backgroundimagefile_key";
        static readonly string BackgroundImageFileDefault = string.Empty;

        /// <summary>
        /// Kept under a separate key from the image file setting; the two are read and written
        /// independently, so nothing here keeps them in step.
        /// </summary>
        const string BackgroundImageKey = "backgroundimage_key";
        static readonly string BackgroundImageDefault = string.Empty;

        const string ShowBackButtonKey = "showbackbutton_key";
        /// <summary>
        /// True by default, as a navigation bar shows its back button until told otherwise.
        /// </summary>
        static readonly bool ShowBackButtonDefault = true;

        /// <summary>
        /// A plural name over a single string value; no splitting into several ids happens here.
        /// </summary>
        public static string AdvertisementIds
        {
            get => Preferences.Get(AdvertisementIdKey, AdvertisementDefault);
            set => Preferences.Set(AdvertisementIdKey, value);
        }

        public static string UserName
        {
            get => Preferences.Get(UserNameKey, UserNameDefault);
            set => Preferences.Set(UserNameKey, value);
        }

        public static string LastBiometricUserName
        {
            get => Preferences.Get(LastBiometricsUserNameKey, LastBiometricsUserNameDefault);
            set => Preferences.Set(LastBiometricsUserNameKey, value);
        }

        /// <summary>
        /// Stored as one string; any split into several names happens in the caller.
        /// </summary>
        public static string BiometricUserNames
        {
            get => Preferences.Get(BiometricsUserNamesKey, BiometricsUserNamesDefault);
            set => Preferences.Set(BiometricsUserNamesKey, value);
        }

        public static string SytadorUniqueID
        {
            // Because the getter returns the default when nothing is stored, a reader cannot tell
            // an unset key from one explicitly set to the default value.
            get => Preferences.Get(SytadorUniqueIDKey, GuidDefault);
            set => Preferences.Set(SytadorUniqueIDKey, value);
        }

        public static string DID
        {
            get => Preferences.Get(DIDKey, DIDDefault);
            set => Preferences.Set(DIDKey, value);
        }

        public static string SID
        {
            get => Preferences.Get(SIDKey, SIDDefault);
            set => Preferences.Set(SIDKey, value);
        }

        public static bool DoNotShow
        {
            get => Preferences.Get(DoNotShowKey, DoNotShowDefault);
            set => Preferences.Set(DoNotShowKey, value);
        }

        public static bool ShowInternationalUnBlock
        {
            get => Preferences.Get(ShowInternationalUnBlockKey, ShowInternationalUnBlockDefault);
            set => Preferences.Set(ShowInternationalUnBlockKey, value);
        }

        public static bool EnableCrashReporting
        {
            get => Preferences.Get(EnableCrashReportingKey, EnableCrashReportingDefault);
            set => Preferences.Set(EnableCrashReportingKey, value);
        }

        public static string BackgroundImageFile
        {
            get => Preferences.Get(BackgroundImageFileKey, BackgroundImageFileDefault);
            set => Preferences.Set(BackgroundImageFileKey, value);
        }

        public static string BackgroundImage
        {
            get => Preferences.Get(BackgroundImageKey, BackgroundImageDefault);
            set => Preferences.Set(BackgroundImageKey, value);
        }

        public static bool ShowBackButton
        {
            get => Preferences.Get(ShowBackButtonKey, ShowBackButtonDefault);
            set => Preferences.Set(ShowBackButtonKey, value);
        }
    }
}
