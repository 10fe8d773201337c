/*
 * Shows the send-money overview and loads the recent recipients through SendMoneyClient, passing
 * success and error handlers that it calls back. Opening the new-contact page subscribes to that
 * page's ContactInfoUpdated event, and the event's message is kept in toastMessageInfo. That
 * message either triggers a fresh recipient fetch, whose success handler shows the toast, or is
 * shown as a toast at once.
 */
using RalreLia.Helpers;
using Xamarin.Forms;
using Syncfusion.SfNavigationDrawer.XForms;
using RalreLia.Config;
using RalreLia.CustomRenderers;
using RalreLia.CustomRenderers.Labels;
using Core.Consumer.P2P.Recipients;
using RalreLia.Services;
using System.Threading.Tasks;
using RalreLia.Authentication.ContactInformation;
using System;

namespace RalreLia.SendMoney
{
    public partial class SendMoneyOverviewPage : BaseTopLevelPage
    {
        private SendMoneyOverviewViewModel _vm;
        private SendMoneyClient client;
        /// <summary>
        /// Set only by a successful recent-recipients response, so OnAppearing requests the list
        /// again on every appearance until one fetch succeeds.
        /// </summary>
        private bool bDoneOneTimeOnly = false;
        private ToastHelper toastHelper;
        /// <summary>
        /// Latest message from the contact page; ShowToast treats null as nothing to show.
        /// </summary>
        ContactInfoUpdateMessage toastMessageInfo;

        public SendMoneyOverviewPage()
        {
            Xamarin.Forms.NavigationPage.SetBackButtonTitle(this, RalreLia.AppResources.StandardBackButtonText);
            InitializeComponent();

            // The view model is read from the binding context after InitializeComponent.
            _vm = this.BindingContext as SendMoneyOverviewViewModel;
            _vm.SetNavigation(this.Navigation);
            NavigationMenu menu = new NavigationMenu(this, this.navigationGrid, this.navigationDrawer);
            this.toolBar.Command = new Command(menu.ShowMenu);

            this.toastHelper = new ToastHelper();

            client = new SendMoneyClient(this);

        }

        /// <summary>
        /// Errors are ignored, so bDoneOneTimeOnly stays false and the next appearance retries.
        /// </summary>
        private async Task ProcessRecentRecipentsError(ApiCore<IRecipientPage, RecipientPageAnomaly> message, RecipientPageAnomaly response)
        {
            await Task.Delay(0);
        }

        private async Task ProcessRecentRecipients(ApiCore<IRecipientPage, RecipientPageAnomaly> message, IRecipientPage response)
        {
            bDoneOneTimeOnly = true;

            await ShowToast();
        }

        private async Task ProcessAllRecipentsError(ApiCore<IRecipientPage, RecipientPageAnomaly> message, RecipientPageAnomaly response)
        {
            await Task.Delay(0);
        }

        private async Task ProcessAllRecipients(ApiCore<IRecipientPage, RecipientPageAnomaly> message, IRecipientPage response)
        {
            await Task.Delay(0);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (!bDoneOneTimeOnly)
            {
                client.GetRecentRecipients(ProcessRecentRecipients, ProcessRecentRecipentsError, false);
            }
        }
        void NewContact_TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            var contactPage = new SendMoneyAddEditContactPage();
            // Clearing the old message keeps a toast from an earlier contact edit from reappearing
            // after a later recipient fetch.
            this.toastMessageInfo = null;
            contactPage.ContactInfoUpdated += ContactPage_ContactInfoUpdated;
            this.Navigation.PushAsyncSingle(contactPage, App.IsAnimationEnabled);
            
        }

        private async void ContactPage_ContactInfoUpdated(object sender, ContactInfoUpdatedEventArg e)
        {
            this.toastMessageInfo = e.Message;

            // With RefreshData the toast waits for the reload, because ProcessRecentRecipients
            // calls ShowToast, and on a failed fetch no toast appears.
            if (this.toastMessageInfo.RefreshData)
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
            // Both a message and its ShowToastMessage flag are required.
            if (this.toastMessageInfo != null && this.toastMessageInfo.ShowToastMessage)
            {
                await this.toastHelper.ShowToast(this.toastMessageInfo.ToastTitle, this.toastMessageInfo.ToastMessage, 3.5);
            }
        }
    }
}
