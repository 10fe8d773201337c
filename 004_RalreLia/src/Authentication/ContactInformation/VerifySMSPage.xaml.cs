/*
 * Collects an SMS verification code for a phone number and submits it through ContactInfoClient,
 * which reports back through success and failure callbacks. On success the page raises Accepted
 * with the verified number and pops itself. Cancelling through a confirmation popup raises
 * Accepted with an empty string instead. The resend button asks the client to send a new code, and
 * static fields suppress repeated confirmation toasts for the same number within five seconds.
 * Submit and resend depend on the phone-taking constructor, which alone sets phone, client and
 * toastHelper.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using System.Threading.Tasks;
using RalreLia.Services;
using RalreLia.CustomRenderers;
using RalreLia.Helpers;
using Core.Contacts.vNext;
using RalreLia.Config;

namespace RalreLia.Authentication.ContactInformation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VerifySMSPage : ContentPage
    {
        IPhoneNumber phone;
        ContactInfoClient client;
        VerifySMSViewModel _vm;
        public event VerifySMSDelegate Accepted;

        private ToastHelper toastHelper;

        // --- Prevent multiple toasts appearing for the Resend code button ---
        private static DateTime? _lastVerifyToast = null;
        /// <summary>
        /// Both fields are static, so the five-second window is shared by every instance of this
        /// page and outlives any one page. It is keyed by the phone id returned from the resend
        /// call.
        /// </summary>
        private static string _lastVerifyFor = null;

        protected virtual void OnAccepted(VerifySMSEventArgs e)
        {
            Accepted?.Invoke(this, e);
        }

        public VerifySMSPage()
        {
            InitializeComponent();
            // This constructor leaves phone, client and toastHelper unset.
            _vm = BindingContext as VerifySMSViewModel;
        }

        public VerifySMSPage(IPhoneNumber _phone)
        {
            // With the back button hidden, the page is left through the cancel dialog or a
            // successful verification.
            NavigationPage.SetHasBackButton(this, false);
            phone = _phone;
            InitializeComponent();
            _vm = BindingContext as VerifySMSViewModel;
            // This relies on the XAML setting the binding context to a VerifySMSViewModel.
            _vm.SMSPhoneNumber = _phone.FormattedNumber;

            client = new ContactInfoClient(this);
            toastHelper = new ToastHelper();
        }

        public async void toolBarItem_Clicked(object sender, System.EventArgs e)
        {
            CancelSMSVerifyPage dialog = new CancelSMSVerifyPage();
            dialog.Accepted += Dialog_Accepted;
            await PushPopupSYMEREX.PushPopupAsyncSYMEREX(dialog, App.IsAnimationEnabled);
        }

        private async void Dialog_Accepted(object o, Controls.SytadorDialogEventArgs e)
        {
            // An empty string tells subscribers the user cancelled, unlike the verified number
            // sent on success.
            OnAccepted(new VerifySMSEventArgs(string.Empty));
            await Navigation.PopAsync(false);
        }

        public async void SubmitButton_Tapped(object sender, EventArgs e)
        {
            // Empty or whitespace-only codes never reach the API; the view model shows the
            // missing-code error instead.
            if (!string.IsNullOrWhiteSpace(_vm.VerificationCodeText))
            {
                await client.VerifySMSNumber(VerifyPhoneNumberOperationComplete, phone.Id, _vm.VerificationCodeText, VerifyPhoneNumberFailure);
                return;
            }
            _vm.IsSMSInValid = true;
            _vm.SMSErrorText = SecurityResources.MissingSMSCodeText;
        }

        // Failure callback for the API call request to VerifyPhone
        private async Task VerifyPhoneNumberFailure(ApiCore<IPhoneNumber, PhoneNumberAnomaly> message, PhoneNumberAnomaly response)
        {
            // By default the popup shows the first anomaly's description, or an empty message when
            // there are no anomalies.
            string modalMessage = response.Anomalies != null && response.Anomalies.Count > 0 ? response.Anomalies[0].Description : string.Empty;
            string modalTitle = SecurityResources.GeneralErrorTitleText;
            if (response.Anomalies != null && response.Anomalies.Count > 0)
            {
                // Known codes replace both title and message with local text. Any other code goes
                // to AnomalyHelper, and the server's description is shown under the general title.
                if (response.Anomalies[0].Code.Equals("invalid_verify_code"))
                {
                    modalTitle = SecurityResources.IncorrectAnswerTitleText;
                    modalMessage = SecurityResources.IncorrectAnswerMessageText;
                }
                else if (response.Anomalies[0].Code.Equals("expired_verify_code"))
                {
                    modalTitle = SecurityResources.ExpiredCodeTitleText;
                    modalMessage = SecurityResources.ExpiredCodeMessageText;
                }
                else
                {
                    await AnomalyHelper.CatchAnomaly(response, "VerifyPhoneNumber API Failure");
                }
            }

            // The popup appears for every failure, even one with no anomalies.
            await PushPopupSYMEREX.PushPopupAsyncSYMEREX(new ContactInforErrorPage(modalTitle, modalMessage), App.IsAnimationEnabled);
        }

        public async void ResendCodeButton_Tapped(object sender, EventArgs e)
        {
            await client.EnableSMSNumber(ResendCodeComplete, phone.Id, null);
        }

        private async Task ResendCodeComplete(ApiCore<IPhoneNumber, PhoneNumberAnomaly> message, IPhoneNumber response)
        {
            // If ResendCode storm-clicked and we already pushed a toast within the last 5 seconds, skip it
            if (_lastVerifyFor != null && _lastVerifyToast.HasValue &&
                string.Equals(_lastVerifyFor, response.Id, StringComparison.Ordinal))
            {
                // For example, a toast at 10:00:00 suppresses a second completion for the same id
                // at 10:00:03, but not one at 10:00:06. Skipped calls do not refresh the
                // timestamp.
                if (_lastVerifyToast.GetValueOrDefault().AddSeconds(5) > DateTime.UtcNow)
                    return;
            }

            _lastVerifyToast = DateTime.UtcNow;
            _lastVerifyFor = response.Id;

            string text = SecurityResources.ResendCodeToastMessageText + " " + response.FormattedNumber;
            await toastHelper.ShowToast(SecurityResources.ResendCodeToastTitleText, text, 3.5);
        }

        private Task VerifyPhoneNumberOperationComplete(ApiCore<IPhoneNumber, PhoneNumberAnomaly> message, IPhoneNumber response)
        {
            // This passes the raw Number, not the FormattedNumber shown on the page.
            OnAccepted(new VerifySMSEventArgs(response.Number));
            // The pop is not awaited, so the callback returns a completed task at once.
            Navigation.PopAsync(false);

            return Task.CompletedTask;
        }
    }
}
