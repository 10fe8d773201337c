/*
 * Sets up the Xamarin.Forms application and guards it across suspend and resume. The constructor
 * fixes culture, biometric wording and window behaviour, then roots an AppNavigation on a
 * LoginPage. OnStart clears the stored session id and starts App Center. OnSleep stamps the time,
 * and OnResume uses that stamp to force re-authentication after more than 15 minutes away.
 * OnResume then either finishes a pending app-update step on the login page or re-checks
 * biometrics and syncs the fingerprint control there. The public static fields act as app-wide
 * flags that these handlers set and read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using RalreLia.Config;
using RalreLia.Authentication;
using Xamarin.Forms;
using Syncfusion.Licensing;
using RalreLia.BioMetrics;
using RalreLia.Interfaces;
using Rg.Plugins.Popup.Services;
using System.Reflection;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Crashes;
using System.Net.Http;
using Enterprise;
using RalreLia.Helpers;
using RalreLia.Services;

using Microsoft.AppCenter.Analytics;
using Analytics = Microsoft.AppCenter.Analytics.Analytics;
using RalreLia.Views;

namespace RalreLia
{
    public partial class App : Application
    {
        public static double Yoffset = 0;
        /// <summary>
        /// Both privacy-screen flags are reset to false in the constructor, so each launch starts
        /// with them off.
        /// </summary>
        public static bool NoPrivacyScreen = false;
        public static bool NoPrivacyScreenApp = false;
        public static bool IsAnimationEnabled = false;
        /// <summary>
        /// Set by OnResume from the biometric status check, and cleared together with
        /// IsBiometricsRegistered when the device reports no biometrics.
        /// </summary>
        public static bool IsBiometricsAvailable = false;
        public static bool IsBiometricsRegistered = false;
        public static bool UsingBiometricsPrompt = false;
        public static DateTime AutoBiometrics;
        public static int BiometricsFailedCount = 0;
        /// <summary>
        /// Tri-state gate for OnResume: while it has no value the biometric status check runs, and
        /// once it holds true or false the check is skipped.
        /// </summary>
        public static bool? IsBiometricsAvailableAtLogin = null;
        /// <summary>
        /// Set once in the constructor to the platform's wording: Touch ID text on iOS, fingerprint
        /// text on every other platform.
        /// </summary>
        public static string BiometricsType;
        public static bool DisplayBiometricsToastMessage = false;
        public static bool DisplayChangePasswordToastMessage = false;
        public static bool DisplayChangePasswordToastMessageForAndroid = false;
        public static Size ScreenSize { get; set; }
        public static string LastLoginUsername;
        public static string UserDeviceName = "My Phone";
        public static string KillSessionMessageString;
        public static string KillSessionTitleString;

        public static bool Is1stTimeCrashProcessing = true;
        public static bool ReviewRequested = false;

        public static bool UpgradeBioKey = false;

        public static Task BackgroundTask;
        /// <summary>
        /// True only while the timeout re-authentication in OnResume is running; it is cleared
        /// after Authenticate returns.
        /// </summary>
        public static bool TimeOutActive = false;

        /// <summary>
        /// While set, OnResume calls the login page's AfterAppUpdate instead of running the
        /// biometric check. It is cleared only once the root page is confirmed to be the LoginPage.
        /// </summary>
        public static bool AppUpdateAvailableActive = false;

        public static bool CheckAppVersion = false;

        public static bool IsP2PActive = false;

        public static Assembly RootAssembly;

        /// <summary>
        /// Root page handed to AppNavigation; OnResume and SetLoginFingerprintVisibility find it
        /// again as NavigationStack[0] rather than through this field.
        /// </summary>
        LoginPage login;

        public App()
        {
            RootAssembly = Assembly.GetExecutingAssembly();
            Enterprise.Trace.Instance = new MobileTraceListener();
            InitializeComponent();

            NoPrivacyScreenApp = false;
            NoPrivacyScreen = false;

            BiometricsType = Device.RuntimePlatform == Device.iOS ? BiometricsResources.TouchIDText : BiometricsResources.FingerprintsText;

            // Needs an ILocalize implementation registered with DependencyService, because Get
            // returns null when none is registered and the call on it would throw.
            AppResources.Culture = DependencyService.Get<ILocalize>().GetCurrentCultureInfo();
            CultureInfo culture = new CultureInfo("en");
            SyncfusionLicenseProvider.RegisterLicense("YOUR_SYNCFUSION_LICENSE_KEY");
            // Only the number format is swapped, so text follows the device culture while numbers
            // follow English rules. On a de-DE device, for example, 1234.5 formatted with this
            // culture reads 1,234.5 rather than 1.234,5.
            NumberFormatInfo numberFormatInfo = (NumberFormatInfo) culture.NumberFormat.Clone();
            AppResources.Culture.NumberFormat = numberFormatInfo;

            NavigationPage.SetHasNavigationBar(this, false);
            // On Android the window resizes when the soft keyboard opens, instead of panning the
            // whole page.
            Xamarin.Forms.PlatformConfiguration.AndroidSpecific.Application.UseWindowSoftInputModeAdjust(Current.On<Xamarin.Forms.PlatformConfiguration.Android>(), Xamarin.Forms.PlatformConfiguration.AndroidSpecific.WindowSoftInputModeAdjust.Resize);

            // Code that looks for the login screen checks NavigationStack[0], so LoginPage must
            // stay the root of this AppNavigation.
            login = new LoginPage();
            MainPage = new AppNavigation(login);
        }

        protected override void OnStart()
        {
            // Clears the stored session id on every start, before App Center is started.
            Helpers.Settings.SID = string.Empty;
            AppCenterCrashReportingInit();
        }

        /// <summary>
        /// Holds DateTime.MinValue until OnSleep first runs, and for that value the 15-minute check
        /// in OnResume counts as timed out.
        /// </summary>
        DateTime sleepTime;

        protected override void OnSleep()
        {
            sleepTime = DateTime.Now;
        }

        protected override async void OnResume()
        {
            // Example: sleep at 10:00 and resume at 10:16 gives 10:15 earlier than now, so
            // re-authentication runs. Resuming at 10:15 exactly compares equal and does not
            // trigger it.
            if (sleepTime.AddMinutes(15).CompareTo(DateTime.Now) < 0) // 15 min of inactivity
            {
                TimeOutActive = true;
                // Runs on the UI thread because it dismisses popups and shows authentication UI.
                // OnResume awaits it, so the update and biometric branches below wait for
                // re-authentication to finish.
                await Device.InvokeOnMainThreadAsync(async () => 
                {
                    if (PopupNavigation.Instance.PopupStack.Count > 0)
                    {
                        // Open popups are closed without animation first, so none is left above
                        // the screen the authenticator shows.
                        await PopupNavigation.Instance.PopAllAsync(false);
                    }

                    AuthenticationClient authenticator = new AuthenticationClient(Current.MainPage);
                    await authenticator.Authenticate(null, true, ApiResource.Loading, false);

                    TimeOutActive = false;
                });
            }

            if (AppUpdateAvailableActive)
            {
                // If the root page is not the LoginPage, the flag stays set and the biometric
                // branch is still skipped on this resume.
                if (Current.MainPage is AppNavigation nav)
                {
                    Page page = nav.Navigation.NavigationStack[0];

                    if (page is LoginPage login)
                    {
                        AppUpdateAvailableActive = false;

                        // The task is discarded, so OnResume returns without waiting for
                        // AfterAppUpdate.
                        _ = Device.InvokeOnMainThreadAsync(async () =>
                        {
                            await login.AfterAppUpdate();
                        });
                    }
                }
            }
            else if (!IsBiometricsAvailableAtLogin.HasValue) // if available prompt already displayed, skip bioinit steps
            {
                BiometricsHelper helper = new BiometricsHelper();

                BiometricsAvailability bioStatus = await helper.IsAvailable(StringHelper.GetBiometricUsername());

                // Available sets only the availability flag; IsBiometricsRegistered keeps whatever
                // value an earlier check left.
                if (bioStatus == BiometricsAvailability.Available)
                {
                    IsBiometricsAvailable = true;
                }
                else if (bioStatus == BiometricsAvailability.Registered)
                {
                    IsBiometricsAvailable = true;
                    IsBiometricsRegistered = true;
                    SetLoginFingerprintVisibility(true);
                }
                else if (bioStatus == BiometricsAvailability.LockedOut)
                {
                    // A locked-out sensor hides the fingerprint control but leaves both flags as
                    // they were.
                    SetLoginFingerprintVisibility(false);
                }
                else if (bioStatus == BiometricsAvailability.None)
                {
                    // Acts only when an earlier check had flagged biometrics; with both flags
                    // already false, a None status changes nothing.
                    if (IsBiometricsAvailable == true || IsBiometricsRegistered == true)
                    {
                        SetLoginFingerprintVisibility(false);

                        IsBiometricsAvailable = false;
                        IsBiometricsRegistered = false;

                        // Every stored biometric profile is deleted, not only the one for the
                        // current username.
                        List<string> biometricUserNames = StringHelper.GetBiometricsUserNames();

                        if (biometricUserNames.Count > 0)
                        {
                            BiometricsHelper biometricsHelper = new BiometricsHelper();
                            foreach(string userName in biometricUserNames)
                            {
                                biometricsHelper.DeleteProfile(userName);
                            }
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Acts only when the root page is the LoginPage. The main-thread call is not awaited, so
        /// the method returns before the visibility changes.
        /// </summary>
        void SetLoginFingerprintVisibility(bool bState)
        {
            if (Current.MainPage is AppNavigation nav)
            {
                Page page = nav.Navigation.NavigationStack[0];

                if (page is LoginPage login)
                {
                    Device.InvokeOnMainThreadAsync(() =>
                    {
                        login.SetFingerprintVisibility(bState);
                    });
                }
            }
        }

        /// <summary>
        /// QA builds start App Center with Crashes only, and only when EnableCrashReporting is on,
        /// so with that setting off App Center is not started. Every other build configuration
        /// starts Analytics and Crashes and enables both without awaiting the returned tasks.
        /// </summary>
        private void AppCenterCrashReportingInit()
        {
            if (Config.Configuration.GetBuildConfig() == Config.Configuration.BuildConfig.QA)
            {
                if (Settings.EnableCrashReporting)
                {
                    AppCenter.Start(Config.Configuration.GetAppCenterId(), typeof(Crashes));
                    CrashSetEnable(Settings.EnableCrashReporting);
                }
            }
            else 
            {
                AppCenter.Start(Config.Configuration.GetAppCenterId(), typeof(Analytics), typeof(Crashes));
                Crashes.SetEnabledAsync(true);
                Analytics.SetEnabledAsync(true);
            }
        }

        /// <summary>
        /// Returns before the setting takes effect, because the task from SetEnabledAsync is not
        /// awaited.
        /// </summary>
        public static void CrashSetEnable(bool bEnable)
        {
            Crashes.SetEnabledAsync(bEnable);
        }

        public static async Task<bool> CrashIsEnableAsync()
        {
           return await Crashes.IsEnabledAsync();
        }

        /// <summary>
        /// Being async void, callers cannot await it. The user id is set only if Crashes reports
        /// itself enabled at that moment, and otherwise it is dropped.
        /// </summary>
        public static async void SetCrashUserId(string userId)
        {
            if (await Crashes.IsEnabledAsync())
            {
                AppCenter.SetUserId(userId);
            }
        }
    }
}
