/*
 * Backs a screen where the sender picks the service type, how the receiver is validated and who is
 * told of pickup for a money transfer that is already in progress. The constructor reads the
 * pending transaction from SenderProfile and transfer data from SessionCache, then fills the
 * bindable properties. Tap handlers push selection pages, and each page's selection event writes
 * the chosen value back into this view model and into the same pending transaction object.
 * NextButton_BlockingClicked checks that the required choices are present and builds a
 * SendMoneyTransferRequest, or returns null. GotoNextPage then copies the server's amounts, fees
 * and taxes into the pending transaction and navigates onward.
 */
using System;
using System.Collections.Generic;
using Bank.Online.WesternUnion;
using RalreLia.Config;
using RalreLia.CustomRenderers;
using RalreLia.Helpers;
using RalreLia.Services;
using RalreLia.WesternUnion.Views;
using Xamarin.Forms;

namespace RalreLia.WesternUnion.ViewModels
{
    /// <summary>
    /// Shared state lives in pendingTrans, which is the same object as
    /// SenderProfile.PendingTransaction. Every handler mutates it in place rather than replacing
    /// it, so any other code reading that object sees these edits.
    /// </summary>
    public class SendMoneyServiceOptionViewModel : BaseWesternUnionViewModel
    {
        /// <summary>
        /// Assigned once in the constructor, before anything else reads it. UpdateReceiver and all
        /// selection callbacks dereference it.
        /// </summary>
        readonly WUPendingTransaction pendingTrans;

        string _receiverName;

        public string ReceiverName
        {
            get
            {
                return _receiverName;
            }
            set
            {
                // Each setter in this class follows this pattern. An ordinal compare, or a value
                // compare for bools and decimals, returns early so bindings get no change
                // notification when the value is the same.
                if (string.Equals(_receiverName, value, StringComparison.Ordinal))
                {
                    return;
                }
                _receiverName = value;
                OnPropertyChanged("ReceiverName");
            }
        }

        string _receiverDestination;

        public string ReceiverDestination
        {
            get
            {
                return _receiverDestination;
            }
            set
            {
                if (string.Equals(_receiverDestination, value, StringComparison.Ordinal))
                {
                    return;
                }
                _receiverDestination = value;
                OnPropertyChanged("ReceiverDestination");
            }
        }

        string _amountLine1;

        public string AmountLine1
        {
            get
            {
                return _amountLine1;
            }
            set
            {
                if (string.Equals(_amountLine1, value, StringComparison.Ordinal))
                {
                    return;
                }
                _amountLine1 = value;
                OnPropertyChanged("AmountLine1");
            }
        }

        string _amountLine2;

        public string AmountLine2
        {
            get
            {
                return _amountLine2;
            }
            set
            {
                if (string.Equals(_amountLine2, value, StringComparison.Ordinal))
                {
                    return;
                }
                _amountLine2 = value;
                // IsAmountLine2Visible is computed from this value, so it is raised here as well.
                // A null, empty or whitespace-only line hides the second amount row; the rate row
                // is only filled when the two currencies differ.
                OnPropertyChanged("IsAmountLine2Visible");
                OnPropertyChanged("AmountLine2");
            }
        }

        public bool IsAmountLine2Visible
        {
            get
            {
                return !string.IsNullOrWhiteSpace(AmountLine2);
            }
        }

        string _promotionCode;

        public string PromotionCode
        {
            get
            {
                return _promotionCode;
            }
            set
            {
                if (string.Equals(_promotionCode, value, StringComparison.Ordinal))
                {
                    return;
                }
                _promotionCode = value;
                OnPropertyChanged("PromotionCode");
            }
        }

        /// <summary>
        /// Backs IsServiceTypeSelectionVisible. The true default is always overwritten in the
        /// constructor from the number of service offerings.
        /// </summary>
        bool _selectionVisible = true;

        string _serviceTypeCurrency;

        public string ServiceTypeCurrency
        {
            get
            {
                return _serviceTypeCurrency;
            }
            set
            {
                if (string.Equals(_serviceTypeCurrency, value, StringComparison.Ordinal))
                {
                    return;
                }
                _serviceTypeCurrency = value;
                // ServiceTypeFeeDisplay includes the currency text, so it is re-raised whenever
                // the currency changes.
                OnPropertyChanged("ServiceTypeFeeDisplay");
                OnPropertyChanged("ServiceTypeCurrency");
            }
        }

        /// <summary>
        /// Backs IsReceiverValidationImageVisible, which also decides whether
        /// NavigateReceiverValidationTap_Tapped opens the picker. The constructor sets it to false
        /// when validation is forced.
        /// </summary>
        bool _receiverValidationImageVisible = true;

        string _pickupNotifications;

        public string PickupNotifications
        {
            get
            {
                return _pickupNotifications;
            }
            set
            {
                if (string.Equals(_pickupNotifications, value, StringComparison.Ordinal))
                {
                    return;
                }
                _pickupNotifications = value;
                // PickupNotificationsStyle depends on whether this text is empty or default, so it
                // is refreshed together with the text.
                OnPropertyChanged("PickupNotificationsStyle");
                OnPropertyChanged("PickupNotifications");
            }
        }

        string _question;

        public string Question
        {
            get
            {
                return _question;
            }
            set
            {
                if (string.Equals(_question, value, StringComparison.Ordinal))
                {
                    return;
                }
                _question = value;
                OnPropertyChanged("Question");
            }
        }

