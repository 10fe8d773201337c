/*
 * Drives the login screen's startup and biometric sign-in. On its first appearance the page lays
 * out the saved or default background and starts background-image processing on a worker thread.
 * It then probes biometric availability and restores the saved user name; if the app-version flag
 * is still unset, it starts an authentication call and stops there. Later appearances check
 * last-session crash status and fetch announcements once. The announcement and version callbacks
 * call OnAppearing again, so the flow moves on to InitialAuthenicate, which prompts for biometrics
 * at most once a minute and passes a successful result to LoginBio.
 */
using Enterprise.Security.Authentication;
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using Microsoft.AppCenter.Crashes;
using Plugin.Fingerprint;
using Plugin.Fingerprint.Abstractions;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;
using RalreLia.BioMetrics;
using RalreLia.Controls;
using RalreLia.Helpers;
using RalreLia.Markdown;
using RalreLia.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Page = Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page;

namespace RalreLia.Authentication
{


    /// <summary>
    /// The page for handling login.
    /// </summary>
    public partial class LoginPage : ContentPage, IApiFinalize<AuthenticationResponse>
    {

        #region Private Fields

        // Used to control whether to do the setup when starting the app.
        private bool bInitDone = false;

        // Control whether the login button was pressed
        private bool IsLoginClicked = false;

        // Flag to control crash reporting.  Only do once if crashed.
        private bool bCrashed = false;

        // Flag to control whether the initial login screen setup was completed or not.
        private bool bInitSetup = false;

        // Flag to control whether the app is currently processing a version check.
        //  It is set to true when the app update popup is shown.
        //  It is used to block the login flow on Android while the version check popup is open.
        private bool bVersionCheckActive = false;

        // Flag to check when user/pass login is in progress, blocks scenario where user logs in with username and opens app too soon and creates biometrics profile
        private bool bUserNamePasswordLoginInProgress = false;

        /// <summary>
        /// Set as soon as the announcement request starts, so the fetch happens only once and later
        /// OnAppearing passes go on to InitialAuthenicate instead.
        /// </summary>
        private bool bAnnounceDone = false;
        #endregion
        #region Public Properties

        // The authentication client.
        AuthenticationClient authClient = null;
        /// <summary>
        /// Created in the constructor with this page, and used by OnAppearing to request
        /// announcements on the first eligible pass.
        /// </summary>
        AnnounceClient announceClient = null;
        #endregion
        #region Constructor

        ///<summary>
        /// The constructor for a new login page object that will be used for handling login.
        ///</summary>
        public LoginPage()
        {
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);

            // Platform-specific calls are skipped in the designer; on iOS the safe-area setting
            // keeps page content clear of the device's notch and status bar.
            if (!DesignMode.IsDesignModeEnabled)
            {
                On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
            }
            InitializeComponent();

            // Crash-reporting hooks are registered only at runtime; they route App Center's
            // per-report decision, its user-confirmation step and the send outcomes to this page's
            // handlers.
            if (!DesignMode.IsDesignModeEnabled)
            {
                Crashes.ShouldProcessErrorReport = ShouldProcess;
                Crashes.ShouldAwaitUserConfirmation = ConfirmationHandler;
                Crashes.SentErrorReport += SentErrorReportHandler;
                Crashes.FailedToSendErrorReport += FailedToSendErrorReportHandler;
            }

            // The announcement client must exist before OnAppearing runs, because the first
            // eligible pass calls it without a null check.
            announceClient = new AnnounceClient(this);
        }  

        #endregion
        #region Event Handlers

