/*
 * Backs the review-and-send screen of a money transfer. The constructor reads the pending
 * transaction from SenderProfile and the transfer in SessionCache, formats each amount, fee, tax
 * and rate into display text, and decides which sections show. Two agreement checkboxes are each a
 * pair of image-visibility flags that the tap handlers flip together.
 * AgreeAndSendButton_BlockingClicked returns a request only when both boxes are checked; otherwise
 * it fills error texts whose setters also show their labels. After a transfer completes,
 * ShowConfirmation copies totals from the response into the pending transaction and opens the
 * confirmation page.
 */
using Bank.Online.WesternUnion;
using System;
using System.Threading.Tasks;
using RalreLia.Services;
using RalreLia.WesternUnion.Views;
using Xamarin.Forms;
using RalreLia.Helpers;

namespace RalreLia.WesternUnion.ViewModels
{
    public class SendReviewAndSendViewModel : BaseWesternUnionViewModel
    {
        #region Properties
        /// <summary>
        /// Backing field for the transaction under review; it is assigned in the constructor from
        /// SenderProfile.PendingTransaction, and every display string below is built from it.
        /// </summary>
        WUPendingTransaction _pendingTrans;

        public WUPendingTransaction PendingTrans
        {
            get { return _pendingTrans; }
            set
            {
                // Equal values return early, so the view is not told to re-read anything. A new
                // value raises the two derived visibility properties before PendingTrans itself,
                // because their getters read this field.
                if (object.Equals(_pendingTrans, value))
                    return;
                _pendingTrans = value;
                OnPropertyChanged("IsTestQuestionAndAnswerVisible");
                OnPropertyChanged("IsValidIdVisible");
                OnPropertyChanged("PendingTrans");
            }
        }

        /// <summary>
        /// This is computed on each read rather than stored, so PendingTrans and its
        /// ReceiverValidation must be non-null whenever the view binds to it. It is true only when
        /// ValidationName equals the test-question resource text exactly.
        /// </summary>
        public bool IsTestQuestionAndAnswerVisible
        {
            get { return PendingTrans.ReceiverValidation.ValidationName.Equals(WesternUnionResources.ReceiverValidationTestQuestion); }
        }

        /// <summary>
        /// Same pattern as the property above, but it matches the valid-ID resource text; at most
        /// one of the two can be true for a given ValidationName.
        /// </summary>
        public bool IsValidIdVisible
        {
            get { return PendingTrans.ReceiverValidation.ValidationName.Equals(WesternUnionResources.ReceiverValidationHasValidId); }
        }

        /// <summary>
        /// The text properties below all use the same setter. An ordinal comparison skips
        /// assignment and notification when the value is unchanged, and null counts as equal to
        /// null. Each is written once by the constructor.
        /// </summary>
        string _sendingAmountText;

        public string SendingAmountText
        {
            get { return _sendingAmountText; }
            set
            {
                if (string.Equals(_sendingAmountText, value, StringComparison.Ordinal))
                {
                    return;
                }
                _sendingAmountText = value;
                OnPropertyChanged("SendingAmountText");
            }
        }

        string _sendingFeesText;

        public string SendingFeesText
        {
            get { return _sendingFeesText; }
            set
            {
                if (string.Equals(_sendingFeesText, value, StringComparison.Ordinal))
                {
                    return;
                }
                _sendingFeesText = value;
                OnPropertyChanged("SendingFeesText");
            }
        }

        string _sendingTaxesText;

        public string SendingTaxesText
        {
            get { return _sendingTaxesText; }
            set
            {
                if (string.Equals(_sendingTaxesText, value, StringComparison.Ordinal))
                {
                    return;
                }
                _sendingTaxesText = value;
                OnPropertyChanged("SendingTaxesText");
            }
        }

        string _sendingDiscountsText;

        public string SendingDiscountsText
        {
            get { return _sendingDiscountsText; }
            set
            {
                if (string.Equals(_sendingDiscountsText, value, StringComparison.Ordinal))
                {
                    return;
                }
                _sendingDiscountsText = value;
                OnPropertyChanged("SendingDiscountsText");
            }
        }

        string _sendingTotalText;