        /// <summary>
        /// Holds the text returned by SetRemainingText for the question entry. It is shown only
        /// while IsRemainingQuestionVisible is true, that is, between focus and unfocus.
        /// </summary>
        string _questionRemaing;

        public string QuestionRemaing
        {
            get
            {
                return _questionRemaing;
            }
            set
            {
                if (string.Equals(_questionRemaing, value, StringComparison.Ordinal))
                {
                    return;
                }
                _questionRemaing = value;
                OnPropertyChanged("QuestionRemaing");
            }
        }

        bool _isRemainingQuestionVisible;

        public bool IsRemainingQuestionVisible
        {
            get
            {
                return _isRemainingQuestionVisible;
            }
            set
            {
                if (_isRemainingQuestionVisible == value)
                {
                    return;
                }
                _isRemainingQuestionVisible = value;
                OnPropertyChanged("IsRemainingQuestionVisible");
            }
        }

        string _questionErrorText;

        public string QuestionErrorText
        {
            get
            {
                return _questionErrorText;
            }
            set
            {
                if (string.Equals(_questionErrorText, value, StringComparison.Ordinal))
                {
                    return;
                }
                _questionErrorText = value;
                // Visibility follows the text: a non-empty message shows the error label and an
                // empty one hides it. ResetErrorText relies on this to hide every label by setting
                // empty strings.
                IsQuestionErrorTextVisible = !string.IsNullOrEmpty(_questionErrorText);
                OnPropertyChanged("QuestionErrorText");
            }
        }

        bool _isQuestionErrorTextVisible;

        public bool IsQuestionErrorTextVisible
        {
            get
            {
                return _isQuestionErrorTextVisible;
            }
            set
            {
                if (_isQuestionErrorTextVisible == value)
                {
                    return;
                }
                _isQuestionErrorTextVisible = value;
                OnPropertyChanged("IsQuestionErrorTextVisible");
            }
        }

        string _answer;

        public string Answer
        {
            get
            {
                return _answer;
            }
            set
            {
                if (string.Equals(_answer, value, StringComparison.Ordinal))
                {
                    return;
                }
                _answer = value;
                OnPropertyChanged("Answer");
            }
        }

        string _answerRemaing;

        public string AnswerRemaing
        {
            get
            {
                return _answerRemaing;
            }
            set
            {
                if (string.Equals(_answerRemaing, value, StringComparison.Ordinal))
                {
                    return;
                }
                _answerRemaing = value;
                OnPropertyChanged("AnswerRemaing");
            }
        }

        bool _isRemainingAnswerVisible;

        public bool IsRemainingAnswerVisible
        {
            get
            {
                return _isRemainingAnswerVisible;
            }
            set
            {
                if (_isRemainingAnswerVisible == value)
                {
                    return;
                }
                _isRemainingAnswerVisible = value;
                OnPropertyChanged("IsRemainingAnswerVisible");
            }
        }

        string _answerErrorText;

        public string AnswerErrorText
        {
            get
            {
                return _answerErrorText;
            }
            set
            {
                if (string.Equals(_answerErrorText, value, StringComparison.Ordinal))
                {
                    return;
                }
                _answerErrorText = value;
                IsAnswerErrorTextVisible = !string.IsNullOrEmpty(_answerErrorText);
                OnPropertyChanged("AnswerErrorText");
            }
        }

        bool _isAnswerErrorTextVisible;

        public bool IsAnswerErrorTextVisible
        {
            get
            {
                return _isAnswerErrorTextVisible;
            }
            set
            {
                if (_isAnswerErrorTextVisible == value)
                {
                    return;
                }
                _isAnswerErrorTextVisible = value;
                OnPropertyChanged("IsAnswerErrorTextVisible");
            }
        }

        /// <summary>
        /// decimal.Equals compares numeric value, so going from 5.0 to 5.00 counts as no change and
        /// raises nothing.
        /// </summary>
        decimal _serviceTypeFee;

        public decimal ServiceTypeFee
        {
            get
            {
                return _serviceTypeFee;
            }
            set
            {
                if (decimal.Equals(_serviceTypeFee, value))
                {
                    return;
                }
                _serviceTypeFee = value;
                OnPropertyChanged("ServiceTypeFeeDisplay");
                OnPropertyChanged("ServiceTypeFee");
            }
        }

        string _serviceType;

        public string ServiceType
        {
            get
            {
                return _serviceType;
            }
            set
            {
                if (string.Equals(_serviceType, value, StringComparison.Ordinal))
                {
                    return;
                }
                _serviceType = value;
                // ServiceTypeFeeDisplay and ServiceTypeStyle both depend on ServiceType being
                // non-empty, so both are raised with it.
                OnPropertyChanged("ServiceTypeFeeDisplay");
                OnPropertyChanged("ServiceTypeStyle");
                OnPropertyChanged("ServiceType");
            }
        }

        string _serviceTypeErrorText;

        public string ServiceTypeErrorText
        {
            get
            {
                return _serviceTypeErrorText;
            }
            set
            {
                if (string.Equals(_serviceTypeErrorText, value, StringComparison.Ordinal))
                {
                    return;
                }
                _serviceTypeErrorText = value;
                // Setting the message also toggles IsServiceTypeErrorTextVisible: a non-empty
                // message shows the label and an empty string hides it.
                IsServiceTypeErrorTextVisible = !string.IsNullOrEmpty(_serviceTypeErrorText);
                OnPropertyChanged("ServiceTypeErrorText");
            }
        }

