/*
 * Runs the screen where a user asks for a temporary password. The username given to the
 * constructor is stored on the view model from the XAML binding context. The submit handler sends
 * a forgot-password request through an AuthenticationClient built with this page.
 * ProcessServerMessage then opens the reset page, queues an alert, or logs out after a lockout
 * alert. Tapping a stack takes a user who already holds a temporary password straight to the reset
 * page.
 */
using System;
using System.Threading.Tasks;
using Enterprise.Security.Authentication;
using RalreLia.Helpers;
using RalreLia.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalreLia.Authentication.ForgotPassword
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RequestTemporaryPasswordPage : ContentPage
    {
        TapGestureRecognizer AlreadyHaveTempPasswordTap;
        private AsyncCommand AlreadyHaveTempPasswordCommand;
        private RequestTemporaryPasswordViewModel _vm;

        public RequestTemporaryPasswordPage()
        {
        }

        public RequestTemporaryPasswordPage(string _username)
        {
            NavigationPage.SetHasBackButton(this, false);
            InitializeComponent();

            AlreadyHaveTempPasswordCommand = new AsyncCommand(AlreadyHaveTempPasswordCommandExecuted);
            AlreadyHaveTempPasswordTap = new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1
            };
            AlreadyHaveTempPasswordTap.Command = AlreadyHaveTempPasswordCommand;
            AlreadyHaveTempPasswordStack.GestureRecognizers.Add(AlreadyHaveTempPasswordTap);

            // InitializeComponent sets up BindingContext, so this line must come after it. If the
            // context is another type, the cast yields null and the next line throws.
            _vm = BindingContext as RequestTemporaryPasswordViewModel;
            _vm.SetNavigation(Navigation);
            _vm.SavedUserName = _username;
        }

        public void Handle_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Any edit to the username clears the invalid flag that the submit handler sets.
            _vm.IsUsernameInValid = false;
        }

        async Task AlreadyHaveTempPasswordCommandExecuted()
        {
            // Passes true here, while a successful server request passes false.
            await Navigation.PushAsyncSingle(new ResetForgotPasswordPage(_vm.SavedUserName, true), App.IsAnimationEnabled);
        }

        public async void SubmitButton_BlockingClicked(System.Object sender, System.EventArgs e)
        {
            // An empty or whitespace-only username sends no request and only marks the field
            // invalid.
            if (!string.IsNullOrWhiteSpace(_vm.SavedUserName))
            {
                AuthenticationClient authClient = new AuthenticationClient(this);
                await authClient.ForgotPassword(_vm.SavedUserName);
            }
            else
            {
                _vm.IsUsernameInValid = true;
            }
        }

        public async void ProcessServerMessage(AuthenticationResponse response)
        {
            if (response.Result == AuthenticationResult.AccountLocked)
            {
                string failreasonmessage = response.Message;
                // When the reply has any messages, the first one's text replaces the top-level
                // Message.
                if (response.Messages != null && response.Messages.Count > 0)
                {
                    failreasonmessage = response.Messages[0].Message;
                }

                // With no alert registered for AccountLocked, nothing is shown.
                if (AuthenticationAlert.Alerts.TryGetValue(response.Result, out AuthenticationAlert alert))
                {
                    ApiAlertQueue.Enqueue(
                        alert.Title,
                        !string.IsNullOrEmpty(failreasonmessage) ? failreasonmessage : alert.Body,
                        null,
                        OnAccountLockedOut
                    );
                }
            }
            else
            {
                // Only the first message is checked. Informational severity opens the reset page,
                // any other severity shows that message as an alert, and a reply with no messages
                // does nothing.
                if (response.Messages != null && response.Messages.Count > 0 && response.Messages[0].Severity == MessageSeverity.Informational)
                {
                    await Navigation.PushAsyncSingle(new ResetForgotPasswordPage(_vm.SavedUserName, false), App.IsAnimationEnabled);
                }
                else if (response.Messages != null && response.Messages.Count > 0)
                {
                    ApiAlertQueue.Enqueue(AuthResource.InvalidAnswerTitle, response.Messages[0].Message);
                }
            }
        }

        internal bool OnAccountLockedOut()
        {
            AuthenticationClient authClient = new AuthenticationClient(this);
            // Runs as the lockout alert's callback and always reports true.
            authClient.Logout();
            return true;
        }
    }
}