        public string SendingTotalText
        {
            get { return _sendingTotalText; }
            set
            {
                if (string.Equals(_sendingTotalText, value, StringComparison.Ordinal))
                {
                    return;
                }
                _sendingTotalText = value;
                OnPropertyChanged("SendingTotalText");
            }
        }

        string _exchangeRate;

        public string ExchangeRate
        {
            get { return _exchangeRate; }
            set
            {
                if (string.Equals(_exchangeRate, value, StringComparison.Ordinal))
                {
                    return;
                }
                _exchangeRate = value;
                OnPropertyChanged("ExchangeRate");
            }
        }

        string _receivingAmountText;

        public string ReceivingAmountText
        {
            get { return _receivingAmountText; }
            set
            {
                if (string.Equals(_receivingAmountText, value, StringComparison.Ordinal))
                {
                    return;
                }
                _receivingAmountText = value;
                OnPropertyChanged("ReceivingAmountText");
            }
        }

        string _receivingFeesText;

        public string ReceivingFeesText
        {
            get { return _receivingFeesText; }
            set
            {
                if (string.Equals(_receivingFeesText, value, StringComparison.Ordinal))
                {
                    return;
                }
                _receivingFeesText = value;
                OnPropertyChanged("ReceivingFeesText");
            }
        }

        string _receivingTaxesText;

        public string ReceivingTaxesText
        {
            get { return _receivingTaxesText; }
            set
            {
                if (string.Equals(_receivingTaxesText, value, StringComparison.Ordinal))
                {
                    return;
                }
                _receivingTaxesText = value;
                OnPropertyChanged("ReceivingTaxesText");
            }
        }

        string _receivingTotalText;

        public string ReceivingTotalText
        {
            get { return _receivingTotalText; }
            set
            {
                if (string.Equals(_receivingTotalText, value, StringComparison.Ordinal))
                {
                    return;
                }
                _receivingTotalText = value;
                OnPropertyChanged("ReceivingTotalText");
            }
        }

        string _senderSMSNotify;

        public string SenderSMSNotify
        {
            get { return _senderSMSNotify; }
            set
            {
                if (string.Equals(_senderSMSNotify, value, StringComparison.Ordinal))
                {
                    return;
                }
                _senderSMSNotify = value;
                OnPropertyChanged("SenderSMSNotify");
            }
        }

        string _senderEmailNotify;

        public string SenderEmailNotify
        {
            get { return _senderEmailNotify; }
            set
            {
                if (string.Equals(_senderEmailNotify, value, StringComparison.Ordinal))
                {
                    return;
                }
                _senderEmailNotify = value;
                OnPropertyChanged("SenderEmailNotify");
            }
        }

        string _transferAmountText;

        public string TransferAmountText
        {
            get { return _transferAmountText; }
            set
            {
                if (string.Equals(_transferAmountText, value, StringComparison.Ordinal))
                {
                    return;
                }
                _transferAmountText = value;
                OnPropertyChanged("TransferAmountText");
            }
        }
        string _totalToReceiverText;

        public string TotalToReceiverText
        {
            get { return _totalToReceiverText; }
            set
            {
                if (string.Equals(_totalToReceiverText, value, StringComparison.Ordinal))
                {
                    return;
                }
                _totalToReceiverText = value;
                OnPropertyChanged("TotalToReceiverText");
            }
        }

        /// <summary>
        /// These section flags start true, so each section shows unless the constructor clears it;
        /// the domestic disclosure flag further down starts false and stays hidden unless the
        /// constructor turns it on.
        /// </summary>
        bool _isServiceStackVisible = true;

        public bool IsServiceStackVisible
        {
            get { return _isServiceStackVisible; }
            set
            {
                if (_isServiceStackVisible == value)
                    return;
                _isServiceStackVisible = value;
                OnPropertyChanged(nameof(IsServiceStackVisible));
            }
        }

        bool _isExchangeRateStackVisible = true;

        public bool IsExchangeRateStackVisible
        {
            get { return _isExchangeRateStackVisible; }
            set
            {
                if (_isExchangeRateStackVisible == value)
                    return;
                _isExchangeRateStackVisible = value;
                OnPropertyChanged(nameof(IsExchangeRateStackVisible));
            }
        }

