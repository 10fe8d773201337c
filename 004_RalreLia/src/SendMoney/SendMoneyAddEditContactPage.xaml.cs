/*
 * Provides a page for adding a send-money contact and reports the outcome to its caller through
 * the ContactInfoUpdated event. The XAML binding context supplies the view model that holds the
 * form state, including the IsModified flag. Radio buttons choose email or mobile delivery. Saving
 * builds a RecipientCreation and passes it to SendMoneyClient with success and error callbacks.
 * Cancel, the confirmed-cancel dialog and a successful save each end in ReturnToSender, which
 * raises the event before popping the page.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using RalreLia.Helpers;

namespace RalreLia.SendMoney
{
    public partial class SendMoneyAddEditContactPage: ContentPage
    {
        private RalreLia.SendMoney.ViewModels.SendMoneyAddEditContactViewModel _vm;

        /// <summary>
        /// Defaults placed on the phone record when mobile delivery is chosen; nothing in this page
        /// reassigns them.
        /// </summary>
        private String _LineType = PreferencesResources.PhoneTypeMobileText;

        private String _UsageType = PreferencesResources.PhoneUsagePersonalText;

        private SendMoneyClient client;

        public event RalreLia.Authentication.ContactInformation.ContactInfoUpdatedEventHandler ContactInfoUpdated;

        protected virtual void OnContactInfoUpdated(RalreLia.Authentication.ContactInformation.ContactInfoUpdatedEventArg e)
        {
            this.ContactInfoUpdated?.Invoke(this, e);
        }

        public SendMoneyAddEditContactPage()
        {
            // Hides the navigation back button so the page is left through the toolbar cancel
            // command or a save.
            NavigationPage.SetHasBackButton(this, false);

            InitializeComponent();

            toolBarItem.Command = new AsyncCommand(CancelCommandExecuted);

            // Must come after InitializeComponent, which sets the XAML BindingContext; a context
            // of another type leaves _vm null.
            _vm = BindingContext as RalreLia.SendMoney.ViewModels.SendMoneyAddEditContactViewModel;
            client = new SendMoneyClient(this);
        }

        private async Task CancelCommandExecuted()
        {
            // Unchanged forms close at once with a false update message, while edited ones first
            // ask for confirmation.
            if (_vm.IsModified)
            {
                RalreLia.Authentication.ContactInformation.CancelAddEmailPage c = new Authentication.ContactInformation.CancelAddEmailPage(AppResources.SendMoneyAddContactCancelText);
                // Only acceptance closes the page; rejecting leaves the user on the form.
                c.Accepted += this.CancelAddContactPageDialog_Accepted;
                await RalreLia.Helpers.PushPopupSYMEREX.PushPopupAsyncSYMEREX(c);
            }
            else
            {
                await this.ReturnToSender(new RalreLia.Authentication.ContactInformation.ContactInfoUpdateMessage(false));
            }
        }

        private void CancelAddContactPageDialog_Accepted(object o, RalreLia.Controls.SytadorDialogEventArgs e)
        {
            this.ReturnToSender(new RalreLia.Authentication.ContactInformation.ContactInfoUpdateMessage(false));
        }

        private async Task ReturnToSender(RalreLia.Authentication.ContactInformation.ContactInfoUpdateMessage bSignal)
        {
            // Listeners get the message before the page leaves the navigation stack.
            this.OnContactInfoUpdated(new RalreLia.Authentication.ContactInformation.ContactInfoUpdatedEventArg(bSignal));

            await this.Navigation.PopAsync(false);
        }

        public void RadioButton_DeliveryMethod_StateChanged(object sender, Syncfusion.XForms.Buttons.StateChangedEventArgs e)
        {
            String _selectedValue = ((Syncfusion.XForms.Buttons.SfRadioButton)sender).Text;

            // Unchecking also raises this handler, so only the newly checked button switches the
            // visible field.
            if (e.IsChecked.GetValueOrDefault())
            {
                // Any button text other than the mobile phone label selects email.
                if (_selectedValue.Equals(AppResources.SendMoneyMobilePhoneNumberText))
                {
                    this._vm.IsMobilePhonesVisible = true;
                    this._vm.IsEMailsVisible = false;
                }
                else
                {
                    this._vm.IsMobilePhonesVisible = false;
                    this._vm.IsEMailsVisible = true;
                }
                this._vm.IsModified = true;
            }
        }

        private void SendAndCloseButtonClicked(object sender, System.EventArgs e)
        {
            // The request is built and sent only when VerifyInput returns false.
            if (!this._vm.VerifyInput())
            {
                var rc = new Core.Consumer.P2P.Recipients.RecipientCreation()
                {
                    GivenName = _vm.FirstNameText,
                    Surname = _vm.LastNameText,
                    SendEmailNotifications = _vm.IsEMailsVisible,
                    EmailAddress = _vm.EMailText,
                    SendSmsNotifications = _vm.IsMobilePhonesVisible,
                    DefaultSecurityQuestion = _vm.SecurityQuestionText,
                    DefaultSecurityAnswer = _vm.SecurityAnswerText
                };

                // A phone record is attached only for mobile delivery, using the field defaults
                // and a fixed country code.
                if (_vm.IsMobilePhonesVisible)
                {
                    rc.Phone = new Core.Consumer.Contacts.PhoneNumberUpdate()
                    {
                        LineType = _LineType,
                        UsageType = _UsageType,
                        Number = _vm.PhoneNumberDigits,
                        CountryCode = "USA"
                    };
                }

                // Exactly one of the two callbacks below handles the outcome.
                client.CreateRecipient(this.ProcessCreateRecipient, rc, this.ProcessCreateRecipientError, false);
            }
        }

        private Task ProcessCreateRecipientError(RalreLia.Services.ApiCore<Core.Consumer.P2P.Recipients.IRecipient, Core.Consumer.P2P.Recipients.RecipientAnomaly> message, Core.Consumer.P2P.Recipients.RecipientAnomaly response)
        {
            Foundation.Anomalies.Anomaly anomaly = response;
            // Detailed anomalies go to the error text of the delivery field currently shown, using
            // only the first entry's description.
            if (anomaly.Anomalies != null)
            {
                if (_vm.IsEMailsVisible)
                {
                    _vm.EMailErrorText = anomaly.Anomalies[0].Description;
                }
                else
                {
                    _vm.PhoneNumberErrorText = anomaly.Anomalies[0].Description;
                }
            }
            else
            {
                this.DisplayAlert("Error for Service Layer", "Unexpected Error", "Sorry");
            }

            // Returns an already-finished task, so the client does not wait on the alert.
            return Task.Delay(0);
        }

        private Task ProcessCreateRecipient(RalreLia.Services.ApiCore<Core.Consumer.P2P.Recipients.IRecipient, Core.Consumer.P2P.Recipients.RecipientAnomaly> message, Core.Consumer.P2P.Recipients.IRecipient response)
        {
            // A successful save closes the page and passes toast title and text to the listener.
            return this.ReturnToSender(new RalreLia.Authentication.ContactInformation.ContactInfoUpdateMessage() {ToastMessage = AppResources.SendMoneyContactSavedToastMessageText, ToastTitle = AppResources.SendMoneyContactAddedToastHeaderText });
        }
    }
}