        /// <summary>
        /// Used to do an initial, page setup when going to the login page.
        /// </summary>
        protected async override void OnAppearing()
        {
            // Leaves at once when no Application instance exists or the page is shown in the
            // designer, so none of the setup or network calls run there.
            if (Xamarin.Forms.Application.Current == null)
                return;

            if (DesignMode.IsDesignModeEnabled)
                return;

            if (!bInitSetup)
            {
                bInitSetup = true; // must be placed at very beginning to avoid being called again concurrently by other async event

                await InitBackground();

                // The task is kept in App.BackgroundTask and is not awaited, so the biometric
                // probe and login continue while the worker runs.
                App.BackgroundTask = Task.Run(() => { return new BackgroundImageChecker().DeviceBackgroundProcessing(this); });

                await InitBiometrics();
                InitUserInterface();

                // While the version flag is false, this pass ends after starting authentication
                // with a null first argument. Crash checks, announcements and biometric prompting
                // wait for a later OnAppearing, which skips this setup block because bInitSetup is
                // already set.
                if (!App.CheckAppVersion)
                {
                    authClient = new AuthenticationClient(this);
                    await authClient.Authenticate(null, true, ApiResource.Loading);
                    return;
                }
            }

            // While the update popup pushed by AppVersionReturned is still on the popup stack,
            // Android appearances end here so login cannot start behind it; other platforms carry
            // on.
            if (Device.RuntimePlatform == "Android" && bVersionCheckActive && PopupNavigation.Instance.PopupStack.Count > 0)
            {
                return;
            }


            if (Helpers.Settings.EnableCrashReporting)
            {
                // Check whether the app crashed in the last session.
                if (App.Is1stTimeCrashProcessing)
                {
                    // Cleared before the queries run, so the App Center crash queries are made
                    // only once even though OnAppearing is re-entered several times.
                    App.Is1stTimeCrashProcessing = false;
                    await Crashes.HasCrashedInLastSessionAsync().ContinueWith(hasCrashed =>
                    {
                        System.Console.WriteLine("Crashes.HasCrashedInLastSession=" + hasCrashed.Result);
                        // bCrashed is never reset on this page, so once a crash in the last
                        // session is reported, every later appearance stops at the check below.
                        bCrashed = hasCrashed.Result;
                    });
                    await Crashes.GetLastSessionCrashReportAsync().ContinueWith(report =>
                    {
                        System.Console.WriteLine("Crashes.LastSessionCrashReport.Exception=" + report.Result?.StackTrace);
                    });
                }

                // stop here if it crashed last app session
                if (bCrashed)
                {
                    return; // don't go any further
                }
            }

            // The flag is set before the await so an overlapping pass cannot fetch twice. Both
            // announcement callbacks call OnAppearing again, and that re-entry lands in the else
            // branch and runs InitialAuthenicate.
            if (!bAnnounceDone)
            {
                bAnnounceDone = true;
                await announceClient.GetAnnouncements(GetAnnouncementsSuccess, GetAnnouncementsFailure);
            }
            else
            {
                await InitialAuthenicate();
            }
            
        }

        private Task GetAnnouncementsSuccess(Services.ApiCore<Core.Consumer.Announce.Notice.IPlatformNoticePage, Core.Consumer.Announce.Notice.PlatformNoticePageAnomaly> message, Core.Consumer.Announce.Notice.IPlatformNoticePage response)
        {
            // Only the first notice is displayed; with an empty list the alert area is left
            // untouched and the flow simply resumes.
            if (response.Notices.Count > 0)
            {
                var notice = response.Notices[0];
                AlertText.Markdown = notice.Description;
                AlertText.RelativeUrlHost = "";
              // Links clicked in the markdown are handed to URLLabelHelper with the link, its key
              // and true.
              AlertText.ClickedUrl +=async  (sender, e) =>
                {
                    await URLLabelHelper.ProcessUrl(e.Link,e.Key,true);
                };

                // The alert icon is built for every notice but inserted only for the three known
                // severities. The tint turns the SVG solid white on the dark Information and
                // Critical banners and solid black on the Warning banner.
                var icon = new SvgCachedImage() { };
                icon.Margin = new Thickness(10, 0, 0, 0);

                icon.WidthRequest = 20;
                icon.HeightRequest = 20;
                icon.Source = "resource://RalreLia.Resources.Images.ICN_Alert.svg";

               
                bool InsertImage = true;
                
               
                switch (notice.Severity)
                {
                    case Core.Consumer.Announce.Notice.NoticeSeverity.Information:
                        AlertStack.BackgroundColor = Constants.SYMEREXBlack111111;
                        AlertText.Theme = new AlertInformationalMarkdownTheme();
                        AlertText.BackgroundColor = Constants.SYMEREXBlack111111;

                        icon.Transformations.Add(new FFImageLoading.Transformations.TintTransformation() { HexColor="#ffffff",EnableSolidColor=true});
                        break;

                    case Core.Consumer.Announce.Notice.NoticeSeverity.Warning:
                        AlertStack.BackgroundColor = Constants.SYMEREXAlertCaution;
                        AlertText.Theme = new AlertWarningMarkdownTheme();
                        AlertText.BackgroundColor = Constants.SYMEREXAlertCaution;
                        icon.BackgroundColor = Constants.SYMEREXAlertCaution;
                        icon.Transformations.Add(new FFImageLoading.Transformations.TintTransformation() { HexColor = "#000000", EnableSolidColor = true });
                        break;

                    case Core.Consumer.Announce.Notice.NoticeSeverity.Critical:
                        AlertStack.BackgroundColor = Constants.SYMEREXAlertSevere;
                        AlertText.Theme = new AlertCriticalMarkdownTheme();
                        AlertText.BackgroundColor= Constants.SYMEREXAlertSevere;
                        icon.Transformations.Add(new FFImageLoading.Transformations.TintTransformation() { HexColor = "#ffffff", EnableSolidColor = true });
                        break;


                    // An unrecognised severity gets no icon, the banner is not made visible, and
                    // its height request is cut to 1.
                    default:
                        InsertImage = false;
                        break;
                }


                if (InsertImage)
                {
                    // Index 0 places the icon before the text in the alert line.
                    AlertStackLine.Children.Insert(0, icon);
                    AlertStack.IsVisible = true;
                }
                else
                {
                    AlertStack.HeightRequest = 1;
                }
            }

            // Resumes startup. Because bAnnounceDone is already true, this re-entry goes to
            // InitialAuthenicate. OnAppearing is async void, so it is not awaited and this method
            // returns at once.
            OnAppearing();
            return Task.CompletedTask;
        }