        bool _isReceiverValidationStackVisible = true;

        public bool IsReceiverValidationStackVisible
        {
            get { return _isReceiverValidationStackVisible; }
            set
            {
                if (_isReceiverValidationStackVisible == value)
                    return;
                _isReceiverValidationStackVisible = value;
                OnPropertyChanged(nameof(IsReceiverValidationStackVisible));
            }
        }

        bool _isDomesticDisclosureStackVisible = false;

        public bool IsDomesticDisclosureStackVisible
        {
            get { return _isDomesticDisclosureStackVisible; }
            set
            {
                if (_isDomesticDisclosureStackVisible == value)
                    return;
                _isDomesticDisclosureStackVisible = value;
                OnPropertyChanged(nameof(IsDomesticDisclosureStackVisible));
            }
        }

        /// <summary>
        /// Each agreement checkbox is drawn as two images: this one is the unchecked image, and the
        /// "Selected" flag below is the checked image. The constructor starts them as true/false,
        /// and each tap flips both, so exactly one image shows at a time.
        /// </summary>
        bool _IsHaveReadCheckmarkVisible;

        public bool IsHaveReadCheckmarkVisible
        {
            get { return _IsHaveReadCheckmarkVisible; }
            set
            {
                if (_IsHaveReadCheckmarkVisible == value)
                    return;
                _IsHaveReadCheckmarkVisible = value;
                OnPropertyChanged(nameof(IsHaveReadCheckmarkVisible));
            }
        }

        bool _IsHaveReadSelectedCheckmarkVisible;

        public bool IsHaveReadSelectedCheckmarkVisible
        {
            get { return _IsHaveReadSelectedCheckmarkVisible; }
            set
            {
                if (_IsHaveReadSelectedCheckmarkVisible == value)
                    return;
                _IsHaveReadSelectedCheckmarkVisible = value;
                OnPropertyChanged(nameof(IsHaveReadSelectedCheckmarkVisible));
            }
        }

        /// <summary>
        /// The agreement error label's visibility comes from its text. Setting a non-empty message
        /// also sets IsIHaveReadAndAgreeTextVisible to true, and setting empty or null hides it.
        /// The flag changes before this property's own notification.
        /// </summary>
        string _IHaveReadAndAgreeErrorText;

        public string IHaveReadAndAgreeErrorText
        {
            get { return _IHaveReadAndAgreeErrorText; }
            set
            {
                if (string.Equals(_IHaveReadAndAgreeErrorText, value, StringComparison.Ordinal))
                {
                    return;
                }
                _IHaveReadAndAgreeErrorText = value;
                IsIHaveReadAndAgreeTextVisible = !string.IsNullOrEmpty(_IHaveReadAndAgreeErrorText);
                OnPropertyChanged(nameof(IHaveReadAndAgreeErrorText));
            }
        }

        bool _IsIHaveReadAndAgreeTextVisible = false;

        public bool IsIHaveReadAndAgreeTextVisible
        {
            get { return _IsIHaveReadAndAgreeTextVisible; }
            set
            {
                if (_IsIHaveReadAndAgreeTextVisible == value)
                    return;
                _IsIHaveReadAndAgreeTextVisible = value;
                OnPropertyChanged(nameof(IsIHaveReadAndAgreeTextVisible));
            }
        }

        /// <summary>
        /// This is the unchecked image of the fraud-warning checkbox; it is paired with
        /// IsHaveReadFraudSelectedCheckmarkVisible in the same way as the agreement checkbox above.
        /// </summary>
        bool _IsHaveReadFraudCheckmarkVisible;

        public bool IsHaveReadFraudCheckmarkVisible
        {
            get { return _IsHaveReadFraudCheckmarkVisible; }
            set
            {
                if (_IsHaveReadFraudCheckmarkVisible == value)
                    return;
                _IsHaveReadFraudCheckmarkVisible = value;
                OnPropertyChanged(nameof(IsHaveReadFraudCheckmarkVisible));
            }
        }

        bool _IsHaveReadFraudSelectedCheckmarkVisible;

