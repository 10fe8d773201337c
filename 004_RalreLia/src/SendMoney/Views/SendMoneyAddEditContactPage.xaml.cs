/*
 * Lets the user add a send-money contact by name, security question and either an email or a
 * mobile phone delivery method, then creates the recipient through SendMoneyClient. The view model
 * holds the form state and validation, while the page turns it into a RecipientCreation and routes
 * the service reply. Success, cancel and discard all leave through ReturnToSender, which raises
 * ContactInfoUpdated and then pops the page.
 */
using RalreLia.Authentication.ContactInformation;
using RalreLia.Controls;
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;
using Rg.Plugins.Popup.Services;
using RalreLia.Services;
using Foundation.Anomalies;
using Core.Consumer.Contacts;
using Core.Consumer.P2P.Recipients;

namespace RalreLia.SendMoney.Views
{
    public partial class SendMoneyAddEditContactPage : ContentPage
    {
        private SendMoney.ViewModels.SendMoneyAddEditContactViewModel _vm;
        private SendMoneyClient client;

        public event ContactInfoUpdatedEventHandler ContactInfoUpdated;

        //Fired when the contact information was updated
        protected virtual void OnContactInfoUpdated(ContactInfoUpdatedEventArg e)
        {
            // The event is raised only when at least one handler is subscribed.
            if (ContactInfoUpdated != null)
            {
                ContactInfoUpdated(this, e);
            }
        }

        /// <summary>
        /// Private and never reassigned here, so every phone number this page submits carries these
        /// line and usage types.
        /// </summary>
        private string _LineType = PreferencesResources.PhoneTypeMobileText;
        private string _UsageType = PreferencesResources.PhoneUsagePersonalText;

        public SendMoneyAddEditContactPage()
        {
            // With the back button hidden, the toolbar cancel command is the way off this page, so
            // the unsaved-changes check applies.
            NavigationPage.SetHasBackButton(this, false);

            InitializeComponent();

            toolBarItem.Command = new Helpers.AsyncCommand(CancelCommandExecuted);
            // The as-cast leaves _vm null if the binding context is any other type, and every
            // handler below dereferences it.
            _vm = this.BindingContext as SendMoney.ViewModels.SendMoneyAddEditContactViewModel;
            client = new SendMoneyClient(this);
        }

        private async Task CancelCommandExecuted()
        {
            // Unsaved edits first ask for confirmation; accepting that dialog leaves the same way
            // as the unmodified branch.
            if (_vm.IsModified)
            {
                var cancelDialog = new CancelAddEmailPage(AppResources.SendMoneyAddContactCancelText);
                cancelDialog.Accepted += CancelAddContactPageDialog_Accepted;
                await Helpers.PushPopupSYMEREX.PushPopupAsyncSYMEREX(cancelDialog);
            }
            else
            {
                await ReturnToSender(new ContactInfoUpdateMessage(false));
            }
        }

        private void CancelAddContactPageDialog_Accepted(object o, SytadorDialogEventArgs e)
        {
            ReturnToSender(new ContactInfoUpdateMessage(false));
        }

        private async Task ReturnToSender(ContactInfoUpdateMessage bSignal)
        {
            // The event fires before the pop, so listeners get the message while this page is
            // still on the navigation stack.
            OnContactInfoUpdated(new ContactInfoUpdatedEventArg(bSignal));
            await Navigation.PopAsync(false);
        }

        public void RadioButton_DeliveryMethod_StateChanged(object sender, Syncfusion.XForms.Buttons.StateChangedEventArgs e)
        {
            string status = ((Syncfusion.XForms.Buttons.SfRadioButton)sender).Text;

            // Unchecked transitions are ignored, so only the newly selected button switches the
            // visible fields.
            if (e.IsChecked.GetValueOrDefault(false))
            {
                // The choice is made by the button's text: any text other than the mobile phone
                // label selects email.
                if (status.Equals(AppResources.SendMoneyMobilePhoneNumberText))
                {
                    _vm.IsMobilePhonesVisible = true;
                    _vm.IsEMailsVisible = false;
                }
                else
                {
                    _vm.IsMobilePhonesVisible = false;
                    _vm.IsEMailsVisible = true;
                }
                _vm.IsModified = true;
            }
        }


        private void SendAndCloseButtonClicked(object sender, EventArgs e)
        {
            bool isValid = _vm.VerifyInput();

            if (!isValid)
            {
                // The notification flags follow which delivery method is visible.
                var recipentCreation = new RecipientCreation()
                {
                    GivenName = _vm.FirstNameText,
                    Surname = _vm.LastNameText,
                    SendEmailNotifications = _vm.IsEMailsVisible,
                    EmailAddress = _vm.EMailText,
                    SendSmsNotifications = _vm.IsMobilePhonesVisible,
                    DefaultSecurityQuestion = _vm.SecurityQuestionText,
                    DefaultSecurityAnswer = _vm.SecurityAnswerText
                };
                // A phone is attached only for the mobile method, always with the country code
                // USA.
                if (_vm.IsMobilePhonesVisible)
                    recipentCreation.Phone = new PhoneNumberUpdate()
                    {
                        LineType = _LineType,
                        UsageType = _UsageType,
                        Number = _vm.PhoneNumberDigits,
                        CountryCode = "USA"
                    };

                client.CreateRecipient(ProcessCreateRecipient, recipentCreation, ProcessCreateRecipientError, false);
            }
        }

        private Task ProcessCreateRecipientError(Services.ApiCore<IRecipient, RecipientAnomaly> message, RecipientAnomaly response)
        {

            Anomaly anomaly = response;

            if (anomaly.Anomalies != null)
            {
                // The error is shown under the field of the chosen delivery method; only the first
                // detail is used, so the list must hold at least one entry and be an IList.
                if (_vm.IsEMailsVisible)
                    _vm.EMailErrorText = ((IList<IAnomalyDetail>)anomaly.Anomalies)[0].Description;
                else
                    _vm.PhoneNumberErrorText = ((IList<IAnomalyDetail>)anomaly.Anomalies)[0].Description;
            }
            else
            {
                DisplayAlert("Error for Service Layer", "Unexpected Error", "Sorry");
            }
            // Returns an already completed task, since nothing here is awaited.
            return Task.Delay(0);

        }

        private Task ProcessCreateRecipient(Services.ApiCore<IRecipient, RecipientAnomaly> message, IRecipient response)
        {
            // On success the toast title and text travel to the listener in the update message.
            return ReturnToSender(new ContactInfoUpdateMessage()
            {
                ToastMessage = AppResources.SendMoneyContactSavedToastMessageText,
                ToastTitle = AppResources.SendMoneyContactAddedToastHeaderText
            });
        }
    }
}