        bool _isServiceTypeErrorTextVisible;

        public bool IsServiceTypeErrorTextVisible
        {
            get
            {
                return _isServiceTypeErrorTextVisible;
            }
            set
            {
                if (_isServiceTypeErrorTextVisible == value)
                {
                    return;
                }
                _isServiceTypeErrorTextVisible = value;
                OnPropertyChanged("IsServiceTypeErrorTextVisible");
            }
        }

        /// <summary>
        /// Joins the Fee resource label, the fee from CurrencyFormatter.ToCurrency and the currency
        /// code in the pattern "{label}: {amount} {currency}". If no service type is chosen, per
        /// WUHelper.IsEmptyOrDefault, the result is an empty string, so no fee line is shown.
        /// </summary>
        public string ServiceTypeFeeDisplay
        {
            get
            {
                if (!WUHelper.IsEmptyOrDefault(ServiceType))
                {
                    return string.Format("{0}: {1} {2}", 
                        WesternUnionResources.Fee, 
                        CurrencyFormatter.ToCurrency(ServiceTypeFee, false, false), 
                        ServiceTypeCurrency);
                }
                return string.Empty;
            }
        }

        string _serviceTypeOffering;

        public string ServiceTypeOffering
        {
            get
            {
                return _serviceTypeOffering;
            }
            set
            {
                if (string.Equals(_serviceTypeOffering, value, StringComparison.Ordinal))
                {
                    return;
                }
                _serviceTypeOffering = value;
                OnPropertyChanged("ServiceTypeOffering");
            }
        }

        /// <summary>
        /// A new value raises five dependent properties. The getters of ReceiverTestQuestion,
        /// ReceiverTestAnswer, IsTestQuestionAnswerStackVisible and ReceiverValidationStyle read
        /// its members, so they expect it to be non-null whenever a binding reads them.
        /// </summary>
        ReceiverValidations _receiverValidation;

        public ReceiverValidations ReceiverValidation
        {
            get
            {
                return _receiverValidation;
            }
            set
            {
                if (object.Equals(_receiverValidation, value))
                {
                    return;
                }
                _receiverValidation = value;
                OnPropertyChanged("ReceiverTestQuestion");
                OnPropertyChanged("ReceiverTestAnswer");
                OnPropertyChanged("IsTestQuestionAnswerStackVisible");
                OnPropertyChanged("ReceiverValidationStyle");
                OnPropertyChanged("ReceiverValidation");
            }
        }

        string _receiverValidationErrorText;

        public string ReceiverValidationErrorText
        {
            get
            {
                return _receiverValidationErrorText;
            }
            set
            {
                if (string.Equals(_receiverValidationErrorText, value, StringComparison.Ordinal))
                {
                    return;
                }
                _receiverValidationErrorText = value;
                // Like the other error texts, setting this shows or hides its label, depending on
                // whether the message is empty.
                IsReceiverValidationErrorTextVisible = !string.IsNullOrEmpty(_receiverValidationErrorText);
                OnPropertyChanged("ReceiverValidationErrorText");
            }
        }

        bool _isReceiverValidationErrorTextVisible;

        public bool IsReceiverValidationErrorTextVisible
        {
            get
            {
                return _isReceiverValidationErrorTextVisible;
            }
            set
            {
                if (_isReceiverValidationErrorTextVisible == value)
                {
                    return;
                }
                _isReceiverValidationErrorTextVisible = value;
                OnPropertyChanged("IsReceiverValidationErrorTextVisible");
            }
        }

        /// <summary>
        /// Prefixes the stored test question with the localized Question label, e.g. "{Question}:
        /// {TestQuestion}". A null TestQuestion leaves only the label and the colon.
        /// </summary>
        public string ReceiverTestQuestion
        {
            get
            {
                return string.Format("{0}: {1}", WesternUnionResources.Question, ReceiverValidation.TestQuestion);
            }
        }

        public string ReceiverTestAnswer
        {
            get
            {
                return string.Format("{0}: {1}", WesternUnionResources.Answer, ReceiverValidation.TestAnswer);
            }
        }

        /// <summary>
        /// Backs IsTestQuestionStackVisible. It defaults to false and is set in the constructor
        /// from QuestionAvailability.
        /// </summary>
        bool _testQuestionStackVisible;

        bool _pickupNotificationsContentVisible = true;

        /// <summary>
        /// Backs IsReceiverValidationSenderStackVisible. It defaults to true, so the validation
        /// picker path is used unless the constructor switches to typed question and answer.
        /// </summary>
        bool _stackReceiverValidationSenderStackVisible = true;

        /// <summary>
        /// True only when the chosen validation carries a non-blank test question, so a validation
        /// without one hides the question and answer summary.
        /// </summary>
        public bool IsTestQuestionAnswerStackVisible
        {
            get
            {
                return !string.IsNullOrWhiteSpace(ReceiverValidation.TestQuestion);
            }
        }

        /// <summary>
        /// Returns StyleHelper.LookupSelectionLabelText once a service type is chosen, otherwise
        /// LookupSelectionText. The two style properties below apply the same rule to their own
        /// values.
        /// </summary>
        public Style ServiceTypeStyle
        {
            get
            {
                if (!WUHelper.IsEmptyOrDefault(ServiceType))
                {
                    return StyleHelper.LookupSelectionLabelText;
                }
                return StyleHelper.LookupSelectionText;
            }
        }