        public bool IsHaveReadFraudSelectedCheckmarkVisible
        {
            get { return _IsHaveReadFraudSelectedCheckmarkVisible; }
            set
            {
                if (_IsHaveReadFraudSelectedCheckmarkVisible == value)
                    return;
                _IsHaveReadFraudSelectedCheckmarkVisible = value;
                OnPropertyChanged(nameof(IsHaveReadFraudSelectedCheckmarkVisible));
            }
        }

        /// <summary>
        /// Works like IHaveReadAndAgreeErrorText: a non-empty value makes
        /// IsIHaveReadFraudErrorTextVisible true, and an empty value hides it.
        /// </summary>
        string _IHaveReadFraudErrorText;

        public string IHaveReadFraudErrorText
        {
            get { return _IHaveReadFraudErrorText; }
            set
            {
                if (string.Equals(_IHaveReadFraudErrorText, value, StringComparison.Ordinal))
                {
                    return;
                }
                _IHaveReadFraudErrorText = value;
                IsIHaveReadFraudErrorTextVisible = !string.IsNullOrEmpty(_IHaveReadFraudErrorText);
                OnPropertyChanged(nameof(IHaveReadFraudErrorText));
            }
        }

        bool _IsIHaveReadFraudErrorTextVisible = false;

        public bool IsIHaveReadFraudErrorTextVisible
        {
            get { return _IsIHaveReadFraudErrorTextVisible; }
            set
            {
                if (_IsIHaveReadFraudErrorTextVisible == value)
                    return;
                _IsIHaveReadFraudErrorTextVisible = value;
                OnPropertyChanged(nameof(IsIHaveReadFraudErrorTextVisible));
            }
        }

        /// <summary>
        /// This is computed from IsInternational on each read. It gives the domestic wording when
        /// IsInternational is false and the general wording otherwise.
        /// </summary>
        public string ReceiverMayReceiveLess
        {
            get
            {
                return !IsInternational ? WesternUnionResources.ReceiverMayReceiveLessDomestic : WesternUnionResources.ReceiverMayReceiveLess;
            }
        }

        string _otherFeeText;

        public string OtherFeeText
        {
            get { return _otherFeeText; }
            set
            {
                if (string.Equals(_otherFeeText, value, StringComparison.Ordinal))
                {
                    return;
                }
                _otherFeeText = value;
                OnPropertyChanged("OtherFeeText");
            }
        }

        string _taxesText;

        public string TaxesText
        {
            get { return _taxesText; }
            set
            {
                if (string.Equals(_taxesText, value, StringComparison.Ordinal))
                {
                    return;
                }
                _taxesText = value;
                OnPropertyChanged("TaxesText");
            }
        }

        string _exchangeRateText;

        public string ExchangeRateText
        {
            get { return _exchangeRateText; }
            set
            {
                if (string.Equals(_exchangeRateText, value, StringComparison.Ordinal))
                {
                    return;
                }
                _exchangeRateText = value;
                OnPropertyChanged("ExchangeRateText");
            }
        }

        #endregion

        #region Constructor

