/*
 * A page that asks the customer to turn on biometric sign-in and can act as an IChallengeHandler
 * for a "biometrics" credentials challenge. When a challenge has been captured by TryChallenge, a
 * successful device enrollment answers it through AuthenticationClient. Without one, it enrolls
 * directly through BiometricClient. Skip either sends a negative answer to the challenge or just
 * pops the page. Success responses raise Activated with true and close the page. Failed responses
 * delete the local biometric profile for the user captured when activation started. OnAppearing
 * and activation both recheck App.IsBiometricsAvailable and swap in an error layout when it is
 * false.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Enterprise.Security.Authentication;
using Enterprise.Security.Authentication.Challenges;
using Enterprise.Security.Authentication.Credentials;
using RalreLia.Authentication;
using RalreLia.CustomRenderers;
using RalreLia.Helpers;
using RalreLia.Services;
using RalreLia.WesternUnion;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace RalreLia.BioMetrics
{
    /// <summary>
    /// Raised when biometrics activation finishes
    /// </summary>
    public delegate void ActivateBioMetricsDelegate(object o, ActivateBioMetricsEventArgs e);

    /// <summary>
    /// EventArgs for ActivateBioMetricsDelegate
    /// </summary>
    public class ActivateBioMetricsEventArgs : EventArgs
    {
        /// <summary>
        /// True after a successful authentication or enrollment response, and false when the device
        /// prompt returns without success.
        /// </summary>
        public bool State { get; set; }

        public ActivateBioMetricsEventArgs(bool state)
        {
            State = state;
        }
    }
    /// <summary>
    /// Prompts the customer to enable or disable biometrics
    /// </summary>
    public class ActivateBioMetricsCSPage : ContentPage, IChallengeHandler
    {
        #region const

        /// <summary>
        /// These layout sizes are replaced with smaller values by InitUI and BioGoneUI when the
        /// screen height is under 600, so they have to stay writable fields.
        /// </summary>
        double titleFont = 20;
        double textFont = 16;
        double stackSpacing = 30;
        double stackTopSpacing = 40;
        double stackBottomSpacing = 10;

        #endregion

        #region fields

        /// <summary>
        /// Backing field for IsWesternUnion. It decides which client SendAnswer uses.
        /// </summary>
        bool isWesternUnion = false;
        /// <summary>
        /// Set by TryChallenge before its checks run, so a CredentialsChallenge it rejects still
        /// stays here. When this is null, activation enrolls directly and Skip only pops the page.
        /// </summary>
        CredentialsChallenge _issued;

        /// <summary>
        /// Created by InitUI, recreated by BioGoneUI, and filled by InitBiometrics. InitBiometrics
        /// depends on InitUI having run first.
        /// </summary>
        AppLabel TitleText;
        AppLabel BodyText;
        Image ImageFile;

        AsyncCommand ActivateCommand;

        AsyncCommand SkipCommand;

        /// <summary>
        /// Captured from App.LastLoginUsername when activation starts. It is later registered in
        /// the stored name list and passed to DeleteProfile when a response fails.
        /// </summary>
        string loginUsername;

        /// <summary>
        /// Half of the screen width less 60. For example, a 375-wide screen gives (375 - 60) * 0.5
        /// = 157.5 per button.
        /// </summary>
        double WidthOfButtons;

        /// <summary>
        /// Set by Skip so a later successful response does not set
        /// App.DisplayBiometricsToastMessage.
        /// </summary>
        bool bDoNotDisplayToastMessage;

        #endregion
        #region Properties
        /// <summary>
        /// Whether the challenge is answered through the Western Union client
        /// </summary>
        public bool IsWesternUnion
        {
            get => isWesternUnion;
            set
            {
                // Raises PropertyChanged only when the value actually changes.
                if (isWesternUnion == value)
                    return;
                isWesternUnion = value;
                OnPropertyChanged(nameof(IsWesternUnion));
            }
        }
        #endregion
        /// <summary>
        /// The event associated to ActivateBioMetricsDelegate
        /// </summary>
        public event ActivateBioMetricsDelegate Activated;
        /// <summary>
        /// OnActivated event
        /// </summary>
        public virtual void OnActivated(ActivateBioMetricsEventArgs e)
        {
            // Does nothing when no handler is subscribed. OnResponse also checks Activated for
            // null after calling this.
            Activated?.Invoke(this, e);
        }

        #region challenge

        /// <summary>
        /// Returns true only for an unsent CredentialsChallenge whose Type equals "biometrics" and
        /// whose sender is not a ListChallengeContactsPage.
        /// </summary>
        public bool TryChallenge(Xamarin.Forms.Page sender, Challenge challenge)
        {
            _issued = challenge as CredentialsChallenge;
            return _issued != null && !_issued.Sent && !(sender is ListChallengeContactsPage) && _issued.Type.Equals("biometrics");
        }

        public IChallengeHandler NextHandler()
        {
            // Each call returns a fresh page with no captured challenge and its own UI.
            return new ActivateBioMetricsCSPage();
        }

        #endregion

        public ActivateBioMetricsCSPage()
        {
            Xamarin.Forms.NavigationPage.SetHasBackButton(this, false);

            On<iOS>().SetUseSafeArea(true);

            // Computed before InitUI, which uses it as the width request for the bottom buttons.
            WidthOfButtons = (App.ScreenSize.Width - 60) * .5;

            // The commands must exist before InitUI runs, because the buttons read the Command
            // values when they are built.
            SkipCommand = new AsyncCommand(SkipCommandExecuted);
            ActivateCommand = new AsyncCommand(ActivateCommandExecuted);
            InitUI();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Checked on every appearance, because availability can change while the page is in
            // the navigation stack. When it is unavailable, the error layout replaces Content and
            // InitBiometrics is skipped.
            if (!App.IsBiometricsAvailable)
            {
                BioGoneUI();
                return;
            }
            InitBiometrics();
        }

        /// <summary>
        /// Builds an error layout with a title, the DeviceBiometricsChanged text and one exit
        /// button bound to SkipCommand. It replaces TitleText, BodyText and Content, and leaves
        /// ImageFile out.
        /// </summary>
        void BioGoneUI()
        {
            // Screens shorter than 600 units get the compact fonts and spacing.
            if (App.ScreenSize.Height < 600)
            {
                titleFont = 16;
                textFont = 14;
                stackSpacing = 15;
                stackTopSpacing = 20;
                stackBottomSpacing = 5;
            }
            TitleText = new AppLabel
            {
                FontSize = titleFont,
                FontFamily = "Roboto-Bold",
                Text = AuthResource.ErrorMessageTitle,
                HorizontalTextAlignment = TextAlignment.Center
            };

            BodyText = new AppLabel
            {
                FontSize = textFont,
                FontFamily = "Roboto-Regular",
                TextColor = Constants.DarkGrayText,
                Text = BiometricsResources.DeviceBiometricsChanged,
                HorizontalTextAlignment = TextAlignment.Start,
            };

            AppButton btnExit = new AppButton
            {
                Text = DebitCardResources.ExitText,
                Style = StyleHelper.TopButtonsStyle,
                TextColor = Color.Black,
                BackgroundColor = Constants.White,
                Command = SkipCommand
            };

            StackLayout outerStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(20, stackTopSpacing, 20, stackBottomSpacing),
                Children =
                {
                    //center stack
                    new StackLayout
                    {
                        Spacing = stackSpacing,
                        Padding = new Thickness(0),
                        Children =
                        {
                            TitleText,
                            BodyText,
                        },
                    },
                }
            };

            //bottom buttons
            outerStack.Children.Add(new StackLayout
            {
                Spacing = 10,
                BackgroundColor = Constants.White,
                Orientation = StackOrientation.Horizontal,
                Children =
                    {
                        //skip button
                        new StackLayout
                        {
                            HeightRequest = 50,
                            WidthRequest = WidthOfButtons,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            Children =
                            {
                                btnExit
                            }
                        }
                    }
            });

            // Replaces whatever layout was shown before, including the one built by InitUI.
            Content = outerStack;
        }

        /// <summary>
        /// Builds the main layout with an empty title, image and body, which InitBiometrics fills
        /// once the page appears. It also adds Skip and Enable buttons of equal width.
        /// </summary>
        void InitUI()
        {
            if (App.ScreenSize.Height < 600)
            {
                titleFont = 16;
                textFont = 14;
                stackSpacing = 15;
                stackTopSpacing = 20;
                stackBottomSpacing = 5;
            }
            TitleText = new AppLabel
            {
                FontSize = titleFont,
                FontFamily = "Roboto-Bold",
                HorizontalTextAlignment = TextAlignment.Center
            };
            ImageFile = new Image
            {
                HorizontalOptions = LayoutOptions.Center
            };

            BodyText = new AppLabel
            {
                FontSize = textFont,
                FontFamily = "Roboto-Regular",
                TextColor = Constants.DarkGrayText,
                HorizontalTextAlignment = TextAlignment.Start
            };

            AppButton skipButton = new AppButton
            {
                Text = BiometricsResources.SkipButtonText,
                Style = StyleHelper.TopButtonsStyle,
                TextColor = Color.Black,
                BackgroundColor = Constants.White,
                Command = SkipCommand
            };

            AppButton enableButton = new AppButton
            {
                Text = BiometricsResources.EnableButtonText,
                Style = StyleHelper.TopButtonsStyle,
                TextColor = Color.White,
                BackgroundColor = StyleHelper.ButtonGreen,
                BorderColor = StyleHelper.ButtonGreen,
                Command = ActivateCommand
            };

            StackLayout outerStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(20, stackTopSpacing, 20, stackBottomSpacing),
                Children =
                {
                    //center stack
                    new StackLayout
                    {
                        Spacing = stackSpacing,
                        Padding = new Thickness(0),
                        Children =
                        {
                            TitleText,
                            ImageFile,
                            BodyText,
                        },
                    },
                }
            };
            //bottom buttons
            outerStack.Children.Add(new StackLayout
            {
                Spacing = 10,
                VerticalOptions = LayoutOptions.EndAndExpand,
                BackgroundColor = Constants.White,
                Orientation = StackOrientation.Horizontal,
                Children =
                    {
                        //skip button
                        new StackLayout
                        {
                            HeightRequest = 50,
                            WidthRequest = WidthOfButtons,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            Children =
                            {
                                skipButton
                            }
                        },
                        //enable button
                        new StackLayout
                        {
                            HeightRequest = 50,
                            WidthRequest = WidthOfButtons,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            Children =
                            {
                                enableButton
                            }
                        }
                    }
            });

            // On Android the layout is wrapped in a ScrollView, while on other platforms the stack
            // is set directly as Content.
            if (Device.RuntimePlatform == Device.Android)
            {
                Content = new Xamarin.Forms.ScrollView { Content = outerStack };
            }
            else
            {
                Content = outerStack;
            }
        }

        /// <summary>
        /// Picks the title, body text and image by comparing App.BiometricsType with the resource
        /// names for Touch ID, Face ID and fingerprints. Any other value falls back to the generic
        /// biometrics text and image.
        /// </summary>
        void InitBiometrics()
        {
            //"Enable Touch ID or Face ID"
            if (App.BiometricsType.Equals(BiometricsResources.TouchIDText))
            {
                TitleText.Text = BiometricsResources.EnableTouchIDText;
                BodyText.FormattedText = BuildBodyText(BiometricsResources.TouchIDText, BiometricsResources.EnableTouchIDMessageText);
                ImageFile.Source = ImageSource.FromFile("Fingerprint");
            }
            else if (App.BiometricsType.Equals(BiometricsResources.FaceIDText))
            {
                TitleText.Text = BiometricsResources.EnableFaceIDText;
                BodyText.FormattedText = BuildBodyText(BiometricsResources.FaceIDText, BiometricsResources.EnableFaceIDMessageText);
                ImageFile.Source = ImageSource.FromFile("Face");
            }
            else if (App.BiometricsType.Equals(BiometricsResources.FingerprintsText))
            {
                TitleText.Text = BiometricsResources.EnableFingerprintsText;
                BodyText.FormattedText = BuildBodyText(BiometricsResources.FingerprintsText, BiometricsResources.EnableFingerprintMessageText);
                ImageFile.Source = ImageSource.FromFile("Fingerprint");
            }
            else
            {
                TitleText.Text = BiometricsResources.EnableBiometricsText;
                BodyText.FormattedText = BuildBodyText(BiometricsResources.BiometricsText, BiometricsResources.EnableBiometricsMessageText);
                ImageFile.Source = ImageSource.FromFile("GenericBiometrics");
            }
        }

        /// <summary>
        /// Joins a bold lead-in and regular body text at the current textFont size. For example,
        /// Face ID yields FaceIDText in bold followed by EnableFaceIDMessageText.
        /// </summary>
        FormattedString BuildBodyText(string startText, string fillText)
        {
            FormattedString newFormattedString = new FormattedString();

            newFormattedString.Spans.Add(new Span { Text = startText, FontFamily = "Roboto-Bold", FontSize = textFont });
            newFormattedString.Spans.Add(new Span { Text = fillText, FontFamily = "Roboto-Regular", FontSize = textFont });

            // Only iOS gets a third span: the trademark text formatted with App.BiometricsType.
            if (Device.RuntimePlatform == Device.iOS)
            {
                string tempTrademarkText = string.Format(BiometricsResources.BiometricsMessageTrademarkText, App.BiometricsType);
                newFormattedString.Spans.Add(new Span { Text = tempTrademarkText, FontFamily = "Roboto-Regular", FontSize = textFont });
            }

            return newFormattedString;
        }

        /// <summary>
        /// Handles the Enable button. It rechecks availability, records the user, runs the device
        /// enrollment prompt, and screens availability results before passing the outcome to
        /// ProcessBiometricsLoginResult.
        /// </summary>
        async Task ActivateCommandExecuted()
        {
            if (!App.IsBiometricsAvailable)
            {
                BioGoneUI();
                return;
            }

            //prep user
            loginUsername = App.LastLoginUsername;
            // This flag is raised before the prompt runs, so the app can tell that the biometric
            // prompt is in progress.
            App.UsingBiometricsPrompt = true;

            //run biometrics
            BiometricsHelper biometricsHelper = new BiometricsHelper();
            // The username captured above is passed to the enrollment prompt. The same value is
            // later used for registration or profile deletion.
            BiometricsResult result = await biometricsHelper.Enroll(loginUsername);

            //check availability
            if (result.Availability != null)
            {
                //if we get locked out by finger print sensor
                bool showLockedOut = result.Availability.Value == BiometricsAvailability.LockedOut;
                // On Android, AuthFailed is treated as a lockout as well, while other platforms
                // treat only LockedOut that way.
                if (Device.RuntimePlatform == Device.Android)
                    showLockedOut = result.Availability.Value == BiometricsAvailability.LockedOut || result.Availability.Value == BiometricsAvailability.AuthFailed;
                // A lockout shows an alert and then runs the Skip path. That path answers the
                // challenge negatively or pops the page.
                if (showLockedOut)
                {
                    await DisplayAlert(AuthResource.ErrorMessageTitle, BiometricsResources.LockedOutMessage, ApiResource.OK);
                    await SkipCommandExecuted();
                    return;
                }
                // A missing permission only shows an alert, which leaves the page open so the user
                // can try again.
                if (result.Availability.Value == BiometricsAvailability.NoPermission)
                {
                    await DisplayAlert(AuthResource.ErrorMessageTitle, BiometricsResources.PermissionError, ApiResource.OK);
                    return;
                }

                if (result.Availability.Value == BiometricsAvailability.Declined)
                {
                    //if the user clicks "Change PIN" we'll get declined,
                    //but that's ok
                    //show normal invalid message with additional info if settings are incorrect
                    string tempMessage = BiometricsResources.DeviceBiometricsChanged;

                    // Non-blank error detail is appended after a dash, for example
                    // "<DeviceBiometricsChanged> - <ErrorMessage>".
                    if (!string.IsNullOrWhiteSpace(result.ErrorMessage))
                        tempMessage = tempMessage + " - " + result.ErrorMessage;

                    await DisplayAlert(AuthResource.ErrorMessageTitle, tempMessage, ApiResource.OK);
                    return;
                }
            }

            //process result
            await ProcessBiometricsLoginResult(result);
        }

        /// <summary>
        /// On success it registers the user name locally, marks biometrics as registered, and then
        /// either answers the captured challenge or enrolls a new credential. On failure it raises
        /// Activated with false and leaves the page open.
        /// </summary>
        async Task ProcessBiometricsLoginResult(BiometricsResult result)
        {
            if (result.Success)
            {
                //register customer
                var names = StringHelper.GetBiometricsUserNames();

                //set
                Helpers.Settings.LastBiometricUserName = loginUsername;

                // The user name is added at the front of the list only when it is missing. For
                // example, ["b"] with user "a" becomes ["a","b"], while user "b" leaves the list
                // unchanged.
                if (names.IndexOf(loginUsername) == -1)
                {
                    names.Insert(0, loginUsername);
                    Helpers.Settings.BiometricUserNames = StringHelper.Serialize<System.Collections.Generic.List<string>>(names);
                }

                //set biometricsregistered flag so user can use feature for next login
                App.IsBiometricsRegistered = true;

                //extract the certificate from the signature
                string cert = result.EncodeCertificate();

                // With a captured challenge, the access token and encoded certificate answer it.
                // Otherwise they are sent as Verify and Key in a "biometrics" credential for the
                // device name.
                if (_issued != null)
                {
                    //answer the challenge, what ever method
                    AuthenticationClient _client = new AuthenticationClient(this);
                    await _client.Answer(_issued, result.AccessToken, cert);
                }
                else
                {
                    //otherwise just enroll
                    UserCredentialCreation create = new UserCredentialCreation()
                    {
                        Type = "biometrics",
                        Subject = App.UserDeviceName,
                        Verify = result.AccessToken,
                        Key = cert
                    };

                    BiometricClient client = new BiometricClient(this);
                    // EnrollResponse receives the outcome of this enrollment.
                    await client.Enroll(new ApiCallback<UserCredentialResponse>(EnrollResponse), create, null, null, true);
                }

            }
            //nothing happened
            else
            {
                //wit til user does something else
                OnActivated(new ActivateBioMetricsEventArgs(false));
            }
        }

        /// <summary>
        /// Handles Skip and the lockout path. With a challenge it sends a negative answer and does
        /// not pop the page itself. Without one it pops the page directly.
        /// </summary>
        async Task SkipCommandExecuted()
        {
            bDoNotDisplayToastMessage = true;
            //if we're skipping then cancel the request
            if (_issued != null)
                await SendAnswer();
            else
                await Navigation.PopAsync(false);
        }

        /// <summary>
        /// Answers the challenge we came for
        /// </summary>
        public async Task SendAnswer()
        {
            // Does nothing when no challenge was captured.
            if (_issued != null)
            {
                // IsWesternUnion selects the client: AuthenticationClient.AnswerOffer normally,
                // and WesternUnionClient.Answer otherwise, both with false.
                if (!IsWesternUnion)
                {
                    AuthenticationClient _client = new AuthenticationClient(this);
                    await _client.AnswerOffer(_issued, false);
                }
                else
                {
                    WesternUnionClient wu = new WesternUnionClient(this);
                    await wu.Answer(_issued, false);
                }
            }

            //let screen close, main login is already passed and we default to enrolled = yes
        }

        /// <summary>
        /// Treats a response as a success only when both Success is true and Result equals
        /// AuthenticationResult.Success. In that case it raises Activated with true and pops the
        /// page.
        /// </summary>
        internal async void OnResponse(AuthenticationResponse response)
        {
            if (response.Success && response.Result == AuthenticationResult.Success)
            {
                OnActivated(new ActivateBioMetricsEventArgs(true));

                //if we arent being prompted to closed app and login isn't listening, it means this page is the one causing the activation
                if (!bDoNotDisplayToastMessage && Activated == null)
                    App.DisplayBiometricsToastMessage = true;

                await Navigation.PopAsync(false);
            }
            //something went wrong, clear biometrics to be safe
            else
            {
                // Any other response deletes the profile stored under loginUsername and leaves the
                // page open.
                BiometricsHelper bh = new BiometricsHelper();
                bh.DeleteProfile(loginUsername);
            }
        }

        /// <summary>
        /// Handles the direct-enrollment result. Unlike OnResponse, it checks only response.Success
        /// and never sets the toast flag.
        /// </summary>
        internal async void EnrollResponse(Api<UserCredentialResponse> message, UserCredentialResponse response)
        {
            //everything went ok
            if (response.Success)
            {
                OnActivated(new ActivateBioMetricsEventArgs(true));
                await Navigation.PopAsync(false);
            }
            //something went wrong, clear biometrics to be safe
            else
            {
                // A failed enrollment deletes the local profile for loginUsername, and the page
                // stays open.
                BiometricsHelper bh = new BiometricsHelper();
                bh.DeleteProfile(loginUsername);
            }
        }
    }

}
