/*
 * Shows a confirmation dialog for cancelling one scheduled bill payment occurrence. Confirming
 * sends a cancel request built from the selected payment through BillPayClient, whose callback
 * raises the accepted event and closes the dialog. Declining raises the canceled event and closes
 * it without a request.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RalreLia.Controls;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Animations;
using Bank.Online.Payments;

namespace RalreLia.BillPay
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BillPayCancelDialogPage : SytadorDialogPage
    {
        /// <summary>
        /// Set only by the two-argument constructor and null otherwise.
        /// </summary>
        private readonly BillPaymentsModel listItemSelected;

        public BillPayCancelDialogPage()
        {
            InitializeComponent();
        }

        public BillPayCancelDialogPage(string sMessage, BillPaymentsModel _listItemSelected)
        {
            InitializeComponent();

            listItemSelected = _listItemSelected;
            bodyText.Text = sMessage;
        }

        /// <summary>
        /// With no selected payment, the tap sends nothing and the dialog stays open.
        /// </summary>
        public async void Handle_Tapped(object sender, EventArgs e)
        {
            if (this.listItemSelected != null)
            {
                // The scope limits cancellation to this single occurrence, identified by its id
                // and nonce.
                var request = new PaymentCancelRequest()
                {
                    Id = this.listItemSelected.OccurranceId,
                    Nonce = this.listItemSelected.OccurrenceNonce,
                    Scope = PaymentMaintenanceScope.Occurrence
                };
                var client = new BillPayClient(this);
                await client.CancelPayment(request, this.UpdateConfirmation);
            }
        }

        public void CancelHandle_Tapped(object sender, EventArgs e)
        {
            this.OnCanceled(new SytadorDialogEventArgs(string.Empty));
            this.CloseUp();
        }

        /// <summary>
        /// Does not read the response or message, so any callback leads to accepted and close.
        /// </summary>
        internal void UpdateConfirmation(Services.Api<PaymentCancelResponse> message, PaymentCancelResponse response)
        {
            this.OnAccepted(new SytadorDialogEventArgs(string.Empty));
            this.CloseUp();
        }
    }
}
