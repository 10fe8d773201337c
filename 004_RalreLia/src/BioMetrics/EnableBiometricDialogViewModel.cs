/*
 * Backs a dialog that offers to enroll biometric sign-in for the last logged-in user. The
 * constructor picks title and styled body text by comparing App.BiometricsType with the Touch ID,
 * Face ID and fingerprint resource names, falls back to general wording, and then creates the
 * validation command. SetNavigation must attach the page before that command runs, because most
 * alerts and every MessagingCenter send go through _page. Running the command calls
 * BiometricsHelper.Enroll and handles the listed failure availabilities with an alert or an inline
 * error. On success it sends a credential request whose callback, EnrollResponse, records the
 * username and broadcasts the outcome, while cancelling broadcasts false on the same message.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Enterprise.Security.Authentication.Credentials;
using RalreLia.Authentication;
using RalreLia.Helpers;
using RalreLia.Services;
using Xamarin.Forms;

namespace RalreLia.BioMetrics
{
    public class EnableBiometricDialogViewModel : INotifyPropertyChanged
    {
        AsyncCommand validationCommand;
        string titleText;
        FormattedString bodyText;
        bool isEnableStackVisible = true;
        /// <summary>
        /// Used only by the constructor to size the buttons, with one border on each side of the
        /// screen.
        /// </summary>
        double borderWidth = 30;
        double widthOfButtons = 150;
        /// <summary>
        /// Read by BuildBodyText when each span is built, so it must hold its final value before
        /// BodyText is assigned.
        /// </summary>
        double textFont = 16;
        /// <summary>
        /// The initial text is replaced with an empty string as soon as SetNavigation calls
        /// SetError.
        /// </summary>
        string errorMessage = "This is an error message";
        /// <summary>
        /// Starts true, and SetError in SetNavigation clears it because the cleared message is
        /// empty.
        /// </summary>
        bool isFingerPrintInError = true;
        /// <summary>
        /// Captured when the command runs, so EnrollResponse saves or deletes the same name that
        /// was enrolled.
        /// </summary>
        string loginUsername;
        /// <summary>
        /// Null until SetNavigation runs; the enroll result handling, EnrollResponse and
        /// CancelTapCommand all pass or use it.
        /// </summary>
        EnableBiometricDialogPage _page;
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            var handler = PropertyChanged;
            handler?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public AsyncCommand OnValidationCommand
        {
            get { return validationCommand; }
            set
            {
                if (Equals(validationCommand, value))
                {
                    return;
                }
                validationCommand = value;
                OnPropertyChanged();
            }
        }

        public string TitleText
        {
            get { return titleText; }
            set
            {
                if (string.Equals(titleText, value, StringComparison.Ordinal))
                {
                    return;
                }
                titleText = value;
                OnPropertyChanged();
            }
        }

        public FormattedString BodyText
        {
            get { return bodyText; }
            set
            {
                if (Equals(bodyText, value))
                {
                    return;
                }
                bodyText = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Backed by isEnableStackVisible; the command hides it when the device reports biometrics
        /// as unavailable.
        /// </summary>
        public bool IsAcceptStackVisible
        {
            get { return isEnableStackVisible; }
            set
            {
                if (isEnableStackVisible == value)
                {
                    return;
                }
                isEnableStackVisible = value;
                OnPropertyChanged();
            }
        }

        public double BorderWidth
        {
            get { return borderWidth; }
            set
            {
                if (borderWidth == value)
                {
                    return;
                }
                borderWidth = value;
                OnPropertyChanged();
            }
        }

        public double WidthOfButtons
        {
            get { return widthOfButtons; }
            set
            {
                if (widthOfButtons == value)
                {
                    return;
                }
                widthOfButtons = value;
                OnPropertyChanged();
            }
        }

        public string ErrorMessage
        {
            get { return errorMessage; }
            set
            {
                if (string.Equals(errorMessage, value, StringComparison.Ordinal))
                {
                    return;
                }
                errorMessage = value;
                OnPropertyChanged();
            }
        }

        public bool IsFingerPrintInError
        {
            get { return isFingerPrintInError; }
            set
            {
                if (isFingerPrintInError == value)
                {
                    return;
                }
                isFingerPrintInError = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// With a running main page, buttons take half the screen width minus both borders: for a
        /// width of 400, (400 - 30 * 2) * 0.5 = 170.
        /// </summary>
        public EnableBiometricDialogViewModel()
        {
            // Without an application and main page, the else branch shows Touch ID wording at a
            // smaller font and returns early, so OnValidationCommand stays null.
            if (Application.Current != null && Application.Current.MainPage != null)
            {
                WidthOfButtons = (App.ScreenSize.Width - BorderWidth * 2) * 0.5;
            }
            else
            {
                // Set before BuildBodyText so the spans pick up the smaller size.
                textFont = 14;
                TitleText = BiometricsResources.EnableTouchIDText;
                BodyText = BuildBodyText(BiometricsResources.TouchIDText, BiometricsResources.EnableTouchIDMessageText);
                return;
            }

            // Exact string comparisons, so any type name that matches none of the three resources
            // gets the general biometrics wording.
            if (App.BiometricsType.Equals(BiometricsResources.TouchIDText))
            {
                TitleText = BiometricsResources.EnableTouchIDText;
                BodyText = BuildBodyText(BiometricsResources.TouchIDText,
                        BiometricsResources.EnableTouchIDMessageText);
            }
            else if (App.BiometricsType.Equals(BiometricsResources.FaceIDText))
            {
                TitleText = BiometricsResources.EnableFaceIDText;
                BodyText = BuildBodyText(BiometricsResources.FaceIDText,
                        BiometricsResources.EnableFaceIDMessageText);
            }
            else if (App.BiometricsType.Equals(BiometricsResources.FingerprintsText))
            {
                TitleText = BiometricsResources.EnableFingerprintsText;
                BodyText = BuildBodyText(BiometricsResources.FingerprintsText,
                        BiometricsResources.EnableFingerprintMessageText);
            }
            else
            {
                TitleText = BiometricsResources.EnableBiometricsText;
                BodyText = BuildBodyText(BiometricsResources.BiometricsText,
                        BiometricsResources.EnableBiometricsMessageText);
            }

            OnValidationCommand = new AsyncCommand(ValidationCommandExecuted);
        }

        /// <summary>
        /// Stores the page and clears the error state, leaving ErrorMessage empty and
        /// IsFingerPrintInError false.
        /// </summary>
        public void SetNavigation(EnableBiometricDialogPage page)
        {
            _page = page;
            SetError();
        }

        /// <summary>
        /// With the default empty string this clears the error; the flag turns true only for text
        /// that is not blank, so SetError(" ") stores a space but reports no error.
        /// </summary>
        void SetError(string error = "")
        {
            ErrorMessage = error;
            IsFingerPrintInError = !string.IsNullOrWhiteSpace(error);
        }

        /// <summary>
        /// Clears any earlier error, enrolls, and then sends each outcome either to an inline
        /// error, an alert, or on to credential creation.
        /// </summary>
        async Task ValidationCommandExecuted()
        {
            SetError();
            // This alert goes through Application.Current.MainPage rather than _page, and it
            // leaves the dialog open.
            if (!App.IsBiometricsAvailable)
            {
                IsAcceptStackVisible = false;
                await Application.Current.MainPage.DisplayAlert(AuthResource.ErrorMessageTitle, BiometricsResources.DeviceBiometricsChanged, ApiResource.OK);
                return;
            }


            // Raised only for the time the enroll prompt is awaited, then lowered as soon as it
            // returns.
            App.UsingBiometricsPrompt = true;
            loginUsername = App.LastLoginUsername;
            var bioHelper = new BiometricsHelper();

            BiometricsResult result = await bioHelper.Enroll(loginUsername);

            App.UsingBiometricsPrompt = false;
            // A null Availability skips all checks and goes straight to
            // ProcessBiometricsLoginResult.
            if (result.Availability != null)
            {
                // On iOS a lockout alerts and then closes the dialog by sending false; on other
                // platforms it shows the message inline and leaves the dialog open.
                if (result.Availability.Value == BiometricsAvailability.LockedOut)
                {
                    if (Device.RuntimePlatform == Device.iOS)
                    {
                        await _page.DisplayAlert(AuthResource.ErrorMessageTitle, BiometricsResources.LockedOutMessage,
                            ApiResource.OK);
                        MessagingCenter.Send<object, bool>(_page, Constants.EnableBiometricDialogMessage, false);
                    }
                    else
                    {
                        SetError(result.ErrorMessage);
                    }

                    return;
                }
                // AuthFailed never sends a message, so the dialog stays open for a retry: inline
                // on Android, an alert with the locked-out text elsewhere.
                if (result.Availability.Value == BiometricsAvailability.AuthFailed)
                {
                    if (Device.RuntimePlatform == Device.Android)
                    {
                        SetError(result.ErrorMessage);
                    }
                    else
                    {
                        await _page.DisplayAlert(AuthResource.ErrorMessageTitle, BiometricsResources.LockedOutMessage,
                            ApiResource.OK);
                    }
                    return;
                }
                if (result.Availability.Value == BiometricsAvailability.NoPermission)
                {
                    await _page.DisplayAlert(AuthResource.ErrorMessageTitle, BiometricsResources.PermissionError,
                                ApiResource.OK);
                    return;
                }
                // The platform reason is appended when present, giving for example "<changed text>
                // - <reason>".
                if (result.Availability.Value == BiometricsAvailability.Declined)
                {
                    var error = BiometricsResources.DeviceBiometricsChanged;
                    if (!string.IsNullOrWhiteSpace(result.ErrorMessage))
                    {
                        error = error + " - " + result.ErrorMessage;
                    }
                    await _page.DisplayAlert(AuthResource.ErrorMessageTitle, error,
                                ApiResource.OK);
                    return;
                }
                // Both of these are treated as unexpected at this point and only raise an alert.
                if (result.Availability.Value == BiometricsAvailability.Registered || result.Availability.Value == BiometricsAvailability.None)
                {
                    await _page.DisplayAlert(AuthResource.ErrorMessageTitle, BiometricsResources.UnexpectedBiometricsErrorText, ApiResource.OK);
                    return;
                }
            }
            // Reached for any other availability or none; if the result is not a success, nothing
            // further happens and no message is sent.
            await ProcessBiometricsLoginResult(result);
        }

        /// <summary>
        /// Does nothing unless the result succeeded; otherwise builds the credential from the
        /// enrolled certificate and access token and registers it.
        /// </summary>
        async Task ProcessBiometricsLoginResult(BiometricsResult result)
        {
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

                // The client gets the dialog page, and EnrollResponse is passed as the callback
                // that receives the server reply.
                var bioClient = new BiometricClient(_page);

                await bioClient.Enroll(EnrollResponse, enrollRequest, null, null, true);
            }
        }

        /// <summary>
        /// On success this marks biometrics as registered and records the username; on failure it
        /// deletes the local profile for that name. Either way it broadcasts the result.
        /// </summary>
        internal void EnrollResponse(Api<UserCredentialResponse> message, UserCredentialResponse response)
        {
            if (response.Success)
            {
                App.IsBiometricsRegistered = true;
                // The stored list stays free of duplicates and new names go first: with ["a",
                // "b"], enrolling "c" gives ["c", "a", "b"], while enrolling "b" leaves the list
                // as it is and does not save it again.
                List<string> usernames = StringHelper.GetBiometricsUserNames();
                // Set on every success, even when the name is already in the list.
                Settings.LastBiometricUserName = loginUsername;
                if (usernames.IndexOf(loginUsername) == -1)
                {
                    usernames.Insert(0, loginUsername);
                    Settings.BiometricUserNames = StringHelper.Serialize(usernames);
                }
            }
            else
            {
                // Removes the local biometric profile for the same username, since the server did
                // not accept the credential.
                var bioHelper = new BiometricsHelper();
                bioHelper.DeleteProfile(loginUsername);
            }
            // Sent on both outcomes so the listener can close the dialog and act on the result.
            MessagingCenter.Send<object, bool>(_page, Constants.EnableBiometricDialogMessage,
                response.Success);

        }

        /// <summary>
        /// Each read creates a new Command; tapping it closes the dialog by reporting false.
        /// </summary>
        public ICommand CancelTapCommand => new Command(() =>
        {
            MessagingCenter.Send<object, bool>(_page, Constants.EnableBiometricDialogMessage, false);
        });

        /// <summary>
        /// Builds a bold lead-in followed by regular body text at the current textFont. On iOS a
        /// third span adds the trademark text formatted with App.BiometricsType.
        /// </summary>
        FormattedString BuildBodyText(string startText, string fillText)
        {
            var styledText = new FormattedString();

            styledText.Spans.Add(new Span() { Text = startText, FontFamily = AppFont.Bold, FontSize = textFont });
            styledText.Spans.Add(new Span() { Text = fillText, FontFamily = AppFont.Regular, FontSize = textFont });
            //trademark for ios touch ID
            if (Device.RuntimePlatform == Device.iOS)
            {
                var attrib = string.Format(BiometricsResources.BiometricsMessageTrademarkText, App.BiometricsType);
                styledText.Spans.Add(new Span() { Text = attrib, FontFamily = AppFont.Regular, FontSize = textFont });

            }
            return styledText;
        }
    }
}