        public Style ReceiverValidationStyle
        {
            get
            {
                if (!WUHelper.IsEmptyOrDefault(ReceiverValidation.ValidationName))
                {
                    return StyleHelper.LookupSelectionLabelText;
                }
                return StyleHelper.LookupSelectionText;
            }
        }

        public Style PickupNotificationsStyle
        {
            get
            {
                if (!WUHelper.IsEmptyOrDefault(PickupNotifications))
                {
                    return StyleHelper.LookupSelectionLabelText;
                }
                return StyleHelper.LookupSelectionText;
            }
        }

        /// <summary>
        /// Besides binding visibility, this flag gates NavigateServiceTypeTap_Tapped. With one
        /// offering the tap does nothing.
        /// </summary>
        public bool IsServiceTypeSelectionVisible
        {
            get
            {
                return _selectionVisible;
            }
            set
            {
                if (_selectionVisible == value)
                {
                    return;
                }
                _selectionVisible = value;
                OnPropertyChanged("IsServiceTypeSelectionVisible");
            }
        }

        public bool IsReceiverValidationImageVisible
        {
            get
            {
                return _receiverValidationImageVisible;
            }
            set
            {
                if (_receiverValidationImageVisible == value)
                {
                    return;
                }
                _receiverValidationImageVisible = value;
                OnPropertyChanged("IsReceiverValidationImageVisible");
            }
        }

        public bool IsTestQuestionStackVisible
        {
            get
            {
                return _testQuestionStackVisible;
            }
            set
            {
                if (_testQuestionStackVisible == value)
                {
                    return;
                }
                _testQuestionStackVisible = value;
                OnPropertyChanged("IsTestQuestionStackVisible");
            }
        }

        public bool IsPickupNotificationsVisible
        {
            get
            {
                return _pickupNotificationsContentVisible;
            }
            set
            {
                if (_pickupNotificationsContentVisible == value)
                {
                    return;
                }
                _pickupNotificationsContentVisible = value;
                OnPropertyChanged("IsPickupNotificationsVisible");
            }
        }

        /// <summary>
        /// Chooses which validation path NextButton_BlockingClicked checks and submits. True means
        /// the picked ReceiverValidation is used; false means the typed Question and Answer are
        /// used.
        /// </summary>
        public bool IsReceiverValidationSenderStackVisible
        {
            get
            {
                return _stackReceiverValidationSenderStackVisible;
            }
            set
            {
                if (_stackReceiverValidationSenderStackVisible == value)
                {
                    return;
                }
                _stackReceiverValidationSenderStackVisible = value;
                OnPropertyChanged("IsReceiverValidationSenderStackVisible");
            }
        }

        /// <summary>
        /// Order matters here: pendingTrans must be assigned before UpdateReceiver, which reads it.
        /// ReceiverValidation is set from the transaction before the QuestionAvailability checks
        /// below may replace it.
        /// </summary>
        public SendMoneyServiceOptionViewModel(INavigation nav) : base(nav)
        {
            var pendingTransaction = SenderProfile.PendingTransaction;
            pendingTrans = pendingTransaction;
            UpdateReceiver();
            ServiceTypeCurrency = pendingTransaction.SendingCurrency;
            ReceiverValidation = pendingTransaction.ReceiverValidation;
            PickupNotifications = pendingTransaction.PickupNotification.NotificatgionText;

            // More than one offering makes the service type selectable; exactly one shows it
            // fixed. The code below indexes ServiceOfferings[0], so it expects at least one
            // offering.
            if (SessionCache.WUSendMoneyTransfer.ServiceOfferings.Count > 1)
            {
                IsServiceTypeSelectionVisible = true;
            }
            else
            {
                IsServiceTypeSelectionVisible = false;
            }
            // With no stored service type, the first offering is the default. Its Charges is used
            // as the fee, and a null Charges becomes 0.00. Otherwise the earlier choice kept on
            // the pending transaction is restored.
            if (string.IsNullOrWhiteSpace(pendingTrans.ServiceType))
            {
                ServiceType = SessionCache.WUSendMoneyTransfer.ServiceOfferings[0].Name;
                ServiceTypeOffering = SessionCache.WUSendMoneyTransfer.ServiceOfferings[0].Code;
                ServiceTypeFee = SessionCache.WUSendMoneyTransfer.ServiceOfferings[0].OriginatorFees.Charges.GetValueOrDefault(0.00M);
            }
            else
            {
                ServiceType = pendingTrans.ServiceType;
                ServiceTypeOffering = pendingTrans.ServiceTypeOffering;
                ServiceTypeFee = pendingTrans.ServiceTypeFee;
            }

            // Equal currencies show one line, such as "{amount} USD". Different currencies show
            // the payout in the receiving currency, then the principal in the sending currency in
            // parentheses, both taken from the first offering. They add a rate line: ExchangeRate
            // 18.5 with F4 gives "18.5000 MXN = 1.00 USD".
            if (pendingTransaction.SendingCurrency.Equals(pendingTransaction.ReceivingCurrency))
            {
                AmountLine1 = $"{CurrencyFormatter.ToCurrency(pendingTransaction.Amount, false, false)} {pendingTransaction.SendingCurrency}";
            }
            else
            {
                ServiceOffering serviceOffering = SessionCache.WUSendMoneyTransfer.ServiceOfferings[0];
                AmountLine1 = $"{CurrencyFormatter.ToCurrency(serviceOffering.PayoutAmount, false, false)} {pendingTransaction.ReceivingCurrency} ({CurrencyFormatter.ToCurrency(serviceOffering.PrincipalAmount, false, false)} {pendingTransaction.SendingCurrency})";
                AmountLine2 = string.Format("{0} {1} = 1.00 {2}",  pendingTransaction.ExchangeRate.ToString("F4"), pendingTransaction.ReceivingCurrency, pendingTransaction.SendingCurrency);
            }

            // A missing QuestionAvailability counts as NotPermitted, so the "has valid ID"
            // validation is forced and the picker is disabled.
            if (SessionCache.WUSendMoneyTransfer.Transfer.QuestionAvailability.GetValueOrDefault(QuestionAvailability.NotPermitted) == QuestionAvailability.NotPermitted)
            {
                // this destination doesn't require validation
                IsReceiverValidationImageVisible = false;
                // A new validation object replaces the bound one. Only its name is copied into the
                // pending transaction's existing ReceiverValidation, so the other fields of that
                // object stay as they were.
                ReceiverValidation = new ReceiverValidations { ValidationName = WesternUnionResources.ReceiverValidationHasValidId };
                pendingTrans.ReceiverValidation.ValidationName = ReceiverValidation.ValidationName;
            }
            // Only Required shows the typed question stack; a missing value again falls back to
            // NotPermitted and hides it. Any other value leaves the picker path active.
            IsTestQuestionStackVisible = SessionCache.WUSendMoneyTransfer.Transfer.QuestionAvailability.GetValueOrDefault(QuestionAvailability.NotPermitted) == QuestionAvailability.Required;
            if (IsTestQuestionStackVisible)
            {
                // Under Required this replaces any forced validation from the block above; that
                // block cannot run in the same pass, because NotPermitted and Required exclude
                // each other. It also pre-fills the entries from values saved earlier on the
                // pending transaction.
                ReceiverValidation = new ReceiverValidations
                {
                    ValidationName = WesternUnionResources.ReceiverValidationTestQuestion,
                    TestQuestion = pendingTrans.TestQuestion,
                    TestAnswer = pendingTrans.TestQuestionAnswer
                };
                pendingTrans.ReceiverValidation.ValidationName = ReceiverValidation.ValidationName;

                Question = pendingTrans.TestQuestion;
                Answer = pendingTrans.TestQuestionAnswer;
                // Hiding the picker stack switches NextButton_BlockingClicked to checking and
                // submitting Question and Answer. Hiding the image disables the validation picker
                // tap.
                IsReceiverValidationSenderStackVisible = false;
                IsReceiverValidationImageVisible = false;
            }
        }