        public SendReviewAndSendViewModel(INavigation nav) : base(nav)
        {
            // PendingTrans must be set first, because every formatted string below reads from it.
            PendingTrans = SenderProfile.PendingTransaction;

            // Service Details
            SendingAmountText = string.Format("{0} {1}", CurrencyFormatter.ToCurrency(PendingTrans.Amount), PendingTrans.SendingCurrency);

            // Fees and taxes carry an optional plus sign and discounts an optional minus sign via
            // WUHelper, so the sending column reads as amount, additions, deductions and total.
            // Each is followed by the sending currency code.
            SendingFeesText = string.Format("{0} {1}", WUHelper.OptionalPlusSign(PendingTrans.ServiceTypeFee), PendingTrans.SendingCurrency);
            SendingTaxesText = string.Format("{0} {1}", WUHelper.OptionalPlusSign(PendingTrans.Taxes), PendingTrans.SendingCurrency);
            SendingDiscountsText = string.Format("{0} {1}", WUHelper.OptionalMinusSign(PendingTrans.Discounts), PendingTrans.SendingCurrency);

            SendingTotalText = string.Format("{0} {1}", CurrencyFormatter.ToCurrency(PendingTrans.SendingTotal), PendingTrans.SendingCurrency);

            // Recipiant Gets

            ExchangeRate = string.Format("1.00 {0} = {1} {2}", PendingTrans.SendingCurrency, PendingTrans.ExchangeRate.ToString("F4"), PendingTrans.ReceivingCurrency);
            ReceivingAmountText = string.Format("{0} {1}", CurrencyFormatter.ToCurrency(PendingTrans.ReceivingAmount), PendingTrans.ReceivingCurrency);

            // Receiver-side fees and taxes are shown as deductions with the optional minus sign,
            // in the receiving currency.
            ReceivingFeesText = string.Format("{0} {1}", WUHelper.OptionalMinusSign(PendingTrans.ReceivingFees), PendingTrans.ReceivingCurrency);
            ReceivingTaxesText = string.Format("{0} {1}", WUHelper.OptionalMinusSign(PendingTrans.ReceivingTaxes), PendingTrans.ReceivingCurrency);

            ReceivingTotalText = string.Format("{0} {1}", CurrencyFormatter.ToCurrency(PendingTrans.ReceivingTotal), PendingTrans.ReceivingCurrency);

            IsInternational = SessionCache.WUSendMoneyTransfer.Transfer.TxnCorridor != null ? SessionCache.WUSendMoneyTransfer.Transfer?.TxnCorridor.CompareTo("IN-COUNTRY") == 0 ? false : true : SessionCache.WUSendMoneyTransfer.Transfer?.Receiver?.Country?.Codes?.ISO == "US" || SessionCache.WUSendMoneyTransfer.Transfer?.Receiver?.Country?.Codes?.ISOLong == "USA" ? false : true;
            // Fixed-on-send transfers get firm labels, and all others get the "Estimated" label
            // variants. The receiver's country name is compared with the Haiti resource text to
            // pick the special other-fees label.
            if (PendingTrans.IsFixedOnSend)
            {
                ExchangeRateText = WesternUnionResources.ExchangeRate;
                TransferAmountText = WesternUnionResources.TransferAmount;
                OtherFeeText = PendingTrans.Receiver.CountryRegion.Name.Equals(WesternUnionResources.HaitiText) ? WesternUnionResources.HaitiReceiverLabel : WesternUnionResources.OtherFees;
                TaxesText = WesternUnionResources.TransferTaxes;
                TotalToReceiverText = IsInternational ? WesternUnionResources.TotalToReceiver : WesternUnionResources.TotalToReceiverDomestic;
            }
            else
            {
                ExchangeRateText = WesternUnionResources.EstimatedExchangeRate;
                TransferAmountText = WesternUnionResources.EstimatedTransferAmount;
                OtherFeeText = PendingTrans.Receiver.CountryRegion.Name.Equals(WesternUnionResources.HaitiText) ? WesternUnionResources.EstimatedHaitiReceiverLabel : WesternUnionResources.EstimatedOtherFees;
                TaxesText = WesternUnionResources.EstimatedTransferTaxes;
                TotalToReceiverText = WesternUnionResources.EstimatedTotalToReceiver;
            }
            // A null QuestionAvailability counts as NotPermitted, which hides the receiver
            // validation section; the section shows only for other availability values.
            IsReceiverValidationStackVisible = !((SessionCache.WUSendMoneyTransfer.Transfer.QuestionAvailability ?? QuestionAvailability.NotPermitted) == QuestionAvailability.NotPermitted);

            // Pickup Notifications
            if (!string.IsNullOrWhiteSpace(PendingTrans.PickupNotification.NotificatgionText))
            {
                // Each non-empty list is joined with a comma and two spaces after its resource
                // prefix. For example, numbers a and b give SMSTextTo + " a,  b". An empty list
                // leaves its property null. None of this runs when NotificatgionText is blank.
                if (PendingTrans.PickupNotification.SMSNumbers.Count > 0)
                {
                    var textString = WesternUnionResources.SMSTextTo;
                    var stringHolder = string.Empty;
                    foreach (var sms in PendingTrans.PickupNotification.SMSNumbers)
                    {
                        if (!string.IsNullOrEmpty(stringHolder))
                        {
                            stringHolder = stringHolder + ",  ";
                        }
                        stringHolder = stringHolder + sms;
                    }
                    textString = textString + " " + stringHolder;
                    SenderSMSNotify = textString;
                }

                if (PendingTrans.PickupNotification.EmailAddresses.Count > 0)
                {
                    var textString = WesternUnionResources.EmailTo;
                    var stringHolder = string.Empty;
                    foreach (var email in PendingTrans.PickupNotification.EmailAddresses)
                    {
                        if (!string.IsNullOrEmpty(stringHolder))
                        {
                            stringHolder = stringHolder + ",  ";
                        }
                        stringHolder = stringHolder + email;
                    }
                    textString = textString + " " + stringHolder;
                    SenderEmailNotify = textString;
                }
            }

            // When neither line was filled, the SMS line shows the opted-out text instead;
            // SenderEmailNotify stays blank.
            if (string.IsNullOrWhiteSpace(SenderSMSNotify) && string.IsNullOrWhiteSpace(SenderEmailNotify))
            {
                SenderSMSNotify = WesternUnionResources.OptedOut;
            }

            // Both checkboxes start unchecked, with the unchecked image shown and the checked
            // image hidden. The tap handlers depend on this opposite starting pair.
            IsHaveReadFraudCheckmarkVisible = true;
            IsHaveReadFraudSelectedCheckmarkVisible = false;

            IsHaveReadCheckmarkVisible = true;
            IsHaveReadSelectedCheckmarkVisible = false;

            // A receiver counts as domestic when either the short ISO code is "US" or the long one
            // is "USA". A null Codes object makes both comparisons false, so the transfer is
            // treated as international.
            var isDomestic = SessionCache.WUSendMoneyTransfer.Transfer.Receiver.Country.Codes?.ISO == "US" || SessionCache.WUSendMoneyTransfer.Transfer.Receiver.Country.Codes?.ISOLong == "USA";

            if (!isDomestic)
            {
                // A null ShowDisputeDisclosure counts as false. The disclosure therefore shows
                // only for non-domestic receivers with the flag explicitly true; otherwise it
                // keeps its false default.
                if (SessionCache.WUSendMoneyTransfer.Transfer.ShowDisputeDisclosure ?? false)
                {
                    IsDomesticDisclosureStackVisible = true;
                }
            }
            // This overrides the corridor-based value set at 521 with the country-code test alone.
            IsInternational = !isDomestic;
            // The exchange-rate section hides when the receiving currency equals the sending
            // currency, because a rate of one unit to one would add nothing.
            IsExchangeRateStackVisible = !PendingTrans.ReceivingCurrency.Equals(PendingTrans.SendingCurrency);
        }
        #endregion

