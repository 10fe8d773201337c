/*
 * Offers to enroll device biometrics for the last logged-in user, either as a handler for a
 * credentials challenge or as a standalone page. The constructor builds an offer layout with empty
 * texts. Each OnAppearing either fills that layout for the detected biometrics type or swaps in an
 * exit-only screen when biometrics are unavailable. Activating runs the platform enrollment
 * prompt, turns failure states into alerts or inline errors, and on success sends the access token
 * and encoded certificate to the server. The token goes either as an answer to the challenge kept
 * by TryChallenge or as a new credential enrollment. Server replies then raise Activated and pop
 * the page, or undo the local registration.
 */
using System.Threading.Tasks;
using System;

using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Enterprise.Security.Authentication;
using Enterprise.Security.Authentication.Credentials;
using Enterprise.Security.Authentication.Challenges;

using RalreLia.BioMetrics;
using RalreLia.Controls.Views;
using RalreLia.CustomRenderers;
using RalreLia.Helpers;
using RalreLia.Services;

namespace RalreLia.Authentication.Offers
{
    public class ActivateBioMetricsCSPage : ContentPage, IChallengeHandler
    {
        bool isWesternUnion;
        /// <summary>
        /// Chooses which client SendAnswer uses to decline the challenge; the setter raises a
        /// change notification only when the value actually changes.
        /// </summary>
        public bool IsWesternUnion
        {
            get { return isWesternUnion; }
            set
            {
                if (isWesternUnion == value)
                    return;
                isWesternUnion = value;
                OnPropertyChanged("IsWesternUnion");
            }
        }

        /// <summary>
        /// Set by TryChallenge and never cleared here; when non-null, both activation and skip
        /// answer this challenge instead of enrolling a credential or just popping the page.
        /// </summary>
        CredentialsChallenge _issued;

        public event ActivateBioMetricsDelegate Activated;

        /// <summary>
        /// Does nothing when no handler is attached, so callers can raise the event
        /// unconditionally.
        /// </summary>
        public virtual void OnActivated(ActivateBioMetricsEventArgs e)
        {
            if (Activated != null)
                Activated(this, e);
        }

        public bool TryChallenge(Xamarin.Forms.Page sender, Challenge challenge)
        {
            // Assigned before the checks below, so a rejected challenge still stays stored (or
            // becomes null if it is not a credentials challenge) and later steers the activate and
            // skip paths.
            _issued = challenge as CredentialsChallenge;

            // Accepts only an unsent credentials challenge whose Type is exactly "biometrics" and
            // which does not come from ListChallengeContactsPage; for example, a biometrics
            // challenge that is already Sent returns false.
            return _issued != null && !_issued.Sent && !(sender is ListChallengeContactsPage) && _issued.Type.Equals("biometrics");
        }

        public IChallengeHandler NextHandler()
        {
            // A fresh instance starts with no stored challenge and default layout values, so no
            // state carries over between handlers.
            return new ActivateBioMetricsCSPage();
        }

        AppLabel TitleText;
        AppLabel BodyText;
        Image ImageFile;
        InlineErrorStackView inlineError;
        /// <summary>
        /// Default sizes for normal screens; InitUI and BioGoneUI shrink all five when the screen
        /// height is below 600.
        /// </summary>
        double titleFont = 20;
        double textFont = 16;
        double stackSpacing = 30;
        double stackTopSpacing = 40;
        double stackBottomSpacing = 10;
        AsyncCommand ActivateCommand;
        AsyncCommand SkipCommand;
        string loginUsername;
        /// <summary>
        /// Half of the screen width left after removing 60 units, used as each button container's
        /// requested width; for a width of 375 this gives (375 - 60) * 0.5 = 157.5.
        /// </summary>
        double WidthOfButtons;
        /// <summary>
        /// Set by the skip path so that a later successful OnResponse does not ask the app to show
        /// the biometrics toast.
        /// </summary>
        bool bDoNotDisplayToastMessage;