        void UpdateReceiver()
        {
            ReceiverName = pendingTrans.Receiver.ReceiverName;
            ReceiverDestination = pendingTrans.Receiver.ReceiverDestination;
            // These explicit raises refresh the bindings even when the setters above returned
            // early because the values were unchanged.
            OnPropertyChanged("ReceiverName");
            OnPropertyChanged("ReceiverDestination");
        }

        /// <summary>
        /// Each call sets all four error texts to empty, and their setters hide the matching
        /// labels. Every tap and focus handler calls this first, so old errors vanish as soon as
        /// the user interacts.
        /// </summary>
        public override void ResetErrorText()
        {
            ServiceTypeErrorText = string.Empty;
            ReceiverValidationErrorText = string.Empty;
            QuestionErrorText = string.Empty;
            AnswerErrorText = string.Empty;
        }

        /// <summary>
        /// Both taps leave the screen the same way, through BackToolbar_Clicked with null
        /// arguments.
        /// </summary>
        public void NavigateTap_Tapped(object sender, EventArgs e)
        {
            BackToolbar_Clicked(null, null);
        }

        public void NavigateEditAmountTap_Tapped(object sender, EventArgs e)
        {
            BackToolbar_Clicked(null, null);
        }

        /// <summary>
        /// This is an async void event handler, so exceptions from the push are not returned to a
        /// caller.
        /// </summary>
        public async void NavigateServiceTypeTap_Tapped(object sender, EventArgs e)
        {
            ResetErrorText();
            if (IsServiceTypeSelectionVisible)
            {
                var page = new WUServiceSelectionPage(ServiceType);
                // The callback writes the chosen name, code and fee to both the view model and
                // pendingTrans. This keeps the choice when the constructor runs again later,
                // because its non-empty-ServiceType branch restores these values.
                page.ServiceTypeSelected += (senderx, ex) =>
                {
                    ServiceType = ex.SelectedServiceType.ServiceTypeName;
                    ServiceTypeOffering = ex.SelectedServiceType.ServiceOffering.Code;
                    ServiceTypeFee = ex.SelectedServiceType.ServiceTypeFee;
                    pendingTrans.ServiceType = ServiceType;
                    pendingTrans.ServiceTypeOffering = ServiceTypeOffering;
                    pendingTrans.ServiceTypeFee = ServiceTypeFee;
                    OnPropertyChanged("ServiceTypeFeeDisplay");
                    OnPropertyChanged("ServiceTypeStyle");
                };
                await _nav.PushAsyncSingle(page);
            }
        }

