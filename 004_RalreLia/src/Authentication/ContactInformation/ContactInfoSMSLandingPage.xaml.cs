/*
 * Shows the user's SMS-eligible phone numbers in two groups: enabled numbers, which have a
 * verification time, and eligible numbers that are not yet verified. Each fetch through the
 * contact-info client hands its result to ListPhoneNumbers, which resets both groups to "none"
 * placeholder labels and then adds one row per matching phone. Enabling a number asks the client
 * to send a code and then pushes a verification page, while disabling opens a confirmation popup.
 * When either page raises Accepted, the list is fetched again and a toast reports the outcome.
 */
namespace RalreLia.Authentication.ContactInformation
{
    using Core.Contacts.vNext;
    using Enterprise;
    using FFImageLoading;
    using FFImageLoading.Transformations;
    using Rg.Plugins.Popup.Pages;
    using Syncfusion.XForms.Buttons;
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using RalreLia.Config;
    using RalreLia.Controls;
    using RalreLia.CustomRenderers;
    using RalreLia.Helpers;
    using RalreLia.Services;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContactInfoSMSLandingPage : ContentPage
    {
        IPhoneNumberCollection _phones;

        ContactInfoSMSLandingViewModel _vm;
        ContactInfoClient client;

        ToastHelper toastHelper;

        public ContactInfoSMSLandingPage()
        {
            NavigationPage.SetHasBackButton(this, false);
            InitializeComponent();

            // Get the instance of the VM used for this page.
            _vm = BindingContext as ContactInfoSMSLandingViewModel;
            _vm.SetNavigation(Navigation);

            toastHelper = new ToastHelper();

            client = new ContactInfoClient(this);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, so the lists are rebuilt whenever the page becomes visible
            // again.
            await client.GetSMSNumbers(ListPhoneNumbers, null, false);
        }

        void NoEnabledSMSPhone()
        {
            EnabledSMSPhones.Children.Clear();
            EnabledSMSPhones.Children.Add(new AppLabel { Margin = 20, HorizontalOptions = LayoutOptions.StartAndExpand, Text = SecurityResources.NoPhoneNumbersEnabledText });
        }

        void NoEligibleSMSPhones()
        {
            EligibleSMSPhones.Children.Clear();
            EligibleSMSPhones.Children.Add(new AppLabel { Margin = 20, HorizontalOptions = LayoutOptions.StartAndExpand, Text = SecurityResources.NoPhoneNumbersEligibleText });
        }

        private Task ListPhoneNumbers(ApiCore<IPhoneNumberCollection, PhoneNumberCollectionAnomaly> message, IPhoneNumberCollection response)
        {
            _phones = response;
            // Both placeholders go in first, so a null or empty response leaves a "no numbers"
            // message in each group.
            NoEnabledSMSPhone();
            NoEligibleSMSPhones();
            if (_phones == null || _phones.Count == 0)
            {
                return Task.CompletedTask;
            }
            // Phones that are not SMS-eligible appear in neither group; if none are eligible, both
            // placeholders stay.
            var validPhoneSMSEligible = _phones.Where(c => c.IsSMSEligible == true);
            if (validPhoneSMSEligible == null || validPhoneSMSEligible.Count() == 0)
            {
                return Task.CompletedTask;
            }
            // A phone counts as enabled when VerifiedOn is set. For example, three eligible phones
            // with one verified give one enabled row and two eligible rows, and each placeholder
            // is cleared only when its group has rows.
            var validPhoneNumbersEnabled = validPhoneSMSEligible.Where(c => c.VerifiedOn != null);
            if (validPhoneNumbersEnabled.Count() > 0)
            {
                EnabledSMSPhones.Children.Clear();
                foreach (IPhoneNumber phone in validPhoneNumbersEnabled)
                {
                    EnabledSMSPhones.Children.Add(new SMSStackView
                    {
                        IsVerified = true,
                        PhoneNumber = phone.FormattedNumber,
                        EnabledOnDate = string.Format(SecurityResources.EnabledOnText, phone.VerifiedOn.Value.ToString("MM/dd/yy") + " at " + phone.VerifiedOn.Value.ToString("hh:mm:ss tt")),
                        DisableCommand = new AsyncCommand(async () =>
                        {
                            DisableSMSPage contactPopup = new DisableSMSPage(phone);
                            // Each popup gets its own subscription, so accepting it refreshes the
                            // list and shows the disable toast.
                            contactPopup.Accepted += DisableSMS_Accepted;
                            await PushPopupSYMEREX.PushPopupAsyncSYMEREX(contactPopup);
                        })
                    });
                }
            }

            var validPhoneNumbersEligible = validPhoneSMSEligible.Where(c => c.VerifiedOn == null);
            if (validPhoneNumbersEligible.Count() > 0)
            {
                EligibleSMSPhones.Children.Clear();
                foreach (IPhoneNumber phone in validPhoneNumbersEligible)
                {
                    EligibleSMSPhones.Children.Add(new SMSStackView
                    {
                        IsVerified = false,
                        PhoneNumber = phone.FormattedNumber,
                        EnabledOnDate = string.Empty,
                        EnableCommand = new AsyncCommand(async () =>
                        {
                            // The foreach variable is captured separately for each iteration, so
                            // each row's command sends its own phone's Id.
                            await client.EnableSMSNumber(VerifyCodeSent, phone.Id, null);
                        })
                    });
                }
            }

            return Task.CompletedTask;
        }

        private async Task VerifyCodeSent(ApiCore<IPhoneNumber, PhoneNumberAnomaly> message, IPhoneNumber response)
        {
            // The phone returned by the enable call is passed to the verification page.
            VerifySMSPage newPage = new VerifySMSPage(response);
            newPage.Accepted += VerifySMS_Accepted;
            await Navigation.PushAsyncSingle(newPage, App.IsAnimationEnabled);
        }

        async void VerifySMS_Accepted(object o, VerifySMSEventArgs e)
        {
            // The list is reloaded before the toast so the newly verified number moves into the
            // enabled group.
            await client.GetSMSNumbers(ListPhoneNumbers, null, false);
            // A toast appears only when the verification result carries a non-blank message.
            if (!string.IsNullOrWhiteSpace(e.Message))
            {
                string toastMessage = SecurityResources.EnableSMSToastMessageText + " " + e.Message;
                await toastHelper.ShowToast(SecurityResources.EnableSMSToastTitleText, toastMessage, 3.5);
            }
        }

        async void DisableSMS_Accepted(object o, SytadorDialogEventArgs e)
        {
            await client.GetSMSNumbers(ListPhoneNumbers, null, false);
            // Unlike the enable path, this toast is shown even when the message is empty.
            string toastMessage = SecurityResources.DisableSMSToastMessageText + " " + e.Message;
            await toastHelper.ShowToast(SecurityResources.DisableSMSToastTitleText, toastMessage, 3.5);
        }
    }
}