        public ActivateBioMetricsCSPage()
        {
            Xamarin.Forms.NavigationPage.SetHasBackButton(this, false);
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
            WidthOfButtons = (App.ScreenSize.Width - (20.0 * 3)) * 0.5;
            // Both commands must exist before InitUI runs, because the buttons bind to them when
            // they are created.
            SkipCommand = new AsyncCommand(SkipCommandExecuted);
            ActivateCommand = new AsyncCommand(ActivateCommandExecuted);
            InitUI();
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();

            // Availability is checked again on every appearance, so returning to the page after
            // biometrics were removed replaces the offer with the exit-only screen.
            if (!App.IsBiometricsAvailable)
            {
                BioGoneUI();
            }
            else
            {
                InitBiometrics();
            }

            if (App.DisplayChangePasswordToastMessage)
            {
                // The flag is cleared before the toast is awaited, so the password-changed toast
                // shows only once even if the page appears again while it is visible.
                App.DisplayChangePasswordToastMessage = false;
                await new Config.ToastHelper().ShowToast(AppResources.ForgotPasswordChangedToastTitleText, AppResources.ForgotPasswordChangeToastMessageText, 3.5);
            }
        }

        /// <summary>
        /// Replaces Content entirely with a title, message and one exit button bound to
        /// SkipCommand. TitleText and BodyText are reassigned to the new labels, while ImageFile
        /// and inlineError remain fields but are no longer displayed.
        /// </summary>
        void BioGoneUI()
        {
            if (App.ScreenSize.Height < 600)
            {
                titleFont = 16;
                textFont = 14;
                stackSpacing = 15;
                stackTopSpacing = 20;
                stackBottomSpacing = 5;
            }
            // Unlike InitUI, this screen sets its texts directly because it never goes through
            // InitBiometrics.
            TitleText = new AppLabel
            {
                FontSize = titleFont,
                FontFamily = AppFont.Bold,
                Text = AuthResource.ErrorMessageTitle,
                HorizontalTextAlignment = TextAlignment.Center
            };

            BodyText = new AppLabel
            {
                FontSize = textFont,
                FontFamily = AppFont.Regular,
                TextColor = Constants.DarkGrayText,
                Text = BiometricsResources.DeviceBiometricsChanged,
                HorizontalTextAlignment = TextAlignment.Start
            };

            AppButton SkipButton = new AppButton
            {
                Text = DebitCardResources.ExitText,
                Style = StyleHelper.TopButtonsStyle,
                TextColor = Color.Black,
                BackgroundColor = Constants.White,
                Command = SkipCommand
            };

            StackLayout MainStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(20, stackTopSpacing, 20, stackBottomSpacing),
                Children =
                {
                    new StackLayout
                    {
                        Spacing = stackSpacing,
                        Padding = new Thickness(0),
                        Children =
                        {
                            TitleText,
                            BodyText
                        }
                    },
                    new StackLayout
                    {
                        Spacing = 10,
                        Orientation = StackOrientation.Horizontal,
                        BackgroundColor = Constants.White,
                        Children =
                        {
                            new StackLayout
                            {
                                HeightRequest = 50,
                                WidthRequest = WidthOfButtons,
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                Children = { SkipButton }
                            }
                        }
                    }
                }
            };

            Content = MainStack;
        }

