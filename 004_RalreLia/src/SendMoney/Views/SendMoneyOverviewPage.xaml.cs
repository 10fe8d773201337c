/*
 * Loads the user's recent send-money recipients when the page first appears and shows toast
 * messages passed back from the contact add/edit page. The constructor takes the view model from
 * the XAML binding context, wires the navigation menu and creates the toast helper and client.
 * OnAppearing keeps asking for recent recipients until a successful response sets the one-time
 * flag. A contact update stores its message and then either reloads recipients, whose success
 * handler shows the toast, or shows the toast straight away.
 */
using System;
using System.Threading.Tasks;
using RalreLia.Config;
using RalreLia.Helpers;
using Xamarin.Forms;

namespace RalreLia.SendMoney.Views
{
    public partial class SendMoneyOverviewPage : global::RalreLia.Helpers.BaseTopLevelPage
    {
		private global::RalreLia.SendMoney.Views.SendMoneyOverviewViewModel _vm;
        private SendMoneyClient client;
        /// <summary>
        /// Only the success handler sets this. A failed fetch leaves it false, so the next
        /// OnAppearing tries again.
        /// </summary>
        private bool bDoneOneTimeOnly;

        private global::RalreLia.Config.ToastHelper toastHelper;
        /// <summary>
        /// Holds the message from the last contact update, and ShowToast reads it after each
        /// recipient reload.
        /// </summary>
        private global::RalreLia.Authentication.ContactInformation.ContactInfoUpdateMessage toastMessageInfo;
        

        public SendMoneyOverviewPage()
        {
            Xamarin.Forms.NavigationPage.SetBackButtonTitle(this, AppResources.StandardBackButtonText);
            InitializeComponent();
            // The binding context comes from InitializeComponent. If it is not this view model
            // type, the cast yields null and the next line throws.
            _vm = BindingContext as SendMoneyOverviewViewModel;
            _vm.SetNavigation(this.Navigation);
            var nav = new RalreLia.Helpers.NavigationMenu(this, this.navigationGrid, this.navigationDrawer);
            this.toolBar.Command = new Command(nav.ShowMenu);

            toastHelper = new ToastHelper();
            client = new SendMoneyClient(this);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (!bDoneOneTimeOnly)
            {
                client.GetRecentRecipients(ProcessRecentRecipients, ProcessRecentRecipentsError, false);
            }
        }

        private Task ProcessRecentRecipentsError(RalreLia.Services.ApiCore<Core.Consumer.P2P.Recipients.IRecipientPage, Core.Consumer.P2P.Recipients.RecipientPageAnomaly> message, Core.Consumer.P2P.Recipients.RecipientPageAnomaly response)
        {
            return Task.Delay(0);
        }

        private async Task ProcessRecentRecipients(RalreLia.Services.ApiCore<global::Core.Consumer.P2P.Recipients.IRecipientPage, global::Core.Consumer.P2P.Recipients.RecipientPageAnomaly> message, Core.Consumer.P2P.Recipients.IRecipientPage response)
        {
            bDoneOneTimeOnly = true;

            // On the first load the message is normally null, so no toast appears. After a contact
            // update that asked for a refresh, the toast appears here once the reload finishes.
            await ShowToast();
        }

        private Task ProcessAllRecipentsError(RalreLia.Services.ApiCore<Core.Consumer.P2P.Recipients.IRecipientPage, Core.Consumer.P2P.Recipients.RecipientPageAnomaly> message, Core.Consumer.P2P.Recipients.RecipientPageAnomaly response)
        {
            return Task.Delay(0);
        }

        private Task ProcessAllRecipients(RalreLia.Services.ApiCore<Core.Consumer.P2P.Recipients.IRecipientPage, Core.Consumer.P2P.Recipients.RecipientPageAnomaly> message, Core.Consumer.P2P.Recipients.IRecipientPage response)
        {
            return Task.Delay(0);
        }

        private void NewContact_TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            var contactView = new SendMoneyAddEditContactPage();
            // Clearing the message first stops a toast from an earlier edit from reappearing after
            // this page returns.
            toastMessageInfo = null;
            contactView.ContactInfoUpdated += ContactPage_ContactInfoUpdated;
            Navigation.PushAsyncSingle(contactView, App.IsAnimationEnabled);
        }

        private async void ContactPage_ContactInfoUpdated(object sender, Authentication.ContactInformation.ContactInfoUpdatedEventArg e)
        {
            toastMessageInfo = e.Message;
            // With RefreshData set, the toast waits for the recipient reload instead of appearing
            // before it.
            if (toastMessageInfo.RefreshData)
            {
                await client.GetRecentRecipients(ProcessRecentRecipients, ProcessRecentRecipentsError, false);
            }
            else
            {
                await ShowToast();
            }
        }

        private async Task ShowToast()
        {
            // Shows a toast only when a message exists and its ShowToastMessage flag is set.
            if (toastMessageInfo != null && toastMessageInfo.ShowToastMessage)
            {
                await toastHelper.ShowToast(toastMessageInfo.ToastTitle, toastMessageInfo.ToastMessage, 3.5);
            }
        }
    }
}