        private Task GetAnnouncementsFailure(Services.ApiCore<Core.Consumer.Announce.Notice.IPlatformNoticePage, Core.Consumer.Announce.Notice.PlatformNoticePageAnomaly> message, Core.Consumer.Announce.Notice.PlatformNoticePageAnomaly response)
        {
            // A failed announcement call still resumes login before the anomaly is passed to
            // AnomalyHelper, so announcement errors do not hold up sign-in.
            OnAppearing();

            return AnomalyHelper.CatchAnomaly(anomaly: response, callType: "GetAccouncements API Failure");
        }

        /// <summary>
        /// Initializes the background image of the page.
        /// </summary>
        private async Task InitBackground()
        {
            // With no saved background the default is applied, and none of the image views below
            // are changed.
            if (!BackgroundImageChecker.GetBackgroundImage())
            {
                BackgroundImageChecker.SetDefaultBackgroundImage();
            }
            else
            {
                var saved = StringHelper.Deserialize<RalreLia.Helpers.DeviceBackground>(Settings.BackgroundImage);
                var filePath = Settings.BackgroundImageFile;

                // These defaults (fill in both directions, AspectFill, no offset) stay in place
                // for any saved value that is missing or not listed in the switches below.
                LayoutOptions HorizontalAlignment = LayoutOptions.Fill;
                Aspect aspect = Aspect.AspectFill;
                LayoutOptions VerticalOptions = LayoutOptions.Fill;

                // A third of the screen size is the step used for offsets. On a 360-wide screen x
                // is 120, so Center shifts the image by -120 and End by -240. These offsets are
                // applied only in the absolute-layout branch.
                double x = App.ScreenSize.Width / 3;
                double y = App.ScreenSize.Height / 3;
                double TranslationX = 0;
                double TranslationY = 0;
                bool IsAbsolute = false;

                // Cover maps to AspectFill, Contain to AspectFit and Fill to Fill.
                if (saved.Aspect.HasValue)
                {
                    switch (saved.Aspect.Value)
                    {
                        case Core.Common.Public.Media.ContentAspect.Cover:
                            aspect = Aspect.AspectFill;
                            break;
                        case Core.Common.Public.Media.ContentAspect.Contain:
                            aspect = Aspect.AspectFit;
                            break;
                        case Core.Common.Public.Media.ContentAspect.Fill:
                            aspect = Aspect.Fill;
                            break;
                    }
                }

                if (saved.HorizontalAlignment.HasValue)
                {
                    switch (saved.HorizontalAlignment.Value)
                    {
                        case Core.Common.Public.Media.ContentAlignment.Start:
                            HorizontalAlignment = LayoutOptions.Start;
                            break;
                        case Core.Common.Public.Media.ContentAlignment.Center:
                            HorizontalAlignment = LayoutOptions.Center;
                            TranslationX = x * -1;
                            break;
                        case Core.Common.Public.Media.ContentAlignment.End:
                            HorizontalAlignment = LayoutOptions.End;
                            TranslationX = x * -2;
                            break;
                    }
                }

                // The vertical choices use the AndExpand variants, which inside a StackLayout also
                // claim the spare vertical space.
                if (saved.VerticalAlignment.HasValue)
                {
                    switch (saved.VerticalAlignment.Value)
                    {
                        case Core.Common.Public.Media.ContentAlignment.Start:
                            VerticalOptions = LayoutOptions.StartAndExpand;
                            break;
                        case Core.Common.Public.Media.ContentAlignment.Center:
                            VerticalOptions = LayoutOptions.CenterAndExpand;
                            TranslationY = y * -1;
                            break;
                        case Core.Common.Public.Media.ContentAlignment.End:
                            VerticalOptions = LayoutOptions.EndAndExpand;
                            TranslationY = y * -2;
                            break;
                    }
                }

                // The extension test is case-sensitive, so only a file ending in lower-case .svg
                // goes to the SVG view; every other file uses a raster image view.
                if (filePath.EndsWith(".svg"))
                {
                    SvgImage.Source = ImageSource.FromFile(filePath);
                    SvgImage.Aspect = aspect;
                    SvgImage.HorizontalOptions = HorizontalAlignment;
                    // The height and width requests come straight from the saved settings, along
                    // with the aspect and alignment worked out above.
                    SvgImage.HeightRequest = saved.ImageHeight;
                    SvgImage.VerticalOptions = VerticalOptions;
                    SvgImage.WidthRequest = saved.ImageWidth;
                    SvgImage.IsVisible = true;
                }
                else
                {
                    if (IsAbsolute)
                    {
                        GraphicImageAbs.Source = ImageSource.FromFile(filePath);
                        GraphicImageAbs.TranslationX = TranslationX;
                        GraphicImageAbs.TranslationY = TranslationY;
                        GraphicImageAbs.IsVisible = true;
                        AbsLayout.Layout(new Rectangle(0, 0, 2, 2));
                        AbsLayout.IsVisible = true;
                    }
                    else
                    {
                        GraphicImage.Source = ImageSource.FromFile(filePath);
                        GraphicImage.Aspect = aspect;
                        GraphicImage.HorizontalOptions = HorizontalAlignment;
                        GraphicImage.HeightRequest = saved.ImageHeight;
                        GraphicImage.VerticalOptions = VerticalOptions;
                        GraphicImage.WidthRequest = saved.ImageWidth;
                        GraphicImage.IsVisible = true;
                    }
                }
            }

            // Nothing here is asynchronous; awaiting a completed task only lets the method keep
            // its Task signature.
            await Task.CompletedTask;
        }

        
        /// <summary>
        /// Counts bytes by reading the stream in 4096-byte chunks. A 10,000-byte stream reads 4096,
        /// 4096 and 1808 bytes, and then a zero-length read ends the loop with 10,000.
        /// </summary>
        public static long GetStreamLength(System.IO.Stream stream)
        {
            long originalPosition;
            long streamLength = 0;

            // Seekable streams are rewound to 0 and measured in full. A non-seekable stream is
            // counted from its current position and is left consumed, because its position cannot
            // be restored.
            if (stream.CanSeek)
            {
                originalPosition = stream.Position;
                stream.Position = 0;
            }
            else
            {
                originalPosition = 0;
            }

            try
            {
                byte[] readBuffer = new byte[4096];

                int bytesRead;
                while ((bytesRead = stream.Read(readBuffer, 0, readBuffer.Length)) > 0)
                {
                    streamLength += bytesRead;
                }
            }
            finally
            {
                // The finally block puts a seekable stream back at its original position even if
                // Read throws.
                if (stream.CanSeek)
                    stream.Position = originalPosition;
            }
            
            return streamLength;
        }