        public async void NavigateReceiverValidationTap_Tapped(object sender, EventArgs e)
        {
            ResetErrorText();
            if (IsReceiverValidationImageVisible)
            {
                // The page receives the current validation. On selection, the bound object is
                // replaced, but its three fields are copied into the pending transaction's
                // existing ReceiverValidation instead of sharing the reference.
                var page = new WUReceiverValidationSelectionPage(ReceiverValidation);
                page.ReceiverValidationSelected += (senderx, ex) =>
                {
                    ReceiverValidation = ex.SelectedReceiverValidation;
                    pendingTrans.ReceiverValidation.ValidationName = ReceiverValidation.ValidationName;
                    pendingTrans.ReceiverValidation.TestQuestion = ReceiverValidation.TestQuestion;
                    pendingTrans.ReceiverValidation.TestAnswer = ReceiverValidation.TestAnswer;

                    OnPropertyChanged("ReceiverValidationStyle");
                    OnPropertyChanged("ReceiverTestQuestion");
                    OnPropertyChanged("ReceiverTestAnswer");
                    OnPropertyChanged("IsTestQuestionAnswerStackVisible");
                };
                await _nav.PushAsyncSingle(page);
            }
        }

        /// <summary>
        /// Unlike the other pickers, no visibility flag gates this tap. The selection callback
        /// rebuilds the notification state from scratch each time.
        /// </summary>
        public async void NavigatePickupNotificationsTap_Tapped(object sender, EventArgs e)
        {
            ResetErrorText();
            var page = new WUPickupNotificationSelectionPage(pendingTrans.PickupNotification);
            page.PickupNotificationSelected += (senderx, ex) =>
            {
                var display = string.Empty;
                var foundSecondOne = false;
                // Both the notification object and the id list are cleared before copying, so the
                // new selection replaces the old one instead of adding to it.
                pendingTrans.PickupNotification.ClearAll();
                pendingTrans.NotificationIds.Clear();
                if (ex.SelectedPickupNotification.Ids.Count > 0)
                {
                    pendingTrans.NotificationIds.AddRange(ex.SelectedPickupNotification.Ids);
                }
                // The summary text is the first non-blank email or SMS number, with "..." appended
                // once if any further entry follows. For example, emails A and B plus one number
                // give "A...", and a single number N gives "N". A blank entry is still stored in
                // the list but is never used as the summary.
                foreach (var email in ex.SelectedPickupNotification.EmailAddresses)
                {
                    if (string.IsNullOrWhiteSpace(display))
                    {
                        display = email;
                    }
                    else
                    {
                        if (!foundSecondOne)
                        {
                            display += "...";
                            foundSecondOne = true;
                        }
                    }
                    pendingTrans.PickupNotification.EmailAddresses.Add(email);
                }
                foreach (var sms in ex.SelectedPickupNotification.SMSNumbers)
                {
                    if (string.IsNullOrWhiteSpace(display))
                    {
                        display = sms;
                    }
                    else
                    {
                        if (!foundSecondOne)
                        {
                            display += "...";
                            foundSecondOne = true;
                        }
                    }
                    pendingTrans.PickupNotification.SMSNumbers.Add(sms);
                }
                // The summary is stored on the pending transaction too, so the constructor can
                // show it again on a later visit.
                pendingTrans.PickupNotification.NotificatgionText = display;
                PickupNotifications = display;
            };
            await _nav.PushAsyncSingle(page);
        }

        /// <summary>
        /// Returns null when any requirement is missing and shows the matching error texts.
        /// haspendingRequirement keeps only the last message set, and only whether it is empty
        /// decides the outcome. The service type is always required; after that, either the picked
        /// validation name or both typed fields are required, depending on
        /// IsReceiverValidationSenderStackVisible.
        /// </summary>
        public SendMoneyTransferRequest NextButton_BlockingClicked()
        {
            SendMoneyTransferRequest request = null;
            var haspendingRequirement = string.Empty;
            ResetErrorText();
            if (WUHelper.IsEmptyOrDefault(ServiceType))
            {
                haspendingRequirement = WesternUnionResources.ErrorServiceTypeRequired;
                ServiceTypeErrorText = haspendingRequirement;
            }
            if (IsReceiverValidationSenderStackVisible)
            {
                if (WUHelper.IsEmptyOrDefault(ReceiverValidation.ValidationName))
                {
                    haspendingRequirement = WesternUnionResources.ErrorReceiverValidationRequired;
                    ReceiverValidationErrorText = haspendingRequirement;
                }
            }
            else
            {
                // On the typed path both checks run, so a missing question and a missing answer
                // each show their own error at once.
                if (WUHelper.IsEmptyOrDefault(Question))
                {
                    QuestionErrorText = WesternUnionResources.ReceiverValidationTestQuestionRequired;
                    haspendingRequirement = QuestionErrorText;
                }
                if (WUHelper.IsEmptyOrDefault(Answer))
                {
                    AnswerErrorText = WesternUnionResources.ReceiverValidationAnswerRequired;
                    haspendingRequirement = AnswerErrorText;
                }
            }
            if (string.IsNullOrWhiteSpace(haspendingRequirement))
            {
                // if here, we are ready to post
                pendingTrans.PromotionCode = string.IsNullOrWhiteSpace(PromotionCode) ? string.Empty : PromotionCode.ToUpper();
                pendingTrans.ServiceType = ServiceType;
                pendingTrans.ServiceTypeOffering = ServiceTypeOffering;
                pendingTrans.ServiceTypeFee = ServiceTypeFee;
                // On the picker path the test question and answer come from the chosen validation,
                // which may hold nulls when that validation is not a test question. On the typed
                // path they are also written into the transaction's validation object.
                if (IsReceiverValidationSenderStackVisible)
                {
                    pendingTrans.TestQuestion = ReceiverValidation.TestQuestion;
                    pendingTrans.TestQuestionAnswer = ReceiverValidation.TestAnswer;
                }
                else
                {
                    pendingTrans.TestQuestion = Question;
                    pendingTrans.ReceiverValidation.TestQuestion = Question;
                    pendingTrans.TestQuestionAnswer = Answer;
                    pendingTrans.ReceiverValidation.TestAnswer = Answer;
                }
                // Question and Answer are first taken from ReceiverValidation and are overwritten
                // just below on the typed path, so the request matches what the user entered.
                request = new SendMoneyTransferRequest
                {
                    AmountCurrency = SessionCache.WUSendMoneyTransfer.Transfer.AmountCurrency,
                    Id = SessionCache.WUSendMoneyTransfer.Transfer.Id,
                    ServiceOffering = ServiceTypeOffering,
                    Question = ReceiverValidation.TestQuestion,
                    Answer = ReceiverValidation.TestAnswer
                };
                if (!IsReceiverValidationSenderStackVisible)
                {
                    request.Question = Question;
                    request.Answer = Answer;
                }
                if (!string.IsNullOrWhiteSpace(pendingTrans.PromotionCode))
                {
                    request.PromotionCode = pendingTrans.PromotionCode;
                }
                // NotifyOnPickUp is created only when at least one notification id was chosen;
                // otherwise it stays unset.
                if (pendingTrans.NotificationIds.Count > 0)
                {
                    request.NotifyOnPickUp = new List<string>();
                    request.NotifyOnPickUp.AddRange(pendingTrans.NotificationIds);
                }
            }
            return request;
        }

