/*
 * Lets the user add a new phone number or edit an existing one, including its line type, usage
 * type, nickname, primary flag and country dialing code, and saves it through ContactInfoClient.
 * On first appearance the page loads the dialing codes, which preselect the country. The radio
 * buttons and the country picker then update the fields that are sent on save. Every API result
 * comes back in a callback: a successful save either opens the SMS offer and verification pages or
 * returns at once, and a failure shows a popup. Each exit raises ContactInfoUpdated with a
 * ContactInfoUpdateMessage and then pops the page.
 */
using Bank.Online.Contacts;
using Bank.Online.Geography;
using Core.Contacts;
using Core.Contacts.vNext;
using Rg.Plugins.Popup.Pages;
using Syncfusion.XForms.Buttons;
using System;
using System.Linq;
using System.Threading.Tasks;
using RalreLia.Authentication.Offers;
using RalreLia.Controls;
using RalreLia.Helpers;
using RalreLia.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalreLia.Authentication.ContactInformation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddPhonePage : ContentPage
    {
        private AddPhoneViewModel _vm;
        public event ContactInfoUpdatedEventHandler ContactInfoUpdated;
        protected virtual void OnContactInfoUpdated(ContactInfoUpdatedEventArg e)
        {
            ContactInfoUpdated?.Invoke(this, e);
        }
        /// <summary>
        /// Country code sent with create and update; starts as "USA" and is replaced by the loaded
        /// dialing-code entry or by the user's pick in the country selection page.
        /// </summary>
        private String code = "USA";
        private ContactInfoClient client;
        private IPhoneNumber _CustomerPhoneNumber;
        private ICountryDialingCode _SelectedDialingCode;
        private ICountryDialingCodeCollection data;
        /// <summary>
        /// Holds the text of the checked radio button, and this string is sent as Line_Type, so the
        /// default uses the same resource text as the mobile button.
        /// </summary>
        private string _LineType = PreferencesResources.PhoneTypeMobileText;
        private string _UsageType = PreferencesResources.PhoneUsagePersonalText;
        private IPhoneNumber _UpdatedCustomerPhoneNumber;
        /// <summary>
        /// Guards OnAppearing so dialing codes load once, even though the page reappears after
        /// pushed pages such as the country picker are popped.
        /// </summary>
        private bool bFirst = false;
        private RalreLia.Authentication.Offers.EnableSMSOfferPage SMSPage;

        /// <summary>
        /// Shared result message: save fills in the toast text, and VerifySMS_Accepted may later
        /// overwrite it before it is returned.
        /// </summary>
        private ContactInfoUpdateMessage infoMessage = new ContactInfoUpdateMessage();

        /// <summary>
        /// Loads only the XAML layout, leaving client and _vm unassigned.
        /// </summary>
        public AddPhonePage() 
        {
            InitializeComponent();
        }

        public AddPhonePage(PhoneCount _numPhone, IPhoneNumber _customerPhoneNumber = null)
        {
            NavigationPage.SetHasBackButton(this, false);
            InitializeComponent();
            client = new ContactInfoClient(this);
            
            // Read after InitializeComponent has loaded the page's XAML.
            _vm = BindingContext as AddPhoneViewModel;
            if (_customerPhoneNumber != null)
            {
                // For an existing number the radio buttons start from its stored line and usage
                // types; for a new one they keep their XAML defaults.
                mobile.IsChecked = _customerPhoneNumber.LineType == PhoneLineType.Mobile;
                landline.IsChecked = _customerPhoneNumber.LineType == PhoneLineType.Landline;

                personal.IsChecked = _customerPhoneNumber.UsageType == ContactUsageType.Personal;
                business.IsChecked = _customerPhoneNumber.UsageType == ContactUsageType.Business;
            }
            _vm.SetPhoneEditState(_numPhone, _customerPhoneNumber);
            toolBarItem.Command = new AsyncCommand(CancelCommandExecuted);
            _CustomerPhoneNumber = _customerPhoneNumber;

            // The delete handler is detached when there is no existing number or when the count is
            // not Multiple_Phone, so in those cases clicking delete starts no deletion.
            if (_customerPhoneNumber == null || (_customerPhoneNumber != null && _numPhone != PhoneCount.Multiple_Phone))
            {
                DeleteButton.BlockingClicked -= DeletePhoneButtonClick;
            }
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (!bFirst)
            {
                bFirst = true;
                // The result is delivered to GetCountryDialingCodes as a callback rather than
                // returned.
                await client.GetCountryDialingCodes(GetCountryDialingCodes);
            }
        }

        private Task GetCountryDialingCodes(ApiCore<ICountryDialingCodeCollection, CountryDialingCodeCollectionAnomaly> message, ICountryDialingCodeCollection response)
        {
            // IsModified is saved here and restored at the end, so loading the defaults leaves the
            // flag as it was before the load, whatever the view-model setters do.
            bool bStore = _vm.IsModified;
            data = response;
            // set default country code
            code = _CustomerPhoneNumber == null ? "USA" : _CustomerPhoneNumber.Country.Code;

            if (response != null && response.Count > 0)
            {
                // Picks the first loaded entry whose Code matches: "USA" for a new number, the
                // stored country for an existing one.
                _SelectedDialingCode = response.Where(c => c.Code == code).First();
                _vm.PhoneCountryDialingCodeText = _SelectedDialingCode.Name;
                code = _SelectedDialingCode.Code;
                _vm.SelectedDialingCode = _SelectedDialingCode;
                // The prompt placeholder is shown only when the country defines a display format;
                // otherwise the placeholder is empty.
                _vm.PhoneNumberPlaceholderText = string.IsNullOrWhiteSpace(_SelectedDialingCode.Display_Format)? string.Empty: PreferencesResources.PhoneNumberPromptText;
            }
            _vm.IsModified = bStore;
            return Task.CompletedTask;
        }

        public async void SavePhoneButtonClick(object sender, EventArgs e)
        {
            // Nothing is sent unless the view model accepts the entered number. A null existing
            // number means create, otherwise update by Id.
            if (_vm.IsPhoneNumberEnteredValid())
            {
                if (_CustomerPhoneNumber == null)
                {
                    PhoneNumberCreation createPhone = new PhoneNumberCreation()
                    {
                        Number = _vm.PhoneNumberTextDigits?.Trim(),
                        Tag = _vm.PhoneNickNameText?.Trim(), //doing trim becuase we might be passing empty space only
                        IsPrimary = _vm.checkBoxState,
                        Country_Code = code,
                        Line_Type = _LineType,
                        Usage_Type = _UsageType
                    };

                    // Success goes to PhoneNumberOperationComplete and failure to AddPhoneFailure,
                    // the same pair as for an update.
                    await client.CreatePhoneNumber(PhoneNumberOperationComplete, createPhone, AddPhoneFailure);
                }
                else
                {
                    PhoneNumberUpdate updatePhone = new PhoneNumberUpdate()
                    {
                        Id = _CustomerPhoneNumber.Id,
                        Number = _vm.PhoneNumberTextDigits?.Trim(),
                        Tag = _vm.PhoneNickNameText?.Trim(), //doing trim becuase we might be passing empty space only
                        IsPrimary = _vm.checkBoxState,
                        Country_Code = code,
                        Line_Type = _LineType,
                        Usage_Type = _UsageType
                    };

                    await client.UpdatePhoneNumber(PhoneNumberOperationComplete, updatePhone, AddPhoneFailure);
                }
            }
            
        }

        private async Task CancelCommandExecuted()
        {
            // Unchanged pages close at once; changed ones first ask for confirmation, with the
            // wording chosen by add versus edit.
            if (_vm.IsModified)
            {
                var popup = new CancelAddEmailPage(_CustomerPhoneNumber == null ? PreferencesResources.PhoneNotAddedText : PreferencesResources.PhoneNotUpdatedText);
                popup.Accepted += CancelAddPhonePageDialog_Accepted;
                await PushPopupSYMEREX.PushPopupAsyncSYMEREX(popup);
            }
            else
            {
                await ReturnToSender(new ContactInfoUpdateMessage(false));
            }
        }

        private async void CancelAddPhonePageDialog_Accepted(object o, SytadorDialogEventArgs e)
        {
            await ReturnToSender(new ContactInfoUpdateMessage(false));
        }

        /// <summary>
        /// Listeners are notified before the page is popped, so they receive the message while this
        /// page is still on the stack.
        /// </summary>
        private async Task ReturnToSender(ContactInfoUpdateMessage bSignal)
        {
            OnContactInfoUpdated(new ContactInfoUpdatedEventArg(bSignal));
            await Navigation.PopAsync(false);
        }

        /// <summary>
        /// Also used as the failure callback for deletion. A first anomaly with code "conflict"
        /// shows the already-exists popup; any other case shows an invalid-request popup with the
        /// first anomaly's description, or empty text.
        /// </summary>
        private Task AddPhoneFailure(ApiCore<IPhoneNumber, PhoneNumberAnomaly> message, IPhoneNumber response)
        {
            var anomaly = (Foundation.Anomalies.Anomaly)response;
            if (anomaly.Anomalies != null && anomaly.Anomalies.Count > 0 && anomaly.Anomalies[0].Code.Equals("conflict"))
            {
                PushPopupSYMEREX.PushPopupAsyncSYMEREX(new EmailAlreadyExistPage(PreferencesResources.PhoneNumberAlreadyExistsTitleText, PreferencesResources.PhoneNumberExistsMessageText) );
            }
            else
            {
                PushPopupSYMEREX.PushPopupAsyncSYMEREX(new EmailAlreadyExistPage(PreferencesResources.InvalidRequestTitleText, anomaly.Anomalies?.FirstOrDefault()?.Description ?? string.Empty));
            }
            return Task.CompletedTask;
        }

        public async void DeletePhoneButtonClick(object sender, EventArgs e)
        {
            var popup = new ConfirmDeletePhonePage(_CustomerPhoneNumber);
            popup.Accepted += ConfirmDeletePhonePageDialog_Accepted;
            await PushPopupSYMEREX.PushPopupAsyncSYMEREX(popup);
        }

        private async void ConfirmDeletePhonePageDialog_Accepted(object o, SytadorDialogEventArgs e)
        {
            // Runs only after the user accepts the confirmation popup opened by
            // DeletePhoneButtonClick.
            await client.DeletePhoneNumber(PhoneNumberDeleteOperationComplete, _CustomerPhoneNumber.Id, AddPhoneFailure);
        }

        private async Task PhoneNumberOperationComplete(ApiCore<IPhoneNumber, PhoneNumberAnomaly> message, IPhoneNumber response)
        {
            bool bShowToast = false;
            bool bNewCreation = false;
            bool bPrimaryPhoneChange = false;
            bool bMobilePhoneChange = false;

            if (_CustomerPhoneNumber == null)
            {
                infoMessage.ToastTitle = PreferencesResources.PhoneAddedToastTitleText;
                infoMessage.ToastMessage = PreferencesResources.PhoneAddedToastMessageText;
                bNewCreation = true;
            }
            else
            {
                // Counts as a number change when the digits or the country differ. For example,
                // the same digits moved from one country to another give true.
                bMobilePhoneChange = !_CustomerPhoneNumber.Number.Equals(response.Number) || !(_CustomerPhoneNumber.Country.Code == response.Country.Code);
                // only change event for Mobile line
                bPrimaryPhoneChange = (_CustomerPhoneNumber.LineType != response.LineType) && (response.LineType == PhoneLineType.Mobile);
                // For an edit, the toast shows when the number changed or when the primary flag,
                // line type, usage type or tag differs. If none of these changed, the message asks
                // for neither a refresh nor a toast.
                bShowToast = bMobilePhoneChange ||
                            (!bMobilePhoneChange && (!(_CustomerPhoneNumber.IsPrimary == response.IsPrimary) ||
                            !(_CustomerPhoneNumber.LineType == response.LineType) ||
                            !(_CustomerPhoneNumber.UsageType == response.UsageType) || (_CustomerPhoneNumber.Tag != response.Tag)));
                if (!bShowToast)
                {
                    infoMessage.RefreshData = false;
                    infoMessage.ShowToastMessage = false;
                }
                else
                {
                    infoMessage.ToastTitle = PreferencesResources.PhoneUpdatedToastTitleText;
                    infoMessage.ToastMessage = PreferencesResources.PhoneUpdatedToastMessageText;
                }
            }
            bool bDisplayPopup = false;

            _UpdatedCustomerPhoneNumber = response;
            // Because bDisplayPopup is set only from the three change flags, an unverified number
            // alone never opens the offer. For example, an SMS-eligible number whose line type
            // changed from landline to mobile opens it, while a tag-only edit returns directly.
            if ((response.IsSMSEligible == true) 
                && (!response.VerifiedOn.HasValue 
                    || bNewCreation || bMobilePhoneChange
                    || bPrimaryPhoneChange))
            {
                bDisplayPopup = bNewCreation || bMobilePhoneChange || bPrimaryPhoneChange;
            }

            if (bDisplayPopup)
            {
                // The first argument tells the offer page whether this was a new number, and the
                // second passes whether a toast is due.
                SMSPage = new EnableSMSOfferPage(_CustomerPhoneNumber == null, bShowToast);
                SMSPage.Accepted += SMSPage_Accepted;
                await Navigation.PushAsyncSingle(SMSPage, App.IsAnimationEnabled);
            }
            else
            {
                await ReturnToSender(infoMessage);
            }

        }


        private async Task PhoneNumberDeleteOperationComplete(ApiCore<IPhoneNumber, PhoneNumberAnomaly> message, IPhoneNumber response)
        {
            ContactInfoUpdateMessage msg = new ContactInfoUpdateMessage(){
                ToastTitle = PreferencesResources.PhoneDeletedToastTitleText,
                ToastMessage = PreferencesResources.PhoneDeletedToastMessageText
            };
            await ReturnToSender(msg);
        }


        private async void SMSPage_Accepted(object o, EnableSMSOfferEventArgs e)
        {
            // The offer page is popped first, so the next step starts from this page.
            await SMSPage.Navigation.PopAsync(false);
            if (!e.Accepted)
            {
                // Declining returns a message built with false that still asks the caller to
                // refresh, since the save has already succeeded.
                ContactInfoUpdateMessage msg = new ContactInfoUpdateMessage(false)
                {
                    RefreshData = true
                };
                await ReturnToSender(msg); 
            }
            else
            {
                // Uses the id from the save response, which is also the only id available for a
                // newly created number; success continues in VerifyCodeSent.
                await client.EnableSMSNumber(VerifyCodeSent, _UpdatedCustomerPhoneNumber.Id);
            }
        }
       
        private async Task VerifyCodeSent(ApiCore<IPhoneNumber, PhoneNumberAnomaly> message, IPhoneNumber response)
        {
            // Opens the verification page for the returned number; its result comes back through
            // VerifySMS_Accepted.
            VerifySMSPage verify = new VerifySMSPage(response);
            verify.Accepted += VerifySMS_Accepted;
            await Navigation.PushAsyncSingle(verify, App.IsAnimationEnabled);
        }

        private async void VerifySMS_Accepted(object o, VerifySMSEventArgs e)
        {
            // A non-blank result is formatted into the shared message's toast; otherwise the toast
            // is turned off, while the text set at save time stays in place.
            if (!string.IsNullOrWhiteSpace(e.Message))
            {
                infoMessage.ToastMessage = string.Format(PreferencesResources.EnableSMSToastMessageText, e.Message);
                infoMessage.ToastTitle = SecurityResources.EnableSMSToastTitleText;
            }
            else
            {
                infoMessage.ShowToastMessage = false;
            }
            await ReturnToSender(infoMessage);
        }

        /// <summary>
        /// Any state change marks the page modified, but only the newly checked button's text
        /// replaces _LineType, so unchecking the old button has no effect on it.
        /// </summary>
        public void RadioButton_LineType_StateChanged(object sender, StateChangedEventArgs e)
        {
            _vm.IsModified = true;
            if (e.IsChecked.GetValueOrDefault(false))
            {
                _LineType = (sender as SfRadioButton).Text;
            }
        }
        public void RadioButton_UsageType_StateChanged(object sender, StateChangedEventArgs e)
        {
            _vm.IsModified = true;
            if (e.IsChecked.GetValueOrDefault(false))
            {
                _UsageType = (sender as SfRadioButton).Text;
            }
        }

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Does nothing until the dialing codes have loaded, because the picker needs the list.
            if (data != null)
            {
                var page = new CountryCodeSelectionPage(data, _vm.PhoneCountryDialingCodeText);
                // The chosen country updates both the code sent on save and the view-model
                // display, applying the same placeholder rule as the initial load.
                page.CountryCodeSelected += (object senderx, CountryCodeSelectedEventArg ex) => { code = ex.SelectedCountryCode.Code; _vm.SelectedDialingCode = ex.SelectedCountryCode; _vm.PhoneCountryDialingCodeText = ex.SelectedCountryCode.Name; _vm.PhoneNumberPlaceholderText = string.IsNullOrWhiteSpace(ex.SelectedCountryCode.Display_Format) ? string.Empty : PreferencesResources.PhoneNumberPromptText; };
                await Navigation.PushAsyncSingle(page, App.IsAnimationEnabled);
            }
        }
    }
}