        #region Public Method
        /// <summary>
        /// Clearing both texts through their setters also hides both error labels, because each
        /// setter derives its label's visibility from whether its text is empty.
        /// </summary>
        public override void ResetErrorText()
        {
            IHaveReadAndAgreeErrorText = string.Empty;
            IHaveReadFraudErrorText = string.Empty;
        }

        public void NavigateFromEditSymbolTap_Tapped(object sender, EventArgs e)
        {
            // This goes back to the existing-receiver page; NavigateTransactionTap_Tapped and
            // ModifyButton_BlockingClicked do the same.
            ReturnToPage(typeof(SendMoneyExistingReceiverPage));
        }

        public void NavigatetoEditSymbolTap_Tapped(object sender, EventArgs e)
        {
            ReturnToPage(typeof(SendMoneyMainPage));
        }

        public void NavigateSenderNotificationSymbolTap_Tapped(object sender, EventArgs e)
        {
            // The "RefreshSendMoney" message is published to any subscribers before returning to
            // the service option page. The receiver-validation and service handlers below do the
            // same thing.
            MessagingCenter.Send<object>(this, "RefreshSendMoney");
            ReturnToPage(typeof(SendMoneyServiceOptionPage));
        }

        public void NavigateReceiverValidationSymbolTap_Tapped(object sender, EventArgs e)
        {
            MessagingCenter.Send<object>(this, "RefreshSendMoney");
            ReturnToPage(typeof(SendMoneyServiceOptionPage));
        }