        /// <summary>
        /// Carries only the transfer id and amount currency from SessionCache; no choices from this
        /// screen are included.
        /// </summary>
        public SendMoneyTransferRequest BuildVerifyRequest()
        {
            var request = new SendMoneyTransferRequest
            {
                AmountCurrency = SessionCache.WUSendMoneyTransfer.Transfer.AmountCurrency,
                Id = SessionCache.WUSendMoneyTransfer.Transfer.Id
            };
            return request;
        }

        /// <summary>
        /// Copies the server's view of the transfer into pendingTrans, then pushes either the
        /// security challenge page or the review page. taxToAdd and feesToAdd are reused first for
        /// the originator sums and then for the destination sums.
        /// </summary>
        public async void GotoNextPage(SendMoneyTransferResponse response)
        {
            var taxToAdd = 0.0M;
            var feesToAdd = 0.0M;
            pendingTrans.ReceivingCurrency = response.Transfer.Currency.Code;
            pendingTrans.TestQuestion = response.Transfer.Question;
            pendingTrans.TestQuestionAnswer = response.Transfer.Answer;
            // An empty promotion code from the response is replaced by the localized NotSelected
            // text for display.
            pendingTrans.PromotionCode = !string.IsNullOrWhiteSpace(response.Transfer.PromotionCode) ? response.Transfer.PromotionCode : WesternUnionResources.NotSelected;
            var serviceOffering = response.Transfer.ServiceOffering;
            if (serviceOffering != null)
            {
                pendingTrans.Discounts = serviceOffering.PromotionDiscount.GetValueOrDefault(0.00M);
                pendingTrans.IsFixedOnSend = serviceOffering.IsFixedOnSend.GetValueOrDefault(true);
                pendingTrans.Amount = serviceOffering.PrincipalAmount;
                // A missing GrossAmount falls back to the principal just stored, and a missing
                // TotalToReceiver falls back to PayoutAmount.
                pendingTrans.SendingTotal = serviceOffering.GrossAmount.GetValueOrDefault(pendingTrans.Amount);
                pendingTrans.ReceivingTotal = serviceOffering.TotalToReceiver.GetValueOrDefault(serviceOffering.PayoutAmount);
                pendingTrans.ReceivingAmount = serviceOffering.PayoutAmount;
                // DateTime.MinValue stands for no pickup date when the response has none.
                pendingTrans.DateAvailable = serviceOffering.AvailableForPickup.GetValueOrDefault(DateTime.MinValue);

                if (serviceOffering.OriginatorTaxes != null)
                {
                    taxToAdd += serviceOffering.OriginatorTaxes.Amount.GetValueOrDefault(0.0M);
                    taxToAdd += serviceOffering.OriginatorTaxes.County.GetValueOrDefault(0.0M);
                    taxToAdd += serviceOffering.OriginatorTaxes.Municipal.GetValueOrDefault(0.0M);
                    taxToAdd += serviceOffering.OriginatorTaxes.State.GetValueOrDefault(0.0M);
                }

                if (serviceOffering.OriginatorFees != null)
                {
                    feesToAdd += serviceOffering.OriginatorFees.BaseCharges.GetValueOrDefault(0.0M);
                    feesToAdd += serviceOffering.OriginatorFees.Charges.GetValueOrDefault(0.0M);
                    feesToAdd += serviceOffering.OriginatorFees.ConversionFee.GetValueOrDefault(0.0M);
                    feesToAdd += serviceOffering.OriginatorFees.DeliveryCharges.GetValueOrDefault(0.0M);
                    feesToAdd += serviceOffering.OriginatorFees.ExchangeFee.GetValueOrDefault(0.0M);
                    feesToAdd += serviceOffering.OriginatorFees.OtherCharges.GetValueOrDefault(0.0M);
                    feesToAdd += serviceOffering.OriginatorFees.SecondExchangeFee.GetValueOrDefault(0.0M);
                }
                // all taxes are summed together, the fees are saved together with the discounts
                pendingTrans.Taxes = taxToAdd;
                // Example: BaseCharges 1.00 and Charges 4.99, with no other fees, plus a 0.50
                // discount give feesToAdd 5.99 and ServiceTypeFee 6.49.
                pendingTrans.ServiceTypeFee = feesToAdd + pendingTrans.Discounts;

                // Resetting here is needed: without it, the destination totals would also include
                // the originator fees and taxes summed above.
                taxToAdd = 0.0M;
                feesToAdd = 0.0M;

                if (serviceOffering.DestinationFees != null)
                {
                    feesToAdd += serviceOffering.DestinationFees.BaseCharges.GetValueOrDefault(0.0M);
                    feesToAdd += serviceOffering.DestinationFees.Charges.GetValueOrDefault(0.0M);
                    feesToAdd += serviceOffering.DestinationFees.ConversionFee.GetValueOrDefault(0.0M);
                    feesToAdd += serviceOffering.DestinationFees.DeliveryCharges.GetValueOrDefault(0.0M);
                    feesToAdd += serviceOffering.DestinationFees.ExchangeFee.GetValueOrDefault(0.0M);
                    feesToAdd += serviceOffering.DestinationFees.OtherCharges.GetValueOrDefault(0.0M);
                    feesToAdd += serviceOffering.DestinationFees.SecondExchangeFee.GetValueOrDefault(0.0M);
                }

                if (serviceOffering.DestinationTaxes != null)
                {
                    taxToAdd += serviceOffering.DestinationTaxes.Amount.GetValueOrDefault(0.0M);
                    taxToAdd += serviceOffering.DestinationTaxes.County.GetValueOrDefault(0.0M);
                    taxToAdd += serviceOffering.DestinationTaxes.Municipal.GetValueOrDefault(0.0M);
                    taxToAdd += serviceOffering.DestinationTaxes.State.GetValueOrDefault(0.0M);
                }

                pendingTrans.ReceivingTaxes = taxToAdd;
                pendingTrans.ReceivingFees = feesToAdd;
            }
            else
            {
                // With no offering in the response, every total falls back to Amount. Fees and
                // taxes are stored as the still-zero accumulators, and no date is set.
                pendingTrans.Discounts = 0.00M;
                pendingTrans.IsFixedOnSend = true;
                pendingTrans.SendingTotal = pendingTrans.Amount;
                pendingTrans.ReceivingTotal = pendingTrans.Amount;
                pendingTrans.ReceivingAmount = pendingTrans.Amount;
                pendingTrans.DateAvailable = DateTime.MinValue;
                pendingTrans.Taxes = taxToAdd;
                pendingTrans.ServiceTypeFee = feesToAdd;
                pendingTrans.ReceivingTaxes = taxToAdd;
                pendingTrans.ReceivingFees = feesToAdd;
            }
            // A null RequiresSecurityChallenge counts as false and leads to the review page.
            if (response.RequiresSecurityChallenge.GetValueOrDefault(false))
            {
                await _nav.PushAsyncSingle(new SendMoneySecurityChallengeMainPage());
            }
            else
            {
                await _nav.PushAsyncSingle(new SendReviewAndSendPage());
            }
        }
        