        /// <summary>
        /// Puts the saved user name back in its entry and sets the save switch to match; with no
        /// saved name the entry stays empty and the switch off.
        /// </summary>
        private void InitUserInterface()
        {
            var savedUserName = Settings.UserName;
            saveUserNameSwitch.IsOn = !string.IsNullOrEmpty(savedUserName);
            usernameEntry.Text = savedUserName;
        }

        /// <summary>
        /// Initializes the biometrics for the user.
        /// </summary>
        private async Task InitBiometrics()
        {
            // Cleared here; Authenicate copies the availability into it each time it shows a
            // prompt.
            App.IsBiometricsAvailableAtLogin = null;
            

            BiometricsHelper biometrics = new BiometricsHelper();
            // Availability is checked for the stored biometric user name. Only Available and
            // Registered set flags; any other result leaves them as they were before the check
            // below.
            BiometricsAvailability availability = await biometrics.IsAvailable(StringHelper.GetBiometricUsername());

            if (availability == BiometricsAvailability.Available)
            {
                App.IsBiometricsAvailable = true;
            }
            else if (availability == BiometricsAvailability.Registered)
            {
                App.IsBiometricsAvailable = true;
                App.IsBiometricsRegistered = true;
            }
            // When biometrics are available, the type label is read and a 100 ms delay follows.
            // Otherwise every stored biometric profile and both name settings are wiped, so the
            // device keeps no registration.
            if (App.IsBiometricsAvailable)
            {
                App.BiometricsType = GetBiometricsType();
                await Task.Delay(100);
            }
            else
            {
                App.IsBiometricsAvailable = false;
                App.IsBiometricsRegistered = false;

                var usernames = StringHelper.GetBiometricsUserNames();
                if (usernames.Count > 0)
                {
                    BiometricsHelper biometrics2 = new BiometricsHelper();
                    foreach (var item in usernames)
                    {
                        if (!string.IsNullOrWhiteSpace(item))
                        {
                            // Blank or whitespace names are skipped rather than passed to
                            // DeleteProfile.
                            biometrics2.DeleteProfile(item);
                        }
                    }
                }

                Settings.LastBiometricUserName = string.Empty;
                Settings.BiometricUserNames = string.Empty;

                // Handle the special case where user is re-installing app, never came to login
                // page and Android biometrics profile still exists.  We get in a state
                // where the Android profile exists but fingerprint is not available.  
                if (Device.RuntimePlatform == Device.Android)
                {
                    // RemoveAll clears every SecureStorage entry the app holds, not only the
                    // biometric ones.
                    SecureStorage.RemoveAll();
                }
            }
           var profiles= StringHelper.GetBiometricsUserNames();
      
        }

