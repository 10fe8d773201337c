/*
 * Holds the display text for the confirmation shown after a money transfer has been received. The
 * constructor fills every property once. The tracking number, the completion time and the personal
 * message come from the receive transfer stored in SessionCache, while the names, address, masked
 * account, amounts and currencies come from the pending transaction passed in. Each setter ignores
 * a value that is ordinal-equal to the current one and raises PropertyChanged for its own name.
 * The toolbar action here ends the flow by resetting the session and returning to the root page,
 * rather than showing the base class's cancel dialog.
 */
using Bank.Online.WesternUnion;
using System;
using RalreLia.Controls;
using RalreLia.CustomRenderers;
using RalreLia.Services;
using RalreLia.WesternUnion.Views;
using Xamarin.Forms;


namespace RalreLia.WesternUnion.ViewModels
{
    public class ReceiveMoneyConfirmViewModel : BaseWesternUnionViewModel
    {
        /// <summary>
        /// Set only in the constructor, which reads the pending transaction's fields from it.
        /// </summary>
        private WUPendingReceiveTransaction pendingTrans;
        #region Properties

        private string _tracking;
        public string TrackingNumber
        {
            get { return _tracking; }
            set
            {
                // The comparison is ordinal, so a value that differs only in letter case still
                // counts as a change and raises a notification.
                if (string.Equals(_tracking, value, StringComparison.Ordinal))
                {
                    return;
                }
                _tracking = value;
                OnPropertyChanged("TrackingNumber");
            }
        }

        private string _transactionDate;
        public string TransactionDate
        {
            get { return _transactionDate; }
            set
            {
                if (string.Equals(_transactionDate, value, StringComparison.Ordinal))
                {
                    return;
                }
                _transactionDate = value;
                OnPropertyChanged("TransactionDate");
            }
        }

        private string _receiverName;
        public string ReceiverName
        {
            get { return _receiverName; }
            set
            {
                if (string.Equals(_receiverName, value, StringComparison.Ordinal))
                {
                    return;
                }
                _receiverName = value;
                OnPropertyChanged("ReceiverName");
            }
        }

        private string _receiverAddress;
        public string ReceiverAddress
        {
            get { return _receiverAddress; }
            set
            {
                if (string.Equals(_receiverAddress, value, StringComparison.Ordinal))
                {
                    return;
                }
                _receiverAddress = value;
                OnPropertyChanged("ReceiverAddress");
            }
        }

        private string _account;
        public string Account
        {
            get { return _account; }
            set
            {
                if (string.Equals(_account, value, StringComparison.Ordinal))
                {
                    return;
                }
                _account = value;
                OnPropertyChanged("Account");
            }
        }

        private string _sendersName;
        public string SenderName
        {
            get { return _sendersName; }
            set
            {
                if (string.Equals(_sendersName, value, StringComparison.Ordinal))
                {
                    return;
                }
                _sendersName = value;
                OnPropertyChanged("SenderName");
            }
        }

        private string _sendersCityStateZip;
        public string SenderCityStateZip
        {
            get { return _sendersCityStateZip; }
            set
            {
                if (string.Equals(_sendersCityStateZip, value, StringComparison.Ordinal))
                {
                    return;
                }
                _sendersCityStateZip = value;
                OnPropertyChanged("SenderCityStateZip");
            }
        }

        private string _sendingAmount;
        public string SendingAmountText
        {
            get { return _sendingAmount; }
            set
            {
                if (string.Equals(_sendingAmount, value, StringComparison.Ordinal))
                {
                    return;
                }
                _sendingAmount = value;
                OnPropertyChanged("SendingAmountText");
            }
        }

        private string _receivingAmount;
        public string ReceivingAmountText
        {
            get { return _receivingAmount; }
            set
            {
                if (string.Equals(_receivingAmount, value, StringComparison.Ordinal))
                {
                    return;
                }
                _receivingAmount = value;
                OnPropertyChanged("ReceivingAmountText");
            }
        }

        /// <summary>
        /// Backing text for the optional message section. Null or blank text keeps that section
        /// hidden.
        /// </summary>
        private string _personalMessage;
        public string PersonalMessageText
        {
            get { return _personalMessage; }
            set
            {
                if (string.Equals(_personalMessage, value, StringComparison.Ordinal))
                {
                    return;
                }
                _personalMessage = value;
                // The visibility flag is notified as well, because it is computed from this text
                // and has no setter of its own to raise the change.
                OnPropertyChanged("IsPersonalMessageStackVisible");
                OnPropertyChanged("PersonalMessageText");
            }
        }

        /// <summary>
        /// True only when the text has at least one non-whitespace character. A null, empty or
        /// all-blank message hides the section.
        /// </summary>
        public bool IsPersonalMessageStackVisible
        {
            get { return !String.IsNullOrWhiteSpace(PersonalMessageText); }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Requires SessionCache.WUReceiveMoneyTransfer to hold a transfer, because its Transfer is
        /// read before anything else.
        /// </summary>
        public ReceiveMoneyConfirmViewModel(INavigation nav, WUPendingReceiveTransaction _pendingTrans) : base(nav)
        {
            var receiveTrans = SessionCache.WUReceiveMoneyTransfer.Transfer;
            pendingTrans = _pendingTrans;

            // The tracking number and date come from the completed transfer, not the pending one.
            // Completed is converted to the device's local time and then formatted with its
            // default string form.
            TrackingNumber = $"{WesternUnionResources.TrackingNumber}: {receiveTrans.MTCN}";
            TransactionDate = $"{WesternUnionResources.TransactionDate}: {receiveTrans.Completed.ToLocalTime()}";
            ReceiverName = pendingTrans.ReceiverName;
            ReceiverAddress = pendingTrans.ReceiverAddress;
            SenderName = pendingTrans.SenderName;
            SenderCityStateZip = pendingTrans.SenderCityStateZip;
            Account = pendingTrans.AccountNamewMask;
            // Each amount is the CurrencyFormatter output followed by a space and the matching
            // currency from the pending transaction.
            SendingAmountText = $"{CurrencyFormatter.ToCurrency(pendingTrans.Amount, false, false)} {pendingTrans.SendingCurrency}";
            ReceivingAmountText = $"{CurrencyFormatter.ToCurrency(pendingTrans.ReceiverAmount, false, false)} {pendingTrans.ReceivingCurrency}";
            // The message comes from the completed transfer. Setting it also updates
            // IsPersonalMessageStackVisible.
            PersonalMessageText = receiveTrans.Message;
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Replaces the base class's cancel confirmation. ReInit clears the cached transaction and
        /// marks it complete before the stack pops to its root, so the next Western Union visit
        /// starts fresh.
        /// </summary>
        public async override void Toolbar_Clicked(object sender, EventArgs e)
        {
            ReInit();
            await _nav.PopToRootAsync();
        }
        #endregion
    }
}
