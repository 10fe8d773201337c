/*
 * Shows the user's email addresses and phone numbers as two sections, each rebuilt from a list
 * that the client fetches. On the first appearance it fetches emails, and the email callback then
 * fetches phones once and sets the one-time flag. Each row gets commands that open edit or
 * verification pages or call the client. Those pages report back through ContactInfoUpdated, which
 * either triggers a refetch or shows a toast. toastMessageInfo is shared state: user actions clear
 * it, update handlers set it, and each section rebuild shows it through ShowToast.
 */
using System;
using Xamarin.Forms;
using System.Threading.Tasks;
using RalreLia.Config;
using RalreLia.Helpers;
using RalreLia.Services;
using RalreLia.CustomRenderers;
using Bank.Online.Contacts;
using Core.Contacts.vNext;
using Xamarin.Forms.Xaml;

namespace RalreLia.Authentication.ContactInformation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContactInfoLandingPage : BaseTopLevelPage
    {
        /// <summary>
        /// Last fetched collections; ResendVerification updates _emails in place before
        /// re-rendering instead of refetching.
        /// </summary>
        private IEmailAddressCollection _emails;
        private IPhoneNumberCollection _phones;
        ContactInfoLandingViewModel _vm;
        ContactInfoClient client;
        ToastHelper toastHelper;
        /// <summary>
        /// Derived from the last fetched counts and passed to the add/edit pages.
        /// </summary>
        EmailCount numEmails;
        PhoneCount numPhones;
        /// <summary>
        /// Toast to show after the next list rebuild; null means none is pending.
        /// </summary>
        private ContactInfoUpdateMessage toastMessageInfo;

        public ContactInfoLandingPage()
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, AppResources.StandardBackButtonText);
            NavigationMenu menu = new NavigationMenu(this, navigationGrid, navigationDrawer);
            toolBar.Command = new Command(menu.ShowMenu);
            // The XAML must set a ContactInfoLandingViewModel as BindingContext, because the "as"
            // cast yields null otherwise and SetNavigation is called on the result directly.
            _vm = BindingContext as ContactInfoLandingViewModel;
            _vm.SetNavigation(Navigation);
            toastHelper = new ToastHelper();
            client = new ContactInfoClient(this);
        }

        /// <summary>
        /// Stays false until the first phone fetch has completed inside the email callback, so an
        /// appearance before then fetches emails again.
        /// </summary>
        bool bDoneOneTimeOnly = false; // there are a couple of funcitons we only want to do once when swtiching pages since they get processed over and over as tabs are changed.
        protected async override void OnAppearing()
        {
            base.OnAppearing();

            // Once the flag is set, later appearances do no fetch; refreshes come only from the
            // update handlers and verification callbacks.
            if (!bDoneOneTimeOnly)
            {
                // get the email list
                await client.GetEmailAddresses(ListEmailAddresses);
            }
        }

        /// <summary>
        /// Callback given to GetEmailAddresses. It classifies the count, starts rendering, and on
        /// the first run chains the phone fetch. The render task is returned as the inner task
        /// rather than awaited here.
        /// </summary>
        private async Task<Task> ListEmailAddresses(ApiCore<IEmailAddressCollection, EmailAddressCollectionAnomaly> message, IEmailAddressCollection response)
        {
            _emails = response;

            // A null collection is treated like an empty one: null or 0 items gives No_Email, 1
            // gives One_Email, and for example 3 gives Multiple_Email.
            if (null == _emails || 0 == _emails.Count)
            {
                numEmails = EmailCount.No_Email;
            }
            else if (1 == _emails.Count)
            {
                numEmails = EmailCount.One_Email;
            }
            else
            {
                numEmails = EmailCount.Multiple_Email;
            }

            // Must follow the count classification, because the renderer reads numEmails to decide
            // whether to iterate _emails.
            var status = this.ListEmailAddresses();

            // on the first time get the SMS list
            if (!bDoneOneTimeOnly)
            {
                // get the SMS list
                await client.GetSMSNumbers(ListPhoneNumbers);
                // Set only after the phone fetch is awaited, so phones are loaded once per page
                // instance.
                bDoneOneTimeOnly = true;
            }

            return status;
        }

        /// <summary>
        /// Builds a fresh email section and swaps it in whole, so repeated calls never duplicate
        /// rows.
        /// </summary>
        private async Task ListEmailAddresses()
        {
            StackLayout emailStackLayout = new StackLayout() { Orientation = StackOrientation.Vertical, Margin = 0, Spacing = 0, BackgroundColor = Constants.White, AutomationId = AutomationLabelResources.ContactInformationLandingEmailText };

            if (EmailCount.No_Email == numEmails)
            {
                emailStackLayout.Children.Add(new AppLabel()
                {
                    Margin = new Thickness(20),
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    Text = PreferencesResources.NoEMailsText
                });
            }
            else
            {
                // numEmails is only One or Multiple when _emails held at least one item at its
                // last count, so _emails is non-null here.
                foreach (IEmailAddress addr in _emails)
                {
                    EMailStackView view = new EMailStackView
                    {
                        IsPrimary = addr.IsPrimary ?? false,
                        IsVerified = addr.VerifiedOn.HasValue,
                        EmailAddress = addr.Address,
                        EmailNickname = addr.Tag,
                        AutomationId = AutomationLabelResources.EmailAddressReturnedToTest,
                    };

                    // Each command captures its own addr, so editing a row opens the page for that
                    // row's address. The pending toast is cleared so a stale message is not shown
                    // after returning.
                    view.EditCommand = new AsyncCommand(async () =>
                    {
                        toastMessageInfo = null;

                        AddEmailPage page = new AddEmailPage(numEmails, addr);
                        page.ContactInfoUpdated += EmailPage_ContactInfoUpdated;
                        await Navigation.PushModalAsyncSingle(new NavigationPage(page), App.IsAnimationEnabled);
                    });
                    // Only unverified addresses get a verify action; verified rows leave
                    // VerifyCommand unset.
                    if (!view.IsVerified)
                    {
                        view.VerifyCommand = new AsyncCommand(async () =>
                        {
                            toastMessageInfo = null;

                            await client.ResendEmailAddressVerification(ResendVerification, addr.Id);
                        });
                    }

                    emailStackLayout.Children.Add(view);
                }
            }

            // Clearing first keeps exactly one email layout in the container.
            ListofEmail.Children.Clear();
            ListofEmail.Children.Add(emailStackLayout);

            await ShowToast();
        }

        /// <summary>
        /// Callback given to GetSMSNumbers. It counts, renders and shows any pending toast in one
        /// pass, and it is called again on each phone refresh.
        /// </summary>
        private async Task<Task> ListPhoneNumbers(ApiCore<IPhoneNumberCollection, PhoneNumberCollectionAnomaly> message, IPhoneNumberCollection response)
        {
            StackLayout mobileStackLayout = new StackLayout() { Orientation = StackOrientation.Vertical, Margin = 0, Spacing = 0, BackgroundColor = Constants.White, AutomationId = AutomationLabelResources.ContactInformationLandingPhoneText };

            _phones = response;

            if (null == _phones || 0 == _phones.Count)
            {
                numPhones = PhoneCount.No_Phone;
            }
            else if (1 == _phones.Count)
            {
                numPhones = PhoneCount.One_Phone;
            }
            else
            {
                numPhones = PhoneCount.Multiple_Phone;
            }

            if (null == _phones || 0 == _phones.Count)
            {
                mobileStackLayout.Children.Add(new AppLabel()
                {
                    Margin = new Thickness(20),
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    Text = PreferencesResources.NoPhoneNumbersText
                });
            }
            else
            {
                foreach (IPhoneNumber addr in _phones)
                {
                    // Any LineType other than Mobile is labelled with the landline text.
                    PhoneStackView view = new PhoneStackView
                    {
                        IsPrimary = addr.IsPrimary ?? false,
                        IsVerified = addr.VerifiedOn.HasValue,
                        IsSMSEnabled = addr.IsSMSEligible ?? false,
                        PhoneNumber = addr.FormattedNumber,
                        PhoneNickname = addr.Tag,
                        AutomationId = AutomationLabelResources.EmailAddressReturnedToTest,
                        PhoneType = addr.LineType == PhoneLineType.Mobile ? PreferencesResources.PhoneTypeMobileText : PreferencesResources.PhoneTypeLandlineText,
                    };

                    view.EditCommand = new AsyncCommand(async () =>
                    {
                        toastMessageInfo = null;

                        AddPhonePage page = new AddPhonePage(numPhones, addr);
                        page.ContactInfoUpdated += PhonePage_ContactInfoUpdated;
                        await Navigation.PushAsyncSingle(page, App.IsAnimationEnabled);
                    });
                    // The SMS enable action is offered only for numbers that are unverified and
                    // SMS-eligible; it leads to VerifyCodeSent.
                    if (!view.IsVerified && view.IsSMSEnabled)
                    {
                        view.SMSEnableCommand = new AsyncCommand(async () =>
                        {
                            toastMessageInfo = null;
                            await client.EnableSMSNumber(VerifyCodeSent, addr.Id);
                        });
                    }

                    mobileStackLayout.Children.Add(view);
                }
            }

            ListofPhones.Children.Clear();
            ListofPhones.Children.Add(mobileStackLayout);

            await ShowToast();

            // All work is awaited above, so the returned inner task is already complete.
            return Task.CompletedTask;
        }

        /// <summary>
        /// Shows the pending toast only when one is set and its ShowToastMessage flag is true; the
        /// message stays set after showing.
        /// </summary>
        private async Task ShowToast()
        {
            if (null != toastMessageInfo && toastMessageInfo.ShowToastMessage)
            {
                await toastHelper.ShowToast(toastMessageInfo.ToastTitle, toastMessageInfo.ToastMessage, 3.5);
            }
        }

        /// <summary>
        /// Callback for EnableSMSNumber. It opens the code entry page for the returned number and
        /// listens for acceptance.
        /// </summary>
        private async Task VerifyCodeSent(ApiCore<IPhoneNumber, PhoneNumberAnomaly> message, IPhoneNumber response)
        {
            VerifySMSPage page = new VerifySMSPage(response);
            page.Accepted += VerifySMS_Accepted;
            await Navigation.PushAsyncSingle(page, App.IsAnimationEnabled);
        }

        private async void VerifySMS_Accepted(Object o, VerifySMSEventArgs e)
        {
            // A non-blank message counts as success. The phone list is refetched first, then the
            // toast is built from the message.
            if (false == string.IsNullOrWhiteSpace(e.Message))
            {
                // success
                await client.GetSMSNumbers(ListPhoneNumbers);
                await toastHelper.ShowToast(SecurityResources.EnableSMSToastTitleText, String.Format(PreferencesResources.EnableSMSToastMessageText, e.Message), 3.5);
            }
        }

        /// <summary>
        /// Callback for ResendEmailAddressVerification. A verified response updates the cached
        /// collection and re-renders; otherwise it shows a "verification sent" toast, rate-limited
        /// per address.
        /// </summary>
        Task ResendVerification(ApiCore<IEmailAddress, EmailAddressAnomaly> message, IEmailAddress response)
        {
            // verified so get the updated list
            if (response.VerifiedOn.HasValue)
            {
                // Replaces the entry in the cached collection, so the rebuild reflects the new
                // verified state without a fetch.
                _emails.Update(response);
                return this.ListEmailAddresses();
            }

            // No verified on means still unverified but it has been resent which implies it is verifying still.
            if (String.Equals(_lastVerifyFor, response.Id))
            {
                // Suppresses repeat toasts for the same id within 5 seconds. For example, a toast
                // at t=0s for id A means a second response at t=3s shows nothing, while one at
                // t=6s shows again.
                if (_lastVerifyToast.GetValueOrDefault(DateTime.MinValue).AddSeconds(5) > DateTime.UtcNow)
                {
                    return Task.CompletedTask;
                }
            }

            _lastVerifyToast = DateTime.UtcNow;
            _lastVerifyFor = response.Id;

            var message2 = String.Format(PreferencesResources.EmailVerificationToastMessage, response.Address);
            return toastHelper.ShowToast(PreferencesResources.EmailVerificationToastTitle, message2, 3.5);
        }

        /// <summary>
        /// Static, so the throttle is shared across all instances of this page, not reset per page.
        /// </summary>
        static DateTime? _lastVerifyToast;
        static string _lastVerifyFor;

        /// <summary>
        /// Opens the email page with null in place of an existing address; the navigation call is
        /// not awaited.
        /// </summary>
        public void AddEmailButtonClick(object sender, EventArgs e)
        {
            toastMessageInfo = null;

            AddEmailPage page = new AddEmailPage(numEmails, null);
            page.ContactInfoUpdated += EmailPage_ContactInfoUpdated;
            Navigation.PushModalAsyncSingle(new NavigationPage(page), App.IsAnimationEnabled);
        }

        /// <summary>
        /// e.Message is dereferenced without a check, so the page raising this event must supply
        /// it. When RefreshData is true, the toast is shown by the list rebuild that follows the
        /// fetch.
        /// </summary>
        private async void EmailPage_ContactInfoUpdated(object sender, ContactInfoUpdatedEventArg e)
        {
            toastMessageInfo = e.Message;

            if (toastMessageInfo.RefreshData)
            {
                await client.GetEmailAddresses(ListEmailAddresses);
            }
            else
            {
                await ShowToast();
            }
        }

        public void AddPhoneNumberButtonClick(object sender, EventArgs e)
        {
            toastMessageInfo = null;

            AddPhonePage page = new AddPhonePage(numPhones, null);
            page.ContactInfoUpdated += PhonePage_ContactInfoUpdated;
            Navigation.PushAsyncSingle(page, App.IsAnimationEnabled);
        }

        /// <summary>
        /// Unlike the email handler, a message without RefreshData is stored here but not shown.
        /// </summary>
        private async void PhonePage_ContactInfoUpdated(object sender, ContactInfoUpdatedEventArg e)
        {
            toastMessageInfo = e.Message;

            if (toastMessageInfo.RefreshData)
            {
                await client.GetSMSNumbers(ListPhoneNumbers);
            }
        }
    }
}