        // Authenticate() is only called to refresh client id/client secret.
        /// <summary>
        /// Authenticates by name.
        /// </summary>
        private async Task<bool> InitialAuthenicate()
        {
            // When no client exists yet, the first call creates one and starts authentication but
            // leaves bInitDone false. The next call finds the client and sets the flag, and until
            // then the fingerprint tap handler does nothing.
            if (!bInitDone)
            {
                if (authClient != null)
                {
                    bInitDone = true;
                }
                else
                {
                    authClient = new AuthenticationClient(this);
                    await authClient.Authenticate(null, true, ApiResource.Loading);
                }

                // Only prompt for biometrics if the last attempt was more than a minute ago.
                if (App.AutoBiometrics.AddMinutes(1) < DateTime.Now)
                {
                    await Authenicate();
                }
            }
            else
            {
                // Only prompt for biometrics if the last attempt was more than a minute ago.
                if (App.AutoBiometrics.AddMinutes(1) < DateTime.Now)
                {
                    await Authenicate();
                }
            }
            return true;
        }

        /// <summary>
        /// Sets the visibility of the fingerprint button.
        /// </summary>
        /// <param name="visible">If the fingerprint button should be visible or not.</param>
        public void SetFingerprintVisibility(bool visible)
        {
            FingerPrint.IsVisible = visible;
        }