        public void NavigateServiceSymbolTap_Tapped(object sender, EventArgs e)
        {
            MessagingCenter.Send<object>(this, "RefreshSendMoney");
            ReturnToPage(typeof(SendMoneyServiceOptionPage));
        }

        public void NavigateTransactionTap_Tapped(object sender, EventArgs e)
        {
            ReturnToPage(typeof(SendMoneyExistingReceiverPage));
        }

        public void NavigateHaveReadAndAgreeTap_Tapped(object sender, EventArgs e)
        {
            // Errors are cleared first so that a tap hides any pending error label. Both flags are
            // captured before either is written, and then each is inverted, which keeps the
            // checked and unchecked images opposite.
            ResetErrorText();
            var tempSelected = IsHaveReadSelectedCheckmarkVisible;
            var tempNormal = IsHaveReadCheckmarkVisible;
            IsHaveReadSelectedCheckmarkVisible = !tempSelected;
            IsHaveReadCheckmarkVisible = !tempNormal;
        }

        public void NavigateHaveReadFraudTap_Tapped(object sender, EventArgs e)
        {
            // This is the same toggle as above, applied to the fraud-warning checkbox images.
            ResetErrorText();
            var tempSelected = IsHaveReadFraudSelectedCheckmarkVisible;
            var tempNormal = IsHaveReadFraudCheckmarkVisible;
            IsHaveReadFraudSelectedCheckmarkVisible = !tempSelected;
            IsHaveReadFraudCheckmarkVisible = !tempNormal;
        }

        public MoneyTransferRequest AgreeAndSendButton_BlockingClicked()
        {
            MoneyTransferRequest sendMoneyTransferRequest = null;
            ResetErrorText();
            var isError = string.Empty;
            // The two checks are independent, so when both boxes are unchecked both error labels
            // show at once. isError only records that at least one check failed.
            if (!IsHaveReadSelectedCheckmarkVisible)
            {
                isError = WesternUnionResources.AcceptThisCondition;
                IHaveReadAndAgreeErrorText = isError;
            }
            if (!IsHaveReadFraudSelectedCheckmarkVisible)
            {
                isError = WesternUnionResources.AcceptThisCondition;
                IHaveReadFraudErrorText = isError;
            }
            // A request is built only when both boxes are checked. Otherwise null is returned, so
            // the caller must treat null as "do not send". The nonce and transfer Id come from the
            // session's current transfer.
            if (string.IsNullOrWhiteSpace(isError))
            {
                sendMoneyTransferRequest = new MoneyTransferRequest
                {
                    Nonce = SessionCache.WUSendMoneyTransfer.Nonce,
                    Id = SessionCache.WUSendMoneyTransfer.Transfer.Id
                };
            }
            return sendMoneyTransferRequest;
        }