        /// <summary>
        /// Clears the errors and shows the remaining-character text for the focused entry. The
        /// sender is cast to DoneEntry, so this handler only works on that control type.
        /// </summary>
        public void TxtQuestion_Focused(object sender, FocusEventArgs e)
        {
            ResetErrorText();
            IsRemainingQuestionVisible = true;
            QuestionRemaing = SetRemainingText((DoneEntry)sender);
        }

        public void TxtQuestion_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Input that is too long, or that contains '?', is rejected by restoring OldTextValue.
            // Setting Text raises TextChanged again with the restored value, and that second call
            // updates the count; the early return skips it here.
            if (IsTextToLong((DoneEntry)sender) || (e.NewTextValue != null && e.NewTextValue.Contains("?")))
            {
                ((DoneEntry)sender).Text = e.OldTextValue;
                return;
            }
            QuestionRemaing = SetRemainingText((DoneEntry)sender);
        }

        public void TxtQuestion_Unfocused(object sender, FocusEventArgs e)
        {
            // Hides the remaining-character text; QuestionRemaing keeps its last value until the
            // next focus.
            IsRemainingQuestionVisible = false;
        }
        
        /// <summary>
        /// Clears the errors and shows the remaining-character text for the answer entry, which is
        /// also cast to DoneEntry.
        /// </summary>
        public void TxtAnswer_Focused(object sender, FocusEventArgs e)
        {
            ResetErrorText();
            IsRemainingAnswerVisible = true;
            AnswerRemaing = SetRemainingText((DoneEntry)sender);
        }

        public void TxtAnswer_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Unlike the question, the answer only has its length checked, so '?' is allowed.
            if (IsTextToLong((DoneEntry)sender))
            {
                ((DoneEntry)sender).Text = e.OldTextValue;
                return;
            }
            AnswerRemaing = SetRemainingText((DoneEntry)sender);
        }

        public void TxtAnswer_Unfocused(object sender, FocusEventArgs e)
        {
            // Hides the answer's remaining-character text; AnswerRemaing keeps its last value
            // until the next focus.
            IsRemainingAnswerVisible = false;
        }
    }
}
