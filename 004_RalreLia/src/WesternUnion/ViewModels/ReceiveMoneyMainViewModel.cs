/*
 * Backs a receive-money form: it holds the tracking number, expected amount, destination account
 * and address the page binds to, checks them and turns them into a ReceiveMoneyTransferRequest.
 * The constructor fills the account, address and account limit from SenderProfile. The account and
 * address pickers later overwrite these values through their selection handlers. LoadStates fills
 * the shared state list in SessionCache and then works out the maximum that applies for the state.
 * ContinueButton_BlockingClicked builds a request only when every check passes; GotoConfirm then
 * either locks the form or stores a pending transaction in WUUserProfile and opens the review
 * page. Each error-text setter drives its own visibility flag, and IsLockOutEnabled raises change
 * notices for every property derived from it so the page restyles at once.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using RalreLia.WesternUnion.Views;
using Bank.Online.WesternUnion;
using Xamarin.Forms;
using RalreLia.Services;
using RalreLia.Helpers;
using Bank.Online.Accounts;
using Bank.Online.Transactions;


namespace RalreLia.WesternUnion.ViewModels
{
    /// <summary>
    /// SenderProfile, _nav, OnPropertyChanged and the virtual ResetErrorText are not declared here
    /// and come from BaseWesternUnionViewModel; the constructor and handlers read and write
    /// SenderProfile directly.
    /// </summary>
    public class ReceiveMoneyMainViewModel : BaseWesternUnionViewModel
    {

        private string _TrackingNumber;
        /// <summary>
        /// Like the other text properties here, the setter compares ordinally and raises a notice
        /// only on a real change, so writing back the same text does not make the page rebind.
        /// </summary>
        public string TrackingNumber
        {
            get { return _TrackingNumber; }
            set
            {
                if (!string.Equals(_TrackingNumber, value, StringComparison.Ordinal))
                {
                    _TrackingNumber = value;
                    OnPropertyChanged("TrackingNumber");
                }
            }
        }

        private string _TrackingNumberErrorText;
        public string TrackingNumberErrorText
        {
            get { return _TrackingNumberErrorText; }
            set
            {
                if (!string.Equals(_TrackingNumberErrorText, value, StringComparison.Ordinal))
                {
                    _TrackingNumberErrorText = value;
                    // The visibility flag follows the text: setting null or an empty string hides
                    // the error label, and any other text shows it.
                    IsTrackingNumberErrorTextVisible = !string.IsNullOrEmpty(_TrackingNumberErrorText);
                    OnPropertyChanged("TrackingNumberErrorText");
                }
            }
        }

        private bool _IsTrackingNumberErrorTextVisible;
        public bool IsTrackingNumberErrorTextVisible
        {
            get { return _IsTrackingNumberErrorTextVisible; }
            set
            {
                if (_IsTrackingNumberErrorTextVisible != value)
                {
                    _IsTrackingNumberErrorTextVisible = value;
                    OnPropertyChanged("IsTrackingNumberErrorTextVisible");
                }
            }
        }

        private string _ReceiveLimitText;
        public string ReceiveLimitText
        {
            get { return _ReceiveLimitText; }
            set
            {
                if (!string.Equals(_ReceiveLimitText, value, StringComparison.Ordinal))
                {
                    _ReceiveLimitText = value;
                    OnPropertyChanged("ReceiveLimitText");
                }
            }
        }

        private bool _IsReceiveLimitTextVisible;
        public bool IsReceiveLimitTextVisible
        {
            get { return _IsReceiveLimitTextVisible; }
            set
            {
                if (_IsReceiveLimitTextVisible != value)
                {
                    _IsReceiveLimitTextVisible = value;
                    OnPropertyChanged("IsReceiveLimitTextVisible");
                }
            }
        }

        private string _ExpectedAmount;
        public string ExpectedAmount
        {
            get { return _ExpectedAmount; }
            set
            {
                if (!string.Equals(_ExpectedAmount, value, StringComparison.Ordinal))
                {
                    _ExpectedAmount = value;
                    OnPropertyChanged("ExpectedAmount");
                }
            }
        }

        private string _ExpectedAmountErrorText;
        public string ExpectedAmountErrorText
        {
            get { return _ExpectedAmountErrorText; }
            set
            {
                if (!string.Equals(_ExpectedAmountErrorText, value, StringComparison.Ordinal))
                {
                    _ExpectedAmountErrorText = value;
                    // The error label and the receive-limit hint swap places: an amount error
                    // hides the hint, and clearing the error (as ResetErrorText does) shows the
                    // hint again.
                    IsExpectedAmountErrorTextVisible = !string.IsNullOrEmpty(_ExpectedAmountErrorText);
                    IsReceiveLimitTextVisible = string.IsNullOrEmpty(_ExpectedAmountErrorText);
                    OnPropertyChanged("ExpectedAmountErrorText");
                }
            }
        }

        private bool _IsExpectedAmountErrorTextVisible;
        public bool IsExpectedAmountErrorTextVisible
        {
            get { return _IsExpectedAmountErrorTextVisible; }
            set
            {
                if (_IsExpectedAmountErrorTextVisible != value)
                {
                    _IsExpectedAmountErrorTextVisible = value;
                    OnPropertyChanged("IsExpectedAmountErrorTextVisible");
                }
            }
        }

        private string _ToAccount;
        public string ToAccount
        {
            get { return _ToAccount; }
            set
            {
                if (!string.Equals(_ToAccount, value, StringComparison.Ordinal))
                {
                    _ToAccount = value;
                    // AccountStyle and AccountBalanceDisplay are both computed from ToAccount, so
                    // they are notified here as well; without this they would keep showing the old
                    // account's style and balance.
                    OnPropertyChanged("AccountStyle");
                    OnPropertyChanged("AccountBalanceDisplay");
                    OnPropertyChanged("ToAccount");
                }
            }
        }

        private string _AccountErrorText;
        public string AccountErrorText
        {
            get { return _AccountErrorText; }
            set
            {
                if (!string.Equals(_AccountErrorText, value, StringComparison.Ordinal))
                {
                    _AccountErrorText = value;
                    IsAccountErrorTextVisible = !string.IsNullOrEmpty(_AccountErrorText);
                    OnPropertyChanged("AccountErrorText");
                }
            }
        }

        private bool _IsAccountErrorTextVisible;
        public bool IsAccountErrorTextVisible
        {
            get { return _IsAccountErrorTextVisible; }
            set
            {
                if (_IsAccountErrorTextVisible != value)
                {
                    _IsAccountErrorTextVisible = value;
                    OnPropertyChanged("IsAccountErrorTextVisible");
                }
            }
        }

        private string _Street;
        public string Street
        {
            get { return _Street; }
            set
            {
                if (!string.Equals(_Street, value, StringComparison.Ordinal))
                {
                    _Street = value;
                    // AddressStyle is computed from Street only, which is why CityStateZip does
                    // not raise it.
                    OnPropertyChanged("AddressStyle");
                    OnPropertyChanged("Street");
                }
            }
        }

        private string _CityStateZip;
        public string CityStateZip
        {
            get { return _CityStateZip; }
            set
            {
                if (!string.Equals(_CityStateZip, value, StringComparison.Ordinal))
                {
                    _CityStateZip = value;
                    OnPropertyChanged("CityStateZip");
                }
            }
        }

        private string _AddressErrorText;
        public string AddressErrorText
        {
            get { return _AddressErrorText; }
            set
            {
                if (!string.Equals(_AddressErrorText, value, StringComparison.Ordinal))
                {
                    _AddressErrorText = value;
                    IsAddressErrorTextVisible = !string.IsNullOrEmpty(_AddressErrorText);
                    OnPropertyChanged("AddressErrorText");
                }
            }
        }

        private bool _IsAddressErrorTextVisible;
        public bool IsAddressErrorTextVisible
        {
            get { return _IsAddressErrorTextVisible; }
            set
            {
                if (_IsAddressErrorTextVisible != value)
                {
                    _IsAddressErrorTextVisible = value;
                    OnPropertyChanged("IsAddressErrorTextVisible");
                }
            }
        }

        /// <summary>
        /// Computed on each read through SelectLabelStyle; it is refreshed by the ToAccount and
        /// IsLockOutEnabled setters.
        /// </summary>
        public Style AccountStyle
        {
            get { return SelectLabelStyle(ToAccount); }
        }

        public Style AddressStyle
        {
            get { return SelectLabelStyle(Street); }
        }

        /// <summary>
        /// Starts as true but is always overwritten by the constructor, based on how many receive
        /// accounts there are.
        /// </summary>
        private bool _IsAccountSelectionVisible = true;
        public bool IsAccountSelectionVisible
        {
            get { return _IsAccountSelectionVisible; }
            set
            {
                if (_IsAccountSelectionVisible != value)
                {
                    _IsAccountSelectionVisible = value;
                    OnPropertyChanged("IsAccountSelectionVisible");
                }
            }
        }

        private bool _IsAddressSelectionVisible = true;
        public bool IsAddressSelectionVisible
        {
            get { return _IsAddressSelectionVisible; }
            set
            {
                if (_IsAddressSelectionVisible != value)
                {
                    _IsAddressSelectionVisible = value;
                    OnPropertyChanged("IsAddressSelectionVisible");
                }
            }
        }

        /// <summary>
        /// Within this class only GotoConfirm sets this, and only to true, when the response
        /// reports the receive as locked. The setter notifies every enabled flag, colour and style
        /// that is derived from it.
        /// </summary>
        private bool _IsLockOutEnabled;
        public bool IsLockOutEnabled
        {
            get { return _IsLockOutEnabled; }
            set
            {
                if (_IsLockOutEnabled != value)
                {
                    _IsLockOutEnabled = value;
                    OnPropertyChanged("AccountStyle");
                    OnPropertyChanged("AddressStyle");
                    OnPropertyChanged("IsTrackingNumberEnabled");
                    OnPropertyChanged("IsExpectedAmountEnabled");
                    OnPropertyChanged("IsToAccountEnabled");
                    OnPropertyChanged("IsAddressEnabled");
                    OnPropertyChanged("IsContinueButtonEnabled");
                    OnPropertyChanged("StackBackgroundColor");
                    OnPropertyChanged("LabelEnabledStyle");
                    OnPropertyChanged("LabelEnabledStyle2");
                    OnPropertyChanged("EntryEnabledStyle");
                    OnPropertyChanged("EntryPlaceholderColor");
                    OnPropertyChanged("ContinueButtonTextColor");
                    OnPropertyChanged("ContinueButtonBackgroundColor");
                    OnPropertyChanged("IsLockOutEnabled");
                }
            }
        }

        /// <summary>
        /// These five flags all return the inverse of the lock, so a locked form disables every
        /// input and the Continue button together.
        /// </summary>
        public bool IsTrackingNumberEnabled
        {
            get { return !IsLockOutEnabled; }
        }

        public bool IsExpectedAmountEnabled
        {
            get { return !IsLockOutEnabled; }
        }

        public bool IsToAccountEnabled
        {
            get { return !IsLockOutEnabled; }
        }

        public bool IsAddressEnabled
        {
            get { return !IsLockOutEnabled; }
        }

        public bool IsContinueButtonEnabled
        {
            get { return !IsLockOutEnabled; }
        }


        /// <summary>
        /// These colour and style getters pick the normal look when unlocked and a grey or disabled
        /// look when locked; they are re-read through the notices raised by IsLockOutEnabled.
        /// </summary>
        public Color StackBackgroundColor
        {
            get { return !IsLockOutEnabled ? Color.White : Color.FromHex(ColorResources.VeryVeryLightGray); }
        }

        public Style LabelEnabledStyle
        {
            get { return !IsLockOutEnabled ? StyleHelper.LookupSelectionLabelText : StyleHelper.LookupSelectionText; }
        }

        public Style LabelEnabledStyle2
        {
            get { return !IsLockOutEnabled ? StyleHelper.LookupSelectionLabelText : StyleHelper.LookupSelectionText; }
        }

        public Style EntryEnabledStyle
        {
            get { return !IsLockOutEnabled ? StyleHelper.InputScreenOptionInput : StyleHelper.InputScreenOptionInputDisabled; }
        }

        public Color EntryPlaceholderColor
        {
            get { return !IsLockOutEnabled ? Color.FromHex(ColorResources.VeryLightGray) : Color.FromHex(ColorResources.LighterVeryLightGray); }
        }

        public Color ContinueButtonTextColor
        {
            get { return !IsLockOutEnabled ? Color.White : Color.FromHex(ColorResources.VeryLightGray); }
        }

        public Color ContinueButtonBackgroundColor
        {
            get { return !IsLockOutEnabled ? StyleHelper.ButtonGreen : Color.FromHex(ColorResources.LightGrayText); }
        }



        private string _AccountBalance;
        public string AccountBalance
        {
            get { return _AccountBalance; }
            set
            {
                if (!string.Equals(_AccountBalance, value, StringComparison.Ordinal))
                {
                    _AccountBalance = value;
                    OnPropertyChanged("AccountBalanceDisplay");
                    OnPropertyChanged("AccountBalance");
                }
            }
        }

        /// <summary>
        /// Empty while ToAccount is empty or at its default; otherwise it is the AvailableBalance
        /// resource, a space, then the AccountBalance text, e.g. with a balance text B it becomes
        /// the resource followed by " B".
        /// </summary>
        public string AccountBalanceDisplay
        {
            get
            {
                if (WUHelper.IsEmptyOrDefault(ToAccount))
                {
                    return string.Empty;
                }

                return string.Format("{0} {1}", WesternUnionResources.AvailableBalance, AccountBalance);

            }
        }
        /// <summary>
        /// The decimal constructor takes (lo, mid, hi, negative, scale), so this is 100 scaled by
        /// two places, i.e. 1.00; amounts below this are always rejected.
        /// </summary>
        decimal AccountReceiveMinDefault = new decimal(100, 0, 0, false, 2);
        /// <summary>
        /// The receive limit for the selected account, read from its transaction settings; null
        /// when no limit was found.
        /// </summary>
        decimal? AccountReceiveMaxDefault = null;
        /// <summary>
        /// The maximum the amount is checked against, and the value shown in the limit hint; null
        /// means only the 1.00 minimum is enforced.
        /// </summary>
        decimal? StateReceiveMaxDefault = null;
        /// <summary>
        /// Reference of the selected receive account, sent as ToAccount in the request; it stays 0
        /// if no receive account exists.
        /// </summary>
        int AccountReference = 0;
        /// <summary>
        /// Id of the chosen address, sent as ToAddress; it stays empty when SenderProfile has no
        /// addresses.
        /// </summary>
        string AddressIdentifier = string.Empty;

        public ReceiveMoneyMainViewModel(INavigation nav) : base(nav)
        {

            // we are reseting this everytime the view is loaded so the state of the send money is not dependent on 
            // after user goes back and into the SNM or the RNM.
            WUUserProfile.Instance.IsSendTransaction = false;


            // The address row is filled if any one of street, city or postal code is present. A
            // blank street shows the Required resource instead, and CityStateZip joins CityState
            // and PostalCode with one space, so a missing postal code leaves a trailing space.
            if (!string.IsNullOrWhiteSpace(this.SenderProfile.Street) ||
                !string.IsNullOrWhiteSpace(this.SenderProfile.City) ||
                !string.IsNullOrWhiteSpace(this.SenderProfile.PostalCode))
            {

                this.Street = string.IsNullOrWhiteSpace(this.SenderProfile.Street) ? WesternUnionResources.Required : this.SenderProfile.Street;
                this.CityStateZip = string.Format("{0} {1}", this.SenderProfile.CityState, this.SenderProfile.PostalCode);
            }

            // The limit hint starts visible, though its text stays empty until a maximum is
            // computed.
            this.IsReceiveLimitTextVisible = true;
            // ToAccount starts as the Required placeholder and is replaced only when at least one
            // receive account exists.
            this.ToAccount = WesternUnionResources.Required;
            IsAccountSelectionVisible = false;
            if (this.SenderProfile.ListOfReceiveAccounts != null)
            {
                // The picker is offered only when there is a real choice; with one account, that
                // account is used without a picker.
                IsAccountSelectionVisible = this.SenderProfile.ListOfReceiveAccounts.Count > 1;
                if (this.SenderProfile.ListOfReceiveAccounts.Count > 0)
                {

                    // An account already selected on SenderProfile is kept, and only when there is
                    // none does the first account in the list become the selection.
                    if (this.SenderProfile.SelectedRecieveAccount == null)
                    {
                        this.SenderProfile.SelectedRecieveAccount = this.SenderProfile.ListOfReceiveAccounts[0];
                    }

                    this.AccountBalance = CurrencyFormatter.ToCurrency(this.SenderProfile.SelectedRecieveAccount.Balance);
                    this.ToAccount = this.SenderProfile.SelectedRecieveAccount.GetAccountLabel(12);
                    this.AccountReference = this.SenderProfile.SelectedRecieveAccount.Reference;
                    // The account limit is refreshed here, but StateReceiveMaxDefault is only
                    // recomputed when states load, an address is picked or the account changes.
                    AccountReceiveMaxDefault = GetWUReceiveTransactionLimit(AccountReference);
                }
            }


            // As with accounts, the address picker is shown only when there is more than one
            // address. AddressIdentifier starts as the first address's Id.
            IsAddressSelectionVisible = false;
            if (SenderProfile.ListOfAddresses != null)
            {
                if (SenderProfile.ListOfAddresses.Count > 1)
                {
                    IsAddressSelectionVisible = true;
                }
                if (SenderProfile.ListOfAddresses.Count > 0)
                {
                    this.AddressIdentifier = this.SenderProfile.ListOfAddresses[0].Id;
                }
            }
        }

        /// <summary>
        /// The lock takes precedence: a locked form always gets LookupSelectionText. Unlocked, an
        /// empty or default value also gets LookupSelectionText, and any real value gets
        /// LookupSelectionLabelText.
        /// </summary>
        private Style SelectLabelStyle(string propName)
        {
            if (IsLockOutEnabled)
            {
                return StyleHelper.LookupSelectionText;
            }

            if (WUHelper.IsEmptyOrDefault(propName))
            {
                return StyleHelper.LookupSelectionText;
            }
            else
            {
                return StyleHelper.LookupSelectionLabelText;
            }
        }

        /// <summary>
        /// Returns null when the form is locked or any check fails, and a filled request otherwise.
        /// Earlier errors are cleared first. The checks do not stop at the first failure, so every
        /// bad field shows its own error at once. errorText keeps only the last message and serves
        /// as the pass/fail flag.
        /// </summary>
        public ReceiveMoneyTransferRequest ContinueButton_BlockingClicked()
        {
            ReceiveMoneyTransferRequest request = null;
            if (!IsLockOutEnabled)
            {
                this.ResetErrorText();

                string errorText = string.Empty;

                if (WUHelper.IsEmptyOrDefault(this.TrackingNumber))
                {
                    errorText = WesternUnionResources.ErrorTrackingNumberRequired;
                    this.TrackingNumberErrorText = errorText;
                }
                else if (this.TrackingNumber.Length != 10)
                {
                    errorText = WesternUnionResources.ErrorTrackingNumberInvalid;
                    this.TrackingNumberErrorText = errorText;
                }

                if (WUHelper.IsEmptyOrDefault(this.Street))
                {
                    errorText = WesternUnionResources.ErrorAddressRequired;
                    this.AddressErrorText = errorText;
                }
                if (WUHelper.IsEmptyOrDefault(this.ToAccount))
                {
                    errorText = WesternUnionResources.ErrorAccountRequired;
                    this.AccountErrorText = errorText;
                }
                if (WUHelper.IsEmptyOrDefault(this.ExpectedAmount))
                {
                    errorText = WesternUnionResources.ErrorExpectedAmountRequired;
                    this.ExpectedAmountErrorText = errorText;
                }
                else if (!WUHelper.ValidateMoney(this.ExpectedAmount))
                {
                    errorText = WesternUnionResources.ErrorAmountInvalid;
                    this.ExpectedAmountErrorText = errorText;
                }
                else
                {
                    // Reached only after ValidateMoney accepts the text; Convert.ToDecimal parses
                    // it with the current culture.
                    decimal checkAmount = Convert.ToDecimal(this.ExpectedAmount);

                    // With a maximum, the amount must lie between 1.00 and that maximum. For
                    // example, with a maximum of 1000, both 1500 and 0.50 get the limit message
                    // from GetReceiveErrorText. Without a maximum there is no upper bound, and
                    // only amounts below 1.00 fail, with ErrorAmountInvalid.
                    if (this.StateReceiveMaxDefault != null)
                    {
                        if (checkAmount > StateReceiveMaxDefault || checkAmount < AccountReceiveMinDefault)
                        {
                            errorText = GetReceiveErrorText();
                            this.ExpectedAmountErrorText = errorText;
                        }
                    }
                    else
                    {
                        if (checkAmount < AccountReceiveMinDefault)
                        {
                            errorText = WesternUnionResources.ErrorAmountInvalid;
                            this.ExpectedAmountErrorText = errorText;
                        }
                    }
                }

                if (string.IsNullOrWhiteSpace(errorText))
                {
                    // The nonce comes from the cached receive transfer when there is one, and from
                    // the cached profile otherwise.
                    request = new ReceiveMoneyTransferRequest
                    {
                        Amount = Convert.ToDecimal(this.ExpectedAmount),
                        MTCN = this.TrackingNumber,
                        ToAccount = this.AccountReference,
                        ToAddress = this.AddressIdentifier,
                        Nonce = RalreLia.Services.SessionCache.WUReceiveMoneyTransfer == null ? RalreLia.Services.SessionCache.WUProfile.Nonce : RalreLia.Services.SessionCache.WUReceiveMoneyTransfer.Nonce
                    };
                }
            }
            return request;
        }

        /// <summary>
        /// A locked response locks the whole form and leaves it on this page. Any other response is
        /// turned into a pending transaction: the principal and receiver amounts each fall back to
        /// the entered ExpectedAmount when the response leaves them null. The transaction is stored
        /// on WUUserProfile.Instance and passed to the review page.
        /// </summary>
        public async void GotoConfirm(ReceiveMoneyTransferResponse response)
        {
            if (response.IsReceiveLocked)
            {
                IsLockOutEnabled = true;
                OnPropertyChanged("IsLockOutEnabled");
                OnPropertyChanged("IsTrackingNumberEnabled");
                OnPropertyChanged("IsExpectedAmountEnabled");
                OnPropertyChanged("IsToAccountEnabled");
                OnPropertyChanged("IsAddressEnabled");
                OnPropertyChanged("IsAddressEnabled");
                OnPropertyChanged("IsContinueButtonEnabled");
                OnPropertyChanged("StackBackgroundColor");
                OnPropertyChanged("LabelEnabledStyle");
                OnPropertyChanged("LabelEnabledStyle2");
                OnPropertyChanged("EntryEnabledStyle");
                OnPropertyChanged("EntryPlaceholderColor");
                OnPropertyChanged("ContinueButtonTextColor");
                OnPropertyChanged("ContinueButtonBackgroundColor");
            }
            else
            {
                WUPendingReceiveTransaction pdTransaction = new WUPendingReceiveTransaction
                {
                    MTCNNumber = TrackingNumber,
                    Amount = Convert.ToDecimal(response.Transfer.PrincipalAmount == null ? Convert.ToDecimal(this.ExpectedAmount) : response.Transfer.PrincipalAmount),
                    ReceiverAmount = Convert.ToDecimal(response.Transfer.Amount == null ? Convert.ToDecimal(this.ExpectedAmount) : response.Transfer.Amount),
                    ReceiverName = string.Format("{0} {1}", response.Transfer.Receiver.GivenName, response.Transfer.Receiver.Surname),
                    ReceiverAddress = response.Transfer.Receiver.Address.FormattedAddress,
                    AccountMask = SenderProfile.SelectedRecieveAccount.AccountMask,
                    AccountName = ToAccount,
                    Date = DateTime.Now,
                    SenderName = string.Format("{0} {1}", response.Transfer.Sender.GivenName, response.Transfer.Sender.Surname.ToString(",")),
                    SenderCityStateZip = response.Transfer.Sender.Destination

                };

                WUUserProfile.Instance.PendingReceiveTransaction = pdTransaction;
                await _nav.PushAsyncSingle(new ReceiveMoneyReviewPage(WUUserProfile.Instance.PendingReceiveTransaction), true);
            }

        }

        /// <summary>
        /// Ignored unless there is more than one address. Each tap creates a new picker page with
        /// its own handler. The handler updates the shown address, the selection on SenderProfile
        /// and AddressIdentifier, then recomputes the maximum for the new state and refreshes the
        /// hint.
        /// </summary>
        public async void NavigateAddressTap_Tapped(object sender, EventArgs e)
        {
            if (IsAddressSelectionVisible)
            {
                this.ResetErrorText();
                WUAddressSelectionPage addressSelectPage = new WUAddressSelectionPage(this.SenderProfile.ListOfAddresses, WesternUnionResources.ReceiversAddress);
                addressSelectPage.AddressSelected += (senderx, ex) =>
                {

                    this.Street = ex.SelectedAddress.Street;
                    this.CityStateZip = string.Format("{0} {1}", ex.SelectedAddress.CityState, ex.SelectedAddress.PostalCode);
                    SenderProfile.SelectedAddress = ex.SelectedAddress;
                    this.AddressIdentifier = ex.SelectedAddress.Id;
                    GetMaxReceiveLimit(ex.SelectedAddress.State);
                    SetReceiveErrorText();
                };
                await _nav.PushAsyncSingle(addressSelectPage, true);

            }
        }

        /// <summary>
        /// Ignored unless there is more than one receive account. The handler updates the balance,
        /// label, selection and reference. It then reloads the account limit, and
        /// GetReceiveLimitForState recomputes the maximum using the currently selected address.
        /// </summary>
        public async void NavigateAccountTap_Tapped(object sender, EventArgs e)
        {
            if (IsAccountSelectionVisible)
            {
                this.ResetErrorText();


                WUAccountSelectionPage accountSelectPage = new WUAccountSelectionPage(this.SenderProfile.ListOfReceiveAccounts, WesternUnionResources.ToAccount);
                accountSelectPage.AccountSelected += (senderx, ex) =>
                {
                    this.AccountBalance = CurrencyFormatter.ToCurrency(ex.SelectedAccount.Balance);

                    this.ToAccount = ex.SelectedAccount.GetAccountLabel(12);
                    this.SenderProfile.SelectedRecieveAccount = ex.SelectedAccount;
                    this.AccountReference = ex.SelectedAccount.Reference;
                    // Changing the account updates the account limit, and the maximum and hint are
                    // recomputed from it.
                    AccountReceiveMaxDefault = GetWUReceiveTransactionLimit(AccountReference);
                    GetReceiveLimitForState();
                };
                await _nav.PushAsyncSingle(accountSelectPage, true);
            }
        }

        /// <summary>
        /// Clears all four error texts, which hides their labels and shows the limit hint again. It
        /// then rebuilds the hint text from the current maximum, so the hint matches the state
        /// after an account or address change.
        /// </summary>
        public override void ResetErrorText()
        {
            this.TrackingNumberErrorText = string.Empty;
            this.ExpectedAmountErrorText = string.Empty;
            this.AccountErrorText = string.Empty;
            this.AddressErrorText = string.Empty;
            SetReceiveErrorText();
        }


        /// <summary>
        /// Runs only for non-null text in a focused entry, and clears errors on every keystroke.
        /// Text that does not match the pattern of at most 10 digits is replaced by the previous
        /// text, e.g. typing "12a" puts "12" back. That write raises another change whose text
        /// matches, so it does not repeat.
        /// </summary>
        public void TrackingNumberEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            var _sender = (Entry)sender;

            if (e.NewTextValue != null && _sender.IsFocused)
            {
                string new_value = e.NewTextValue;
                this.ResetErrorText();
                // need to validate for numbers only.
                var cannonicalString = new_value;
                if (Regex.IsMatch(cannonicalString, @"^^\$?[0-9]{0,10}$") == false)
                {
                    _sender.Text = e.OldTextValue;
                }
            }
        }

        /// <summary>
        /// Accepts up to six whole digits with an optional point and up to two decimals. For
        /// example, "123456.78" and "12." pass, while "1234567" and "12.345" are reverted to the
        /// previous text. As with the tracking number, only focused entries are checked.
        /// </summary>
        public void SEntryField_TextChanged(object sender, TextChangedEventArgs e)
        {
            var _sender = (Entry)sender;

            if (e.NewTextValue != null && _sender.IsFocused)
            {
                string new_value = e.NewTextValue;
                this.ResetErrorText();
                // need to validate for dollars
                var cannonicalString = new_value;
                if (Regex.IsMatch(cannonicalString, @"^^\$?[0-9]{0,6}(\.[0-9]{0,2})?$") == false)  // numbers or numbers with 2 decimal places.
                {
                    _sender.Text = e.OldTextValue;
                }
            }
        }

        /// <summary>
        /// Replaces the contents of the shared state list in SessionCache with one States entry per
        /// subregion, then recomputes the maximum. Until this runs, GetMaxReceiveLimit finds no
        /// states and falls back to the account limit.
        /// </summary>
        public void LoadStates(DestinationRegionResponse response)
        {
            SessionCache.WUHelperData.ListOfUSAStates.Clear();
            foreach (DestinationRegion dr in response.Subregions)
            {

                States rt = new States(dr);
                SessionCache.WUHelperData.ListOfUSAStates.Add(rt);
            }

            GetReceiveLimitForState();
        }

        /// <summary>
        /// With a selected address, the maximum comes from that address's state; without one, the
        /// account limit is used as is. Either way, the hint text is refreshed afterwards.
        /// </summary>
        public void GetReceiveLimitForState()
        {
            if (SenderProfile.SelectedAddress != null)
            {
                GetMaxReceiveLimit(SenderProfile.SelectedAddress.State);
            }
            else
            {
                StateReceiveMaxDefault = AccountReceiveMaxDefault;
            }
            SetReceiveErrorText();
        }

        private void SetReceiveErrorText()
        {
            ReceiveLimitText = GetReceiveErrorText();
        }

        /// <summary>
        /// Empty when there is no maximum, which leaves the hint blank. Otherwise the maximum is
        /// formatted as currency into the ToReceiveMoreThan resource; the same text also serves as
        /// the amount error when the amount is out of range.
        /// </summary>
        private String GetReceiveErrorText()
        {

            String returnValue = string.Empty;
            if (StateReceiveMaxDefault != null)
            {

                returnValue = String.Format(
                    WesternUnionResources.ToReceiveMoreThan,
                    CurrencyFormatter.ToCurrency(StateReceiveMaxDefault));
            }
            return returnValue;

        }

        private void GetMaxReceiveLimit(string sState)
        {
            // Start from the account limit so a blank state or an empty state list still leaves a
            // usable maximum. The branches below only ever lower the maximum to the state's own
            // value or keep the account value.
            StateReceiveMaxDefault = AccountReceiveMaxDefault;
            if (!string.IsNullOrWhiteSpace(sState) &&
                SessionCache.WUHelperData.ListOfUSAStates != null &&
                SessionCache.WUHelperData.ListOfUSAStates.Count > 0)
            {
                // When no loaded state has this ISO code, the account limit is kept.
                States state = SessionCache.WUHelperData.ListOfUSAStates.FirstOrDefault(c => c.DestinationRegion.Codes.ISO == sState);
                // The lower of the state's own maximum and the account limit applies. For example, with an account
                // limit of 2500 and a state maximum of 1000, the amount is checked against 1000.
                if (state != null && state.DestinationRegion.ReceiveMaxAmount != null)
                {
                    // When the account has no limit, the state's own maximum is used by itself.
                    StateReceiveMaxDefault = AccountReceiveMaxDefault != null
                        ? Math.Min(state.DestinationRegion.ReceiveMaxAmount.Value, AccountReceiveMaxDefault.Value)
                        : state.DestinationRegion.ReceiveMaxAmount.Value;
                }
                else if (AccountReceiveMaxDefault != null)
                {
                    StateReceiveMaxDefault = (decimal)AccountReceiveMaxDefault;
                }
            }
        }

        /// <summary>
        /// Looks up the cached account whose Reference matches and scans its transaction settings
        /// for the first one of type WesternUnionReceive. It returns that setting's amount,
        /// stopping there even when the amount is null. It returns null when there are no cached
        /// accounts, no matching account or no such setting.
        /// </summary>
        private decimal? GetWUReceiveTransactionLimit(int reference)
        {
            decimal? returnValue = null;

            if (SessionCache.Accounts != null)
            {
                BankAccount account =
                    SessionCache.Accounts.Find(
                        delegate (BankAccount a) { return a.Reference == reference; });

                if ((account != null) && (account.Transactions != null))
                {
                    foreach (TransactionSettings setting in account.Transactions)
                    {
                        if (setting.Transaction.Value == OnlineTransactionType.WesternUnionReceive)
                        {
                            if (setting.TransactionAmount != null)
                            {
                                returnValue = setting.TransactionAmount.Value;
                            }
                            break;
                        }
                    }

                }
            }
            return returnValue;
        }
    }
}