        public async Task ShowConfirmation(CompleteSendMoneyTransferResponse response)
        {
            decimal taxes = 0.0M;
            decimal fees = 0.0M;
            // Totals are rebuilt from the completed transfer's service offering. When the offering
            // is null, the fields set in this block keep their earlier values.
            ServiceOffering offering = response.Transfer.ServiceOffering;
            WUPendingTransaction temp = SenderProfile.PendingTransaction;

            if (offering != null)
            {
                temp.Discounts = offering.PromotionDiscount ?? 0.00M;
                // Missing offering values fall back as follows: IsFixedOnSend defaults to true,
                // GrossAmount to the original Amount, TotalToReceiver to PayoutAmount, and
                // AvailableForPickup to DateTime.MinValue.
                temp.IsFixedOnSend = offering.IsFixedOnSend ?? true;
                temp.SendingTotal = offering.GrossAmount ?? temp.Amount;
                temp.ReceivingTotal = offering.TotalToReceiver ?? offering.PayoutAmount;
                temp.ReceivingAmount = offering.PayoutAmount;
                temp.DateAvailable = offering.AvailableForPickup ?? DateTime.MinValue;
                // Service Origination Taxes
                if (offering.OriginatorTaxes != null)
                {
                    // Each null tax component counts as zero. For example, Amount 1.50, State 0.50
                    // and null County and Municipal give taxes of 2.00.
                    taxes += offering.OriginatorTaxes.Amount ?? 0.0M;
                    taxes += offering.OriginatorTaxes.County ?? 0.0M;
                    taxes += offering.OriginatorTaxes.Municipal ?? 0.0M;
                    taxes += offering.OriginatorTaxes.State ?? 0.0M;
                }
                // Serivce Origination Fees
                if (offering.OriginatorFees != null)
                {
                    // The seven originator fee components are summed in the same way, with null
                    // counting as zero.
                    fees += offering.OriginatorFees.BaseCharges ?? 0.0M;
                    fees += offering.OriginatorFees.Charges ?? 0.0M;
                    fees += offering.OriginatorFees.ConversionFee ?? 0.0M;
                    fees += offering.OriginatorFees.DeliveryCharges ?? 0.0M;
                    fees += offering.OriginatorFees.ExchangeFee ?? 0.0M;
                    fees += offering.OriginatorFees.OtherCharges ?? 0.0M;
                    fees += offering.OriginatorFees.SecondExchangeFee ?? 0.0M;
                }

                // The discount is added back onto the summed fees. For example, fees of 5.00 with
                // a discount of 2.00 store a ServiceTypeFee of 7.00.
                temp.ServiceTypeFee = fees + temp.Discounts;
                temp.Taxes = taxes;
                // Recipiant Gets Taxes and fees
                fees = 0.0M;
                taxes = 0.0M;
                // Service Destination Fees
                if (offering.DestinationFees != null)
                {
                    fees += offering.DestinationFees.BaseCharges ?? 0.0M;
                    fees += offering.DestinationFees.Charges ?? 0.0M;
                    fees += offering.DestinationFees.ConversionFee ?? 0.0M;
                    fees += offering.DestinationFees.DeliveryCharges ?? 0.0M;
                    fees += offering.DestinationFees.ExchangeFee ?? 0.0M;
                    fees += offering.DestinationFees.OtherCharges ?? 0.0M;
                    fees += offering.DestinationFees.SecondExchangeFee ?? 0.0M;
                }
                // Service Destination Taxes
                if (offering.DestinationTaxes != null)
                {
                    taxes += offering.DestinationTaxes.Amount ?? 0.0M;
                    taxes += offering.DestinationTaxes.County ?? 0.0M;
                    taxes += offering.DestinationTaxes.Municipal ?? 0.0M;
                    taxes += offering.DestinationTaxes.State ?? 0.0M;
                }

                // Receiver-side totals are stored apart from the sender-side ServiceTypeFee and
                // Taxes.
                temp.ReceivingFees = fees;
                temp.ReceivingTaxes = taxes;
            }

            // These writes go through SenderProfile.PendingTransaction directly. DateAvailable is
            // set again here, and when the offering or its pickup date is missing it becomes
            // DateTime.MinValue.
            SenderProfile.PendingTransaction.MTCNNumber = response.Transfer.MTCN;
            SenderProfile.PendingTransaction.Date = response.Transfer.Completed;
            if (response.Transfer.ServiceOffering != null && response.Transfer.ServiceOffering.AvailableForPickup.HasValue)
            {
                SenderProfile.PendingTransaction.DateAvailable = response.Transfer.ServiceOffering.AvailableForPickup.Value;
            }
            else
            {
                SenderProfile.PendingTransaction.DateAvailable = DateTime.MinValue;
            }

            // Confirmation details must be stored before this call, since the page is built
            // afterwards in Confirmation mode.
            await _nav.PushAsyncSingle(new TransactionDetailsAndConfirmPage(null, DetailsPageType.Confirmation), true);

            // The "Transfers Complete" message is sent only on Android and only after the
            // navigation call has been awaited.
            if (Device.RuntimePlatform == Device.Android)
            {
                MessagingCenter.Send<object>(this, "Transfers Complete");
            }
        }

        /// <summary>
        /// This returns to the existing-receiver page, the same target as the transaction and
        /// edit-from taps.
        /// </summary>
        public void ModifyButton_BlockingClicked(object sender, EventArgs e)
        {
            ReturnToPage(typeof(SendMoneyExistingReceiverPage));
        }
        #endregion
    }
}
