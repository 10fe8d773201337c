/*
 * Builds the read-only review screen for receiving a money transfer and handles what happens after
 * the receive is confirmed. The constructor fills bindable display strings from two sources: the
 * tracking number and receiver name come from the transfer in SessionCache, and the other fields
 * come from the pending transaction passed in. GetReceiveTransferRequest then reads the same
 * cached transfer for its Id and Nonce. Because of this, SessionCache.WUReceiveMoneyTransfer must
 * be populated before the view model is built. After a completed receive,
 * ConfirmButton_BlockingClicked shows a toast, opens the confirm page and, on Android only,
 * broadcasts a completion message.
 */
using System;
using Xamarin.Forms;
using Bank.Online.WesternUnion;
using RalreLia.Services;
using RalreLia.Config;
using RalreLia.Helpers;
using RalreLia.WesternUnion.Views;

namespace RalreLia.WesternUnion.ViewModels
{
    public class ReceiveMoneyReviewViewModel : BaseWesternUnionViewModel
    {
        /// <summary>
        /// Kept after construction so the same pending transaction can be handed to the confirm
        /// page.
        /// </summary>
        WUPendingReceiveTransaction pendingTrans;
        string trackingNumber;
        public string TrackingNumber
        {
            get => trackingNumber;
            set
            {
                // Every setter in this class follows this pattern: assigning an ordinal-equal
                // value returns early, so PropertyChanged is raised only when the text actually
                // changes.
                if (string.Equals(this.trackingNumber, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.trackingNumber = value;
                this.OnPropertyChanged("TrackingNumber");
            }
        }
        string receiverName;
        public string ReceiverName
        {
            get => receiverName;
            set
            {
                if (string.Equals(this.receiverName, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.receiverName = value;
                this.OnPropertyChanged("ReceiverName");
            }
        }
        string receiverAddress;
        public string ReceiverAddress
        {
            get => receiverAddress;
            set
            {
                if (string.Equals(this.receiverAddress, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.receiverAddress = value;
                this.OnPropertyChanged("ReceiverAddress");
            }
        }
        string account;
        public string Account
        {
            get => account;
            set
            {
                if (string.Equals(this.account, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.account = value;
                this.OnPropertyChanged("Account");
            }
        }
        string senderName;
        public string SenderName
        {
            get => senderName;
            set
            {
                if (string.Equals(this.senderName, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.senderName = value;
                this.OnPropertyChanged("SenderName");
            }
        }
        string senderCityStateZip;
        public string SenderCityStateZip
        {
            get => senderCityStateZip;
            set
            {
                if (string.Equals(this.senderCityStateZip, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.senderCityStateZip = value;
                this.OnPropertyChanged("SenderCityStateZip");
            }
        }
        string sendingAmountText;
        public string SendingAmountText
        {
            get => sendingAmountText;
            set
            {
                if (string.Equals(this.sendingAmountText, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.sendingAmountText = value;
                this.OnPropertyChanged("SendingAmountText");
            }
        }
        string receivingAmountText;
        public string ReceivingAmountText
        {
            get => receivingAmountText;
            set
            {
                if (string.Equals(this.receivingAmountText, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.receivingAmountText = value;
                this.OnPropertyChanged("ReceivingAmountText");
            }
        }

        /// <summary>
        /// pendingTrans is assigned first because the field reads below depend on it; a null
        /// transaction throws at the first pendingTrans access.
        /// </summary>
        public ReceiveMoneyReviewViewModel(INavigation nav, WUPendingReceiveTransaction _pendingReceiveTransaction) : base(nav)
        {
            pendingTrans = _pendingReceiveTransaction;

            // Produces the resource label, a colon and a space, then the MTCN, in the form "label:
            // MTCN".
            TrackingNumber = string.Format("{0}: {1}", WesternUnionResources.TrackingNumber, SessionCache.WUReceiveMoneyTransfer.Transfer.MTCN);
            // Given name and surname are joined with one space; a null part is formatted as empty
            // text.
            ReceiverName = string.Format("{0} {1}", SessionCache.WUReceiveMoneyTransfer.Transfer.Receiver.GivenName, SessionCache.WUReceiveMoneyTransfer.Transfer.Receiver.Surname);
            ReceiverAddress = pendingTrans.ReceiverAddress;
            SenderName = pendingTrans.SenderName;
            SenderCityStateZip = pendingTrans.SenderCityStateZip;
            Account = pendingTrans.AccountNamewMask;

            // The amount goes through CurrencyFormatter.ToCurrency with both flags false, then a
            // space and the currency code follows, giving "formatted-amount code".
            SendingAmountText = string.Format("{0} {1}", CurrencyFormatter.ToCurrency(pendingTrans.Amount, false, false), pendingTrans.SendingCurrency);
            ReceivingAmountText = string.Format("{0} {1}", CurrencyFormatter.ToCurrency(pendingTrans.ReceiverAmount, false, false), pendingTrans.ReceivingCurrency);

        }

        /// <summary>
        /// The cast requires the cached Transfer to be a MoneyTransfer at runtime, otherwise an
        /// InvalidCastException is thrown; the Nonce is taken from the same cached object as the
        /// Id.
        /// </summary>
        public MoneyTransferRequest GetReceiveTransferRequest()
        {
            MoneyTransferRequest moneyTransferRequest = new MoneyTransferRequest
            {
                Id = ((MoneyTransfer)SessionCache.WUReceiveMoneyTransfer.Transfer).Id,
                Nonce = SessionCache.WUReceiveMoneyTransfer.Nonce
            };
            return moneyTransferRequest;
        }

        /// <summary>
        /// Because this is async void, callers cannot await it or catch its exceptions; each step
        /// runs only after the previous awaited task completes.
        /// </summary>
        public async void ConfirmButton_BlockingClicked(CompleteReceiveMoneyTransferResponse response)
        {
            await new ToastHelper().ShowToast(AppResources.ToastSuccess, WesternUnionResources.ReceiveSuccessMessage, 3.5);
            // The confirm page gets the same pending transaction shown on this review screen.
            await _nav.PushAsyncSingle(new ReceiveMoneyConfirmPage(pendingTrans), true);

            // The message is sent only on Android, with this view model as an object sender, so
            // subscribers must use the exact "Transfers Complete" string and an object sender
            // type.
            if (Device.RuntimePlatform == "Android")
                MessagingCenter.Send(this as object, "Transfers Complete");
        }

    }
}