        /// <summary>
        /// Gets the type of biometrics for the device.
        /// </summary>
        /// <returns>The biometrics type.</returns>
        private string GetBiometricsType()
        {
            string strBio = string.Empty;
            if (App.IsBiometricsAvailable)
            {
                // Blocks on the plugin's task through Result instead of awaiting it, so the caller
                // waits synchronously for the type.
                var authTask = CrossFingerprint.Current.GetAuthenticationTypeAsync();
                if (Device.RuntimePlatform == Device.iOS)
                {
                    // On iOS a fingerprint type means Touch ID and any other type is labelled Face
                    // ID. Other platforms get one generic label, and the result is empty when
                    // biometrics are unavailable.
                    if (authTask.Result == AuthenticationType.Fingerprint)
                    {
                        strBio = BiometricsResources.TouchIDText;
                    }
                    else // otherwise FaceId
                    {
                        strBio = BiometricsResources.FaceIDText;
                    }
                }
                else
                {
                    strBio = BiometricsResources.BiometricsText;
                }
            }

            return strBio;
        }


        void SetError(string error = "")
        {
            // A null, empty or whitespace message clears the text and hides the error indicator;
            // any other message shows both.
            ErrorMessage.Text = error;
            IsFingerPrintInError.IsVisible = !string.IsNullOrWhiteSpace(error);

        }

        private async Task Authenicate()
        {
            // Prompts only for a registered profile and never while a username/password login is
            // running; otherwise it does nothing apart from the log line below.
            if (App.IsBiometricsRegistered && !bUserNamePasswordLoginInProgress)
            {
              
                App.UpgradeBioKey = false;
                // The time is stamped before prompting, so the one-minute window checked in
                // InitialAuthenicate starts even if this prompt fails.
                App.AutoBiometrics = DateTime.Now;

                App.IsBiometricsAvailableAtLogin = App.IsBiometricsAvailable;

                SetError("");

                BiometricsHelper biometrics = new BiometricsHelper();

                // UsingBiometricsPrompt is true only while the biometric prompt is awaited.
                App.UsingBiometricsPrompt = true;

                var result = await biometrics.Authenticate(StringHelper.GetBiometricUsername());
                App.UsingBiometricsPrompt = false;

                // A result carrying LockedOut, AuthFailed, Declined, NoPermission, Registered or
                // None returns early with an error. A result with no availability value, or with
                // any other value, goes on to ProcessBiometricsLoginResult.
                if (result.Availability.HasValue)
                {
                    // LockedOut shows an alert on iOS and inline text elsewhere. AuthFailed is the
                    // reverse: inline text on Android and an alert with the locked-out message
                    // elsewhere.
                    if (result.Availability.Value == BiometricsAvailability.LockedOut)
                    {
                        if (Device.RuntimePlatform == Device.iOS)
                        {
                            await DisplayAlert(AuthResource.ErrorMessageTitle, BiometricsResources.LockedOutMessage, ApiResource.OK).ConfigureAwait(true);
                        }
                        else
                        {
                            SetError(result.ErrorMessage);
                        }
                        return;
                    }
                    else if (result.Availability.Value == BiometricsAvailability.AuthFailed)
                    {

                        if (Device.RuntimePlatform == Device.Android)
                        {
                            SetError(result.ErrorMessage);
                        }
                        else
                        {
                            await DisplayAlert(AuthResource.ErrorMessageTitle, BiometricsResources.LockedOutMessage, ApiResource.OK).ConfigureAwait(true);
                        }
                        return;
                    }
                    // Declined is reported as a change to the device's biometrics. The button is
                    // hidden, the registered flag cleared and the stored profile deleted, so
                    // InitialAuthenicate stops prompting.
                    if (result.Availability.Value == BiometricsAvailability.Declined)
                    {
                        await DisplayAlert(AuthResource.ErrorMessageTitle, BiometricsResources.DeviceBiometricsChanged, ApiResource.OK).ConfigureAwait(true);
                        FingerPrint.IsVisible = false;
                        App.IsBiometricsRegistered = false;
                        biometrics.DeleteProfile(StringHelper.GetBiometricUsername());
                        return;
                    }
                    if (result.Availability.Value == BiometricsAvailability.NoPermission)
                    {
                        await DisplayAlert(AuthResource.ErrorMessageTitle, BiometricsResources.PermissionError, ApiResource.OK).ConfigureAwait(true);
                        return;
                    }
                    // Registered and None are not expected as prompt results and only produce a
                    // generic error.
                    if (result.Availability.Value == BiometricsAvailability.Registered || result.Availability.Value == BiometricsAvailability.None)
                    {
                        await DisplayAlert(AuthResource.ErrorMessageTitle, BiometricsResources.UnexpectedBiometricsErrorText, ApiResource.OK).ConfigureAwait(true);
                        return;
                    }
                }

                await ProcessBiometricsLoginResult(result);
            }
            // The flag bUserNamePasswordLoginInProgress blocks a second call while a username/password login is in progress.
            if (bUserNamePasswordLoginInProgress)
            {
                Console.WriteLine("Login via Username Password is is Progress catch");
            }
        }
        
