/*
 * Holds the display text for one receive transaction opened from the history. Unlike the
 * confirmation view model, every value is read from the pending transaction passed to the
 * constructor, including the tracking number, the date and the message, so nothing here depends on
 * SessionCache. The constructor sets every property once. Each setter ignores a value that is
 * ordinal-equal to the current one and raises PropertyChanged for its own name, and the message
 * setter also notifies the derived visibility flag. There is no toolbar override, so the base
 * class's cancel dialog and back navigation apply.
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
    public class ReceiveMoneyHistoryViewModel : BaseWesternUnionViewModel
    {
        #region Properties

        #region TrackingNumber
        private string _tracking;
        public string TrackingNumber
        {
            get { return _tracking; }
            set
            {
                // The ordinal comparison treats a change of letter case as a real change, so a
                // notification is raised.
                if (string.Equals(_tracking, value, StringComparison.Ordinal))
                {
                    return;
                }
                _tracking = value;
                OnPropertyChanged("TrackingNumber");
            }
        }
        #endregion

        #region TransactionDate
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
        #endregion

        #region ReceiverName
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
        #endregion

        #region ReceiverAddress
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
        #endregion

        #region Account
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
        #endregion

        #region SenderName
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
        #endregion

        #region SenderCityStateZip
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
        #endregion

        #region SendingAmountText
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
        #endregion

        #region ReceivingAmountText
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
        #endregion

        #region PersonalMessageText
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
                // The visibility flag is computed from this text, so it is notified alongside it.
                // Bindings then show or hide the message section in the same update.
                OnPropertyChanged("IsPersonalMessageStackVisible");
                OnPropertyChanged("PersonalMessageText");
            }
        }

        /// <summary>
        /// True only when the message has at least one non-whitespace character. A null, empty or
        /// blank message hides the section.
        /// </summary>
        public bool IsPersonalMessageStackVisible
        {
            get { return !String.IsNullOrWhiteSpace(PersonalMessageText); }
        }
        #endregion

        /// <summary>
        /// Set only in the constructor, which reads every displayed value from it.
        /// </summary>
        private WUPendingReceiveTransaction pendingTrans;
        #endregion

        #region Constructor
        /// <summary>
        /// Works with any pending transaction handed in, so it can show older entries without a
        /// current session transfer.
        /// </summary>
        public ReceiveMoneyHistoryViewModel(INavigation nav, WUPendingReceiveTransaction _pendingReceiveTransaction) : base(nav)
        {
            pendingTrans = _pendingReceiveTransaction;
            // The tracking number uses the pending transaction's MTCNNumber, prefixed with the
            // localized label and a colon.
            TrackingNumber = $"{WesternUnionResources.TrackingNumber}: {pendingTrans.MTCNNumber}";
            // The stored date is converted to the device's local time before its default string
            // form is inserted after the label.
            TransactionDate = $"{WesternUnionResources.TransactionDate}: {pendingTrans.Date.ToLocalTime()}";
            ReceiverName = pendingTrans.ReceiverName;
            ReceiverAddress = pendingTrans.ReceiverAddress;
            SenderName = pendingTrans.SenderName;
            SenderCityStateZip = pendingTrans.SenderCityStateZip;
            Account = pendingTrans.AccountNamewMask;
            // Each amount is the CurrencyFormatter output, a space, and then the matching currency
            // from the pending transaction.
            SendingAmountText = $"{CurrencyFormatter.ToCurrency(pendingTrans.Amount, false, false)} {pendingTrans.SendingCurrency}";
            ReceivingAmountText = $"{CurrencyFormatter.ToCurrency(pendingTrans.ReceiverAmount, false, false)} {pendingTrans.ReceivingCurrency}";
            // Setting the message last also updates IsPersonalMessageStackVisible through its
            // setter.
            PersonalMessageText = pendingTrans.Message;
        }
        #endregion
    }
}