        /// <summary>
        /// Builds the offer layout with empty title, image and body; InitBiometrics fills them
        /// later, so this must run first or those fields would be null.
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
                FontFamily = AppFont.Bold,
                HorizontalTextAlignment = TextAlignment.Center
            };

            ImageFile = new Image
            {
                HorizontalOptions = LayoutOptions.Center
            };

            BodyText = new AppLabel
            {
                FontSize = textFont,
                FontFamily = AppFont.Regular,
                TextColor = Constants.DarkGrayText,
                HorizontalTextAlignment = TextAlignment.Start
            };

            // Starts empty and hidden; each activation attempt hides it again before the new
            // result may show an error.
            inlineError = new InlineErrorStackView { ErrorText = string.Empty };

            AppButton SkipButton = new AppButton
            {
                Text = BiometricsResources.SkipButtonText,
                Style = StyleHelper.TopButtonsStyle,
                TextColor = Color.Black,
                BackgroundColor = Constants.White,
                Command = SkipCommand
            };

            AppButton EnableButton = new AppButton
            {
                Text = BiometricsResources.EnableButtonText,
                Style = StyleHelper.TopButtonsStyle,
                TextColor = Color.White,
                BackgroundColor = StyleHelper.ButtonGreen,
                BorderColor = StyleHelper.ButtonGreen,
                Command = ActivateCommand
            };

            StackLayout MainStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(20, stackTopSpacing, 20, stackBottomSpacing),
                Children =
                {
                    new StackLayout
                    {
                        // Spacing between title, image and body, reduced to 15 on short screens.
                        Spacing = stackSpacing,
                        Padding = new Thickness(0),
                        Children =
                        {
                            TitleText,
                            ImageFile,
                            BodyText
                        }
                    },
                    new StackLayout
                    {
                        Orientation = StackOrientation.Vertical,
                        VerticalOptions = LayoutOptions.EndAndExpand,
                        Margin = new Thickness(0),
                        Children =
                        {
                            inlineError,
                            new StackLayout
                            {
                                Spacing = 10,
                                Orientation = StackOrientation.Horizontal,
                                BackgroundColor = Constants.White,
                                Children =
                                {
                                    new StackLayout
                                    {
                                        HeightRequest = 50,
                                        WidthRequest = WidthOfButtons,
                                        HorizontalOptions = LayoutOptions.FillAndExpand,
                                        Children = { SkipButton }
                                    },
                                    new StackLayout
                                    {
                                        HeightRequest = 50,
                                        WidthRequest = WidthOfButtons,
                                        HorizontalOptions = LayoutOptions.FillAndExpand,
                                        Children = { EnableButton }
                                    }
                                }
                            }
                        }
                    }
                }
            };

            // On Android the stack is wrapped in a ScrollView so the layout can scroll; on iOS the
            // stack is used directly within the safe area set in the constructor.
            if (Device.RuntimePlatform == Device.Android)
            {
                Content = new Xamarin.Forms.ScrollView { Content = MainStack };
            }
            else
            {
                Content = MainStack;
            }
        }

        /// <summary>
        /// Chooses title, body and image by comparing App.BiometricsType with the resource names;
        /// any other value falls through to the generic biometrics text and image.
        /// App.BiometricsType must be non-null, since Equals is called on it.
        /// </summary>
        void InitBiometrics()
        {
            if (App.BiometricsType.Equals(BiometricsResources.TouchIDText))
            {
                TitleText.Text = BiometricsResources.EnableTouchIDText;
                BodyText.FormattedText = BuildBodyText(BiometricsResources.TouchIDText, BiometricsResources.EnableTouchIDMessageText);
                ImageFile.Source = ImageSource.FromFile(Constants.FingerprintImage);
            }
            else if (App.BiometricsType.Equals(BiometricsResources.FaceIDText))
            {
                TitleText.Text = BiometricsResources.EnableFaceIDText;
                BodyText.FormattedText = BuildBodyText(BiometricsResources.FaceIDText, BiometricsResources.EnableFaceIDMessageText);
                ImageFile.Source = ImageSource.FromFile(Constants.FaceImage);
            }
            else if (App.BiometricsType.Equals(BiometricsResources.FingerprintsText))
            {
                TitleText.Text = BiometricsResources.EnableFingerprintsText;
                BodyText.FormattedText = BuildBodyText(BiometricsResources.FingerprintsText, BiometricsResources.EnableFingerprintMessageText);
                ImageFile.Source = ImageSource.FromFile(Constants.FingerprintImage);
            }
            else
            {
                TitleText.Text = BiometricsResources.EnableBiometricsText;
                BodyText.FormattedText = BuildBodyText(BiometricsResources.BiometricsText, BiometricsResources.EnableBiometricsMessageText);
                ImageFile.Source = ImageSource.FromFile(Constants.GeneralBiometricsImage);
            }
        }

        /// <summary>
        /// Builds a bold lead span followed by a regular span, both at textFont; for Touch ID this
        /// reads as the Touch ID name in bold followed by its enable message.
        /// </summary>
        FormattedString BuildBodyText(string startText, string fillText)
        {
            var formattedString = new FormattedString();

            formattedString.Spans.Add(new Span { Text = startText, FontFamily = AppFont.Bold, FontSize = textFont });
            formattedString.Spans.Add(new Span { Text = fillText, FontFamily = AppFont.Regular, FontSize = textFont });

            // Only on iOS, a third span formats BiometricsMessageTrademarkText with the current
            // App.BiometricsType.
            if (Device.RuntimePlatform == Device.iOS)
            {
                string line = string.Format(BiometricsResources.BiometricsMessageTrademarkText, App.BiometricsType);
                formattedString.Spans.Add(new Span { Text = line, FontFamily = AppFont.Regular, FontSize = textFont });
            }
            return formattedString;
        }

        async Task ActivateCommandExecuted()
        {
            inlineError.DisplayOff();

            // Availability may have changed since the page appeared, so it is checked again here
            // and the exit-only screen is shown instead of prompting.
            if (!App.IsBiometricsAvailable)
            {
                BioGoneUI();
                return;
            }

            // Captured here because the success path stores this name and both server-reply
            // handlers delete this user's profile on failure.
            loginUsername = App.LastLoginUsername;

            // Set only for the duration of the enrollment prompt and cleared once Enroll returns.
            App.UsingBiometricsPrompt = true;
            var bioHelper = new BiometricsHelper();
            var result = await bioHelper.Enroll(loginUsername);
            App.UsingBiometricsPrompt = false;

            // When Availability has no value, none of the checks below apply and the result goes
            // straight to ProcessBiometricsLoginResult, which decides by Success alone.
            if (result.Availability.HasValue)
            {
                // On iOS a lockout shows an alert and then takes the skip path, which declines the
                // challenge or pops the page; Android keeps the page and shows the inline error.
                if (result.Availability.Value == BiometricsAvailability.LockedOut)
                {
                    if (Device.RuntimePlatform == Device.iOS)
                    {
                        await DisplayAlert(AuthResource.ErrorMessageTitle, BiometricsResources.LockedOutMessage, ApiResource.OK);
                        await SkipCommandExecuted();
                    }
                    else
                    {
                        inlineError.DisplayOn(result.ErrorMessage, string.Empty);
                    }

                    return;
                }

                // The platforms are mirrored here: Android shows the inline error, while iOS shows
                // an alert with the lockout message text and stays on the page.
                if (result.Availability.Value == BiometricsAvailability.AuthFailed)
                {
                    if (Device.RuntimePlatform == Device.Android)
                    {
                        inlineError.DisplayOn(result.ErrorMessage, string.Empty);
                    }
                    else
                    {
                        await DisplayAlert(AuthResource.ErrorMessageTitle, BiometricsResources.LockedOutMessage, ApiResource.OK);
                    }

                    return;
                }

                if (result.Availability.Value == BiometricsAvailability.NoPermission)
                {
                    await DisplayAlert(AuthResource.ErrorMessageTitle, BiometricsResources.PermissionError, ApiResource.OK);
                    return;
                }

                if (result.Availability.Value == BiometricsAvailability.Declined)
                {
                    // A non-blank error is appended after " - "; for example, an error of
                    // "Cancelled" yields the changed-biometrics message followed by " -
                    // Cancelled".
                    var message = BiometricsResources.DeviceBiometricsChanged;

                    if (!string.IsNullOrWhiteSpace(result.ErrorMessage))
                    {
                        message += $" - {result.ErrorMessage}";
                    }

                    await DisplayAlert(AuthResource.ErrorMessageTitle, message, ApiResource.OK);
                    return;
                }

                // Registered and None are both reported as unexpected at this point; any other
                // availability value continues to ProcessBiometricsLoginResult.
                if (result.Availability.Value == BiometricsAvailability.Registered || result.Availability == BiometricsAvailability.None)
                {
                    await DisplayAlert(AuthResource.ErrorMessageTitle, BiometricsResources.UnexpectedBiometricsErrorText, ApiResource.OK);
                    return;
                }
            }

            await ProcessBiometricsLoginResult(result);
        }

        /// <summary>
        /// On success, records the user locally, marks biometrics as registered and sends the token
        /// and key to the server. On failure it raises Activated(false) without popping the page.
        /// </summary>
        async Task ProcessBiometricsLoginResult(BiometricsResult result)
        {
            if (result.Success)
            {
                var userNames = StringHelper.GetBiometricsUserNames();
                // The last biometric user is updated on every success, even when the stored name
                // list is left unchanged.
                Helpers.Settings.LastBiometricUserName = loginUsername;

                // update last biometrics user only , no refresh to userlist
                if (userNames.IndexOf(loginUsername) == -1)
                {
                    // Only new names are inserted, at the front; with the list ["a", "b"], user
                    // "c" gives ["c", "a", "b"], while user "b" leaves the order as it is.
                    userNames.Insert(0, loginUsername);
                    Helpers.Settings.BiometricUserNames = StringHelper.Serialize(userNames);
                }

                // Registration is marked locally before the server answers; a failed server reply
                // deletes the local profile and resets this flag.
                App.IsBiometricsRegistered = true;
                var key = result.EncodeCertificate();

                // With a stored challenge the token and key answer that challenge; otherwise a
                // "biometrics" credential for this device name is enrolled and EnrollResponse
                // receives the reply.
                if (_issued != null)
                {
                    AuthenticationClient client = new AuthenticationClient(this);
                    await client.Answer(_issued, result.AccessToken, key);
                }
                else
                {
                    var credentials = new UserCredentialCreation
                    {
                        Type = "biometrics",
                        Subject = App.UserDeviceName,
                        Verify = result.AccessToken,
                        Key = key
                    };

                    var userCredentialClient = new BioMetrics.BiometricClient(this);
                    await userCredentialClient.Enroll(new ApiCallback<UserCredentialResponse>(EnrollResponse), credentials, null, null, true);
                }
            }
            else
            {
                OnActivated(new ActivateBioMetricsEventArgs(false));
            }
        }

        /// <summary>
        /// The flag is set before any await so that a reply arriving during the answer cannot
        /// request the toast.
        /// </summary>
        async Task SkipCommandExecuted()
        {
            bDoNotDisplayToastMessage = true;

            // With a stored challenge the page is not popped here; it closes only when a
            // successful OnResponse pops it.
            if ( _issued != null )
            {
                await SendAnswer();
            }
            else
            {
                await Navigation.PopAsync(false);
            }
            
        }

        /// <summary>
        /// Does nothing without a stored challenge; otherwise it declines the offer through the
        /// authentication client, or through the Western Union client when IsWesternUnion is set.
        /// </summary>
        public async Task SendAnswer()
        {
            if (_issued != null)
            {
                if (!IsWesternUnion)
                {
                    var client = new AuthenticationClient(this);
                    await client.AnswerOffer(_issued, false, true);
                }
                else
                {
                    var client = new WesternUnion.WesternUnionClient(this);
                    await client.Answer(_issued, false);
                }
            }
        }

        internal async void OnResponse(AuthenticationResponse response)
        {
            // A successful reply with any result other than Success leaves the page open and
            // changes nothing.
            if (response.Success)
            {
                // Only Success counts as finished: the page reports activation and closes.
                if(response.Result == AuthenticationResult.Success)
                {
                    OnActivated(new ActivateBioMetricsEventArgs(true));
                    // The app is asked to show the biometrics toast only when no listener handled
                    // Activated and the user did not skip.
                    if(!bDoNotDisplayToastMessage && Activated == null)
                    {
                        App.DisplayBiometricsToastMessage = true;
                    }
              
                    await Navigation.PopAsync(false);
                }
            }
            else
            {
                // A failed reply removes the biometrics profile stored for loginUsername and
                // clears the registered flag that ProcessBiometricsLoginResult set in advance.
                var bioHelper = new BiometricsHelper();
                bioHelper.DeleteProfile(loginUsername);
                App.IsBiometricsRegistered = false;
            }
        }

        /// <summary>
        /// Callback for the standalone enrollment path. Success raises Activated(true) and pops the
        /// page without setting the toast flag; failure removes the profile for loginUsername and
        /// clears the registered flag.
        /// </summary>
        internal async void EnrollResponse(Api<UserCredentialResponse> message, UserCredentialResponse response)
        {
            if (response.Success)
            {
                OnActivated(new ActivateBioMetricsEventArgs(true));
                await Navigation.PopAsync(false);
            }
            else
            {
                var bioHelper = new BiometricsHelper();
                bioHelper.DeleteProfile(loginUsername);
                App.IsBiometricsRegistered = false;
            }
        }
    }
}
