/*
 * Xamarin.Forms page where a user enters a temporary password to continue a forgot-password flow.
 * Init must run first: it hooks the resend tap, hands navigation and the username to the view
 * model taken from the XAML BindingContext, and appends a label with a clickable phone number.
 * Submitting validates fields in the view model and then calls
 * AuthenticationClient.ForgotPasswordTempCode with this page. ProcessServerMessage and OnResponse
 * turn an AuthenticationResponse into alerts, inline errors or navigation. TextChangedEvent clears
 * the error state set by these paths.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using RalreLia.Services;
using RalreLia.Config;
using RalreLia.Helpers;
using Enterprise.Security.Authentication;
using RalreLia.CustomRenderers;
using RalreLia.CustomRenderers.Labels;
using System.Collections.Generic;

namespace RalreLia.Authentication.ForgotPassword
{
    public partial class ResetForgotPasswordPage : ContentPage
    {
        #region ToastHelper
        private ToastHelper toastHelper;
        #endregion

        #region vm
        private ResetForgotPasswordViewModel _vm;
        #endregion

        #region Gesture Recognizers
        private TapGestureRecognizer ResendTempPasswordTap;
        #endregion

        #region Commands
        private AsyncCommand ResendTempPasswordCommand;
        #endregion

        bool bResendingTempPasswordRequest = false;
        /// <summary>
        /// OnAppearing fires each time the page becomes visible again, so this flag limits the
        /// email toast to the first appearance of this instance.
        /// </summary>
        bool bFirstTime = false;
        bool hasTempPassword = false;
        public ResetForgotPasswordPage()
        {
            // With an empty username and no temporary password, the first appearance shows the
            // check-your-email toast.
            Init("", false);
        }
        public ResetForgotPasswordPage(string _username, bool _hasTempPassword)
        {
            Init(_username, _hasTempPassword);
        }
        private void Init(string _username, bool _hasTempPassword)
        {
            toastHelper = new ToastHelper();
            this.hasTempPassword = _hasTempPassword;
            NavigationPage.SetHasBackButton(this, false);
            // Must precede any use of ResendTempPasswordStack, MainStack or BindingContext, which
            // the XAML creates.
            InitializeComponent();

            ResendTempPasswordCommand = new AsyncCommand(ResendTempPasswordCommandExecuted);
            ResendTempPasswordTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            ResendTempPasswordTap.Command = ResendTempPasswordCommand;
            ResendTempPasswordStack.GestureRecognizers.Add(ResendTempPasswordTap);


            // BindingContext must be a ResetForgotPasswordViewModel from the XAML, since the next
            // line dereferences the cast result.
            _vm = BindingContext as ResetForgotPasswordViewModel;
            _vm.SetNavigation(this.Navigation, this, _username, _hasTempPassword);

            URLLabel label = new URLLabel
            {
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Style = StyleHelper.CardDetailsContent,
                UrlContent = new UrlClickableContent()
                {
                    Content = AppResources.ForgotPasswordTroubleText,
                    Links = new List<UrlRange>
                    {
                        new UrlRange()
                        {
                            // The link covers only the phone number inside the trouble text, e.g.
                            // text "Call 555 now" and number "555" give Start 5 and Length 3;
                            // IndexOf gives -1 if the number is absent.
                            Link = AppResources.ForgotPasswordTroublePhoneNumber,
                            Start = AppResources.ForgotPasswordTroubleText.IndexOf(AppResources.ForgotPasswordTroublePhoneNumber),
                            Length = AppResources.ForgotPasswordTroublePhoneNumber.Length
                        }

                    }
                }
            };
            label.ClickedUrl += RalreLia.Helpers.URLLabelHelper.GlobalURLLabel_ClickedUrl;
            MainStack.Children.Add(label);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            if (!bFirstTime)
            {
                bFirstTime = true;
                // The toast appears only when no temporary password was already held.
                if (!hasTempPassword)
                    await toastHelper.ShowToast(AppResources.CheckYourEmailToastTitleText, AppResources.CheckYourEmailToastMessageText, 3.5);
            }
        }

        /// <summary>
        /// Tapping resend sends nothing from here; it hides toasts and returns to the previous
        /// page.
        /// </summary>
        private async Task ResendTempPasswordCommandExecuted()
        {
            this.toastHelper.HideAll();
            await Navigation.PopAsync(App.IsAnimationEnabled);
        }

        /// <summary>
        /// Both checks always run, so a missing username and a missing password are flagged
        /// together, and the request is sent only when neither is missing.
        /// </summary>
        public async void SubmitButton_BlockingClicked(object sender, System.EventArgs e)
        {
            this.toastHelper.HideAll();
            var foundError = false;
            if (string.IsNullOrWhiteSpace(_vm.SavedUserName))
            {
                _vm.IsUsernameInValid = true;
                foundError = true;
            }
            if (string.IsNullOrWhiteSpace(_vm.TempPasswordText))
            {
                TempPasswordInvalid(AppResources.InvalidPasswordMessageText);
                foundError = true;
            }
            if (!foundError)
            {
                _vm.NotValidMessageError = string.Empty;
                AuthenticationClient _auth = new AuthenticationClient(this);
                await _auth.ForgotPasswordTempCode(_vm.SavedUserName, _vm.TempPasswordText);
            }
        }

        /// <summary>
        /// Handles Server Message after call
        /// </summary>
        /// <param name="response"></param>
        public async void ProcessServerMessage(AuthenticationResponse response)
        {
            // For an expired password, the first entry of Messages wins over Message, and the
            // alert body is used only when both are empty; closing the alert logs out. With no
            // alert mapped for this result, nothing happens.
            if (response.Result == AuthenticationResult.PasswordExpired)
            {
                string passwordExpiredMessage = string.Empty;
                passwordExpiredMessage = response.Message;
                if ((response.Messages != null) && (response.Messages.Count > 0))
                {
                    passwordExpiredMessage = response.Messages[0].Message;
                }
                
                if (AuthenticationAlert.Alerts.TryGetValue(response.Result, out var alert))
                {
                    ApiAlertQueue.Enqueue(alert.Title, String.IsNullOrEmpty(passwordExpiredMessage)?alert.Body: passwordExpiredMessage, completion: OnAccountLockedOut);
                    return;
                }
            }
            else if (response.Result == AuthenticationResult.Invalid && (response.Messages != null) && (response.Messages.Count > 0))
            {
                string message = response.Messages[0].Message;
                ApiAlertQueue.Enqueue(AuthResource.InvalidAnswerTitle, string.IsNullOrEmpty(message) ? AuthResource.InvalidAnswerBody : message);
                return;
            }
            else
            {

                // Every other result opens the change-password page with the username and
                // response, unless the resend flag is set, in which case the flag is cleared and
                // the page stays.
                if (!bResendingTempPasswordRequest)
                {
                    await Navigation.PushAsyncSingle(new ChangePasswordChallengeAndFeaturePage(_vm.SavedUserName, response), App.IsAnimationEnabled);
                }
                else
                {
                    bResendingTempPasswordRequest = false;
                }
            }
        }
        /// <summary>
        /// Returns true after logging out through a fresh client tied to this page.
        /// </summary>
        internal bool OnAccountLockedOut()
        {
            AuthenticationClient _auth = new AuthenticationClient(this);
            _auth.Logout();
            return true;
        }

        /// <summary>
        /// Any text edit clears all error flags and the message at once.
        /// </summary>
        public void TextChangedEvent(object sender, TextChangedEventArgs e)
        {
            _vm.NotValidMessageError = string.Empty;
            _vm.IsUsernameInValid = false;
            _vm.IsTempPasswordInValid = false;
        }

        internal void OnResponse(AuthenticationResponse response)
        {
            // Error text priority: the first server message, then the alert body mapped to the
            // result, then the generic invalid-password text.
            if ((response.Messages != null) && (response.Messages.Count > 0))
            {
                TempPasswordInvalid(response.Messages[0].Message);
                return;
            }
            if (AuthenticationAlert.Alerts.TryGetValue(response.Result, out var alert))
            {
                TempPasswordInvalid(alert.Body);
                return;
            }
            TempPasswordInvalid(AppResources.InvalidPasswordMessageText);
        }

        private void TempPasswordInvalid(string sErrorMessage)
        {
            _vm.IsTempPasswordInValid = true;
            _vm.NotValidMessageError = sErrorMessage;
        }
    }

}
