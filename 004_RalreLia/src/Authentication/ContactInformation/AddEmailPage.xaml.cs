/*
 * Drives a modal page that adds, edits or deletes one customer email address. The constructor
 * picks create or edit mode by whether an existing address is passed, gives that mode to the view
 * model bound in XAML, and wires the toolbar cancel command. Save builds a creation or update
 * model from the trimmed view model fields and passes it to ContactInfoClient with success and
 * failure callbacks. Delete goes through a confirmation popup first. Success and cancel paths all
 * end in ReturnToSender, while failures stay on the page as a popup or inline error.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using RalreLia.Controls;
using RalreLia.CustomRenderers;
using RalreLia.Helpers;
using RalreLia.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalreLia.Authentication.ContactInformation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddEmailPage : ContentPage
    {
        AddEmailViewModel _vm;
        ContactInfoClient client;
        /// <summary>
        /// Address being edited; null means create mode, and this choice later selects both the API
        /// call on save and the toast text on success.
        /// </summary>
        Core.Contacts.vNext.IEmailAddress _CustomerEmailAddress;

        /// <summary>
        /// Only loads the XAML; the client and view model are set up solely by the other
        /// constructor.
        /// </summary>
        public AddEmailPage()
        {
            InitializeComponent();            
        }
        public AddEmailPage(EmailCount _numEmail, Core.Contacts.vNext.IEmailAddress _customerEmailAddress = null)
        {
            InitializeComponent();            
            client = new ContactInfoClient(this);
            // Read only after InitializeComponent has loaded the page's XAML.
            _vm = BindingContext as AddEmailViewModel;
            _vm.SetEmailEditState(_numEmail, _customerEmailAddress);
            this.toolBarItem.Command = new Helpers.AsyncCommand(() => CancelCommandExecuted());
            _CustomerEmailAddress = _customerEmailAddress;
            // Detaches delete unless an existing address is given and the count is Multiple_Email,
            // e.g. editing the customer's only address (any other count) or creating one (null)
            // leaves deletion unwired.
            if (_customerEmailAddress == null || (_customerEmailAddress != null && _numEmail != EmailCount.Multiple_Email))
            {
                DeleteButton.BlockingClicked -= DeleteEmailButtonClick;
            }
        }
        private async Task CancelCommandExecuted()
        {
            // Unsaved edits need confirmation through a popup, whose Accepted handler does the
            // same return as the else branch.
            if (_vm.IsModified )
            {
                var CancelAddEmailPageDialog = new CancelAddEmailPage();
                CancelAddEmailPageDialog.Accepted += CancelAddEmailPageDialog_Accepted;
                await PushPopupSYMEREX.PushPopupAsyncSYMEREX(CancelAddEmailPageDialog);
            }
            else
            {
                await ReturnToSender(new ContactInfoUpdateMessage(false));
            }
        }
        private async void CancelAddEmailPageDialog_Accepted(object o, SytadorDialogEventArgs e)
        {
            await ReturnToSender(new ContactInfoUpdateMessage(false));
        }

        private async Task ReturnToSender(ContactInfoUpdateMessage bSignal)
        {
            // The event is raised before the modal is popped, so listeners receive the message
            // while this page is still on the stack.
            OnContactInfoUpdated(new ContactInfoUpdatedEventArg(bSignal));
            await Navigation.PopModalAsync(App.IsAnimationEnabled);
        }

        public event ContactInfoUpdatedEventHandler ContactInfoUpdated;
        protected virtual void OnContactInfoUpdated(ContactInfoUpdatedEventArg e)
        {
            ContactInfoUpdated?.Invoke(this, e);
        }

        public async void SaveEmailButtonClick(object sender, EventArgs e)
        {
            if (_vm.IsEmailEnteredValid())
            {
                // Same callbacks serve both modes; EmailAddressOperationComplete tells them apart
                // again by checking this field.
                if (_CustomerEmailAddress == null)
                {
                    // Null-conditional trims keep a null field null rather than throwing.
                    var model = new Bank.Online.Contacts.EmailAddressCreation
                    {
                        Address = _vm.EMailAddressText?.Trim(),
                        Tag = _vm.EMailNickNameText?.Trim(),
                        IsPrimary = _vm.checkBoxState
                    };

                    await client.CreateEmailAddress(EmailAddressOperationComplete, model, AddEmailFailure);
                }
                else
                {
                    var model = new Bank.Online.Contacts.EmailAddressUpdate
                    {
                        Id = _CustomerEmailAddress.Id,
                        Address = _vm.EMailAddressText?.Trim(),
                        Tag = _vm.EMailNickNameText?.Trim(),
                        IsPrimary = _vm.checkBoxState
                    };

                    await client.UpdateEmailAddress(EmailAddressOperationComplete, model, AddEmailFailure);
                }
            }           
        }
        private Task AddEmailFailure(RalreLia.Services.ApiCore<Core.Contacts.vNext.IEmailAddress, Core.Contacts.vNext.EmailAddressAnomaly> message, Core.Contacts.vNext.IEmailAddress response)
        {
            // The failure payload is treated as an Anomaly carrying a list of coded entries.
            var Anomaly = response as Foundation.Anomalies.Anomaly;
            // Only the first entry is checked: a "conflict" code shows a popup with its
            // description instead of marking the field invalid.
            if (Anomaly.Anomalies != null && Anomaly.Anomalies.Any() && Anomaly.Anomalies[0].Code.Equals("conflict"))
            {
                PushPopupSYMEREX.PushPopupAsyncSYMEREX(new EmailAlreadyExistPage(Anomaly.Anomalies[0].Description));
            }
            else
            {
                // Any other failure puts the first description, or null when the list is empty or
                // missing, under the email field.
                _vm.EmailErrorText = Anomaly.Anomalies?.FirstOrDefault()?.Description;
                _vm.IsEmailInValid = true;
            }

            return Task.CompletedTask;
        }
        public async void DeleteEmailButtonClick(object sender, EventArgs e)
        {
            var ConfirmDeleteEmailDialog = new ConfirmDeleteEmailPage(_CustomerEmailAddress);
            ConfirmDeleteEmailDialog.Accepted += ConfirmDeleteEmailPageDialog_Accepted;
            await PushPopupSYMEREX.PushPopupAsyncSYMEREX(ConfirmDeleteEmailDialog);
        }
        private async void ConfirmDeleteEmailPageDialog_Accepted(object o, SytadorDialogEventArgs e)
        {
            // Deletes by the Id of the address passed at construction, reusing AddEmailFailure for
            // errors.
            await client.DeleteEmailAddress(EmailAddressDeleteOperationComplete, _CustomerEmailAddress.Id, AddEmailFailure);
        }

        private async Task EmailAddressOperationComplete(RalreLia.Services.ApiCore<Core.Contacts.vNext.IEmailAddress, Core.Contacts.vNext.EmailAddressAnomaly> message, Core.Contacts.vNext.IEmailAddress response)
        {
            var _pendingMessage = new ContactInfoUpdateMessage();
            
            // Creation gets a verification toast naming the address returned by the server; an
            // update gets a fixed confirmation text.
            if (_CustomerEmailAddress == null)
            {
                _pendingMessage.ToastTitle = PreferencesResources.EmailVerificationToastTitle;
                _pendingMessage.ToastMessage = string.Format(PreferencesResources.EmailVerificationToastMessage, response.Address);
            }
            else
            {
                _pendingMessage.ToastTitle = PreferencesResources.EmailUpdatedToastTitleText;
                _pendingMessage.ToastMessage = PreferencesResources.EmailUpdatedToastMessageText;
            }
            
            await ReturnToSender(_pendingMessage);
        }
        private async Task EmailAddressDeleteOperationComplete(RalreLia.Services.ApiCore<Core.Contacts.vNext.IEmailAddress, Core.Contacts.vNext.EmailAddressAnomaly> message, Core.Contacts.vNext.IEmailAddress response)
        {
            // Deletion success always closes the page with the deleted-email toast, ignoring the
            // response.
            var _pendingMessage = new ContactInfoUpdateMessage
            {
                ToastTitle = PreferencesResources.EmailDeletedToastTitleText,
                ToastMessage = PreferencesResources.EmailDeletedToastMessageText
            };

            await ReturnToSender(_pendingMessage);
        }
    }
}