        private async Task ProcessBiometricsLoginResult(BiometricsResult result)
        {
            // Only a successful result is acted on; an unsuccessful result with no availability
            // value ends here without any message.
            if (result.Success)
            {
                // A success carries the UpgradeBioKey flag from the result, resets the failure
                // count and records the biometric name as the last login.
                App.UpgradeBioKey = result.UpgradeBioKey;

                App.BiometricsFailedCount = 0;

                App.LastLoginUsername = StringHelper.GetBiometricUsername();

                

                // A fresh client is used rather than authClient, and the access token from the
                // biometric result is sent with the stored user name.
                AuthenticationClient client = new AuthenticationClient(this);
                await client.LoginBio(StringHelper.GetBiometricUsername(), result.AccessToken);
            }
        }


        /// <summary>
        /// Handles the touch tap event of the fingerprint button.
        /// </summary>
        private async void UseFingerPrintTapExecuted(object obj)
        {
            // If login page has been fully initialized, and a usable userid is available on device, let
            // them do biometrics at this point.
            if (bInitDone && StringHelper.GetBiometricsUserNames().Count > 0)
            {
                // A tap is ignored before bInitDone is set or when no biometric name is stored.
                // Otherwise the flags are forced on and Authenicate prompts at once, without the
                // one-minute window InitialAuthenicate applies.
                App.IsBiometricsAvailable = true;
                App.IsBiometricsRegistered = true;
                App.BiometricsType = GetBiometricsType();
                await Task.Delay(100);
                await Authenicate();
            }
        }

        /// <summary>
        /// Determines if the app can be used on the user's platform.
        /// </summary>
        private async Task CheckVersion()
        {
            // The request carries the application name, platform, OS version and app version; both
            // callbacks below mark the check as done.
            ContactInfoClient infoClient = new ContactInfoClient(this);

            Core.VersionInfo.CheckVersionRequest request = new Core.VersionInfo.CheckVersionRequest()
            {
                Application = "RalreLia",
                Operating_System = DeviceInfo.Platform.ToString(),
                OS_Version = DeviceInfo.VersionString,
                Version = AppInfo.VersionString
            };
            await infoClient.VersionCheck(AppVersionReturned, request, AppVersionErrorReturned);
        }

        private Task AppVersionErrorReturned(Services.ApiCore<Core.VersionInfo.IVersionInformation, Core.VersionInfo.VersionInformationAnomaly> message, Core.VersionInfo.VersionInformationAnomaly response)
        {
            // The error path sets the version flag and resumes OnAppearing, so a failed version
            // check does not stop login; the anomaly is logged afterwards.
            App.CheckAppVersion = true;
            OnAppearing();
            return AnomalyHelper.CatchAnomaly(anomaly: response, callType: "GetVersionInformation API Failure");
        }

        private async Task<Task> AppVersionReturned(Services.ApiCore<Core.VersionInfo.IVersionInformation, Core.VersionInfo.VersionInformationAnomaly> message, Core.VersionInfo.IVersionInformation response)
        {
            App.CheckAppVersion = true;
            // A null response or an update action of None resumes startup directly; any other
            // action shows the update popup.
            if (response!=null&&response.UpdateAction != Core.VersionInfo.ApplicationUpdateAction.None)
            {
                AppUpdateAvailablePage popup = new AppUpdateAvailablePage();
                popup.Accepted += AppUpdatePage_Accepted;
                popup.Canceled += AppUpdatePage_Canceled;
                // Set before the popup is pushed, so an Android OnAppearing that fires while the
                // popup is open returns early instead of continuing to login.
                bVersionCheckActive = true;
                await PushPopupSYMEREX.PushPopupAsyncSYMEREX(popup);
            }
            else
            {
                OnAppearing();
            }
            return Task.CompletedTask;
        }

        #endregion

    }


}
