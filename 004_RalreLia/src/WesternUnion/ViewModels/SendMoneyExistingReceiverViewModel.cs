/*
 * The view model backs the send-money screen for a receiver already on the pending transaction. It
 * copies the sender's address, phone, account and any pending amount from SenderProfile into
 * bindable properties, and rebuilds the currency list in LocalService.SessionCache. It then
 * chooses between a one-amount and a two-amount layout, with exchange-rate text for the second.
 * Tap handlers push selection pages and write the choice back into both the bound properties and
 * SenderProfile. The amount-entry handlers filter typing and set bUseDestinationCurrency, which
 * Next_BlockingClicked reads when it validates and builds the SendMoneyTransferRequest;
 * GotoServiceOptionsPage then takes the server response and moves on.
 */
using Bank.Online.WesternUnion;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using RalreLia.Helpers;
using RalreLia.Services;
using RalreLia.WesternUnion.Views;
using Xamarin.Forms;
using LocalService = RalreLia.Services;
using WUHelper = RalreLia.WesternUnion.WUHelper;

namespace RalreLia.WesternUnion.ViewModels
{
    /// <summary>
    /// Every setter returns early on an equal value and otherwise raises PropertyChanged. Several
    /// setters also raise changes for computed properties that read them, so bindings to those
    /// computed values refresh too.
    /// </summary>
    public class SendMoneyExistingReceiverViewModel : BaseWesternUnionViewModel
    {
        /// <summary>
        /// The three selection flags start true, but the constructor recomputes each one from its
        /// list count. The matching tap handlers open their picker only while the flag is true.
        /// </summary>
        private bool bIsAddressSelectionVisible = true;
        private bool bIsPhoneSelectionVisible = true;
        private bool bIsAccountSelectionVisible = true;
        private Receivers _receiver;
        public Receivers Receiver { get { return _receiver; } set { if (Equals(_receiver, value)) { return; } _receiver = value; OnPropertyChanged(nameof(Receiver)); } }
        private string _ReceiverName;
        public string ReceiverName { get { return _ReceiverName; } set { if (string.Equals(_ReceiverName, value)) { return; } _ReceiverName = value; OnPropertyChanged(nameof(ReceiverName)); } }
        private string _ReceiverDestination;
        public string ReceiverDestination { get { return _ReceiverDestination; } set { if (string.Equals(_ReceiverDestination, value)) { return; } _ReceiverDestination = value; OnPropertyChanged(nameof(ReceiverDestination)); } }

        private string _street;
        /// <summary>
        /// Also raises AddressStyle, because AddressStyle is computed from Street.
        /// </summary>
        public string Street { get { return _street; } set { if (string.Equals(_street, value)) { return; } _street = value; OnPropertyChanged(nameof(AddressStyle)); OnPropertyChanged(nameof(Street)); } }
        private string _cityStateZip;
        public string CityStateZip { get { return _cityStateZip; } set { if (string.Equals(_cityStateZip, value)) { return; } _cityStateZip = value; OnPropertyChanged(nameof(CityStateZip)); } }
        private string _AddressErrorText;
        /// <summary>
        /// Setting the error text also sets IsAddressErrorTextVisible, so null or empty hides the
        /// label and any other text shows it. The phone, account and amount error properties follow
        /// the same rule, which is how ResetErrorText hides all four labels.
        /// </summary>
        public string AddressErrorText { get { return _AddressErrorText; } set { if (string.Equals(_AddressErrorText, value)) { return; } _AddressErrorText = value; IsAddressErrorTextVisible = !string.IsNullOrEmpty(_AddressErrorText); OnPropertyChanged(nameof(AddressErrorText)); } }
        private bool _IsAddressErrorTextVisible;
        public bool IsAddressErrorTextVisible { get { return _IsAddressErrorTextVisible; } set { if (_IsAddressErrorTextVisible == value) { return; } _IsAddressErrorTextVisible = value; OnPropertyChanged(nameof(IsAddressErrorTextVisible)); } }


        private string _phoneNumber;
        /// <summary>
        /// Also raises PhoneStyle, which is computed from PhoneNumber.
        /// </summary>
        public string PhoneNumber { get { return _phoneNumber; } set { if (string.Equals(_phoneNumber, value)) { return; } _phoneNumber = value; OnPropertyChanged(nameof(PhoneStyle)); OnPropertyChanged(nameof(PhoneNumber)); } }
        private string _PhoneNumberErrorText;
        public string PhoneNumberErrorText { get { return _PhoneNumberErrorText; } set { if (string.Equals(_PhoneNumberErrorText, value)) { return; } _PhoneNumberErrorText = value; IsPhoneNumberErrorTextVisible = !string.IsNullOrEmpty(_PhoneNumberErrorText); OnPropertyChanged(nameof(PhoneNumberErrorText)); } }
        private bool _IsPhoneNumberErrorTextVisible;
        public bool IsPhoneNumberErrorTextVisible { get { return _IsPhoneNumberErrorTextVisible; } set { if (_IsPhoneNumberErrorTextVisible == value) { return; } _IsPhoneNumberErrorTextVisible = value; OnPropertyChanged(nameof(IsPhoneNumberErrorTextVisible)); } }

        private string _account;
        /// <summary>
        /// Also raises AccountStyle and AccountBalanceDisplay, since both read Account. The balance
        /// display is empty while Account is blank.
        /// </summary>
        public string Account { get { return _account; } set { if (string.Equals(_account, value)) { return; } _account = value; OnPropertyChanged(nameof(AccountStyle)); OnPropertyChanged(nameof(AccountBalanceDisplay)); OnPropertyChanged(nameof(Account)); } }
        private string _AccountErrorText;
        public string AccountErrorText { get { return _AccountErrorText; } set { if (string.Equals(_AccountErrorText, value)) { return; } _AccountErrorText = value; IsAccountErrorTextVisible = !string.IsNullOrEmpty(_AccountErrorText); OnPropertyChanged(nameof(AccountErrorText)); } }
        private bool _IsAccountErrorTextVisible;
        public bool IsAccountErrorTextVisible { get { return _IsAccountErrorTextVisible; } set { if (_IsAccountErrorTextVisible == value) { return; } _IsAccountErrorTextVisible = value; OnPropertyChanged(nameof(IsAccountErrorTextVisible)); } }

        private string _amount;
        public string Amount { get { return _amount; } set { if (string.Equals(_amount, value)) { return; } _amount = value; OnPropertyChanged(nameof(Amount)); } }
        /// <summary>
        /// Holds the amount in the receiving currency. UpdateCurrency and the currency picker fill
        /// it as Amount times the exchange rate. SEntryFieldMXN_TextChanged works the other way and
        /// divides typed text back into Amount.
        /// </summary>
        private string _amountMXN;
        public string AmountMXN { get { return _amountMXN; } set { if (string.Equals(_amountMXN, value)) { return; } _amountMXN = value; OnPropertyChanged(nameof(AmountMXN)); } }
        private string _AmountErrorText;
        public string AmountErrorText { get { return _AmountErrorText; } set { if (string.Equals(_AmountErrorText, value)) { return; } _AmountErrorText = value; IsAmountErrorTextVisible = !string.IsNullOrEmpty(_AmountErrorText); OnPropertyChanged(nameof(AmountErrorText)); } }
        private bool _IsAmountErrorTextVisible;
        public bool IsAmountErrorTextVisible { get { return _IsAmountErrorTextVisible; } set { if (_IsAmountErrorTextVisible == value) { return; } _IsAmountErrorTextVisible = value; OnPropertyChanged(nameof(IsAmountErrorTextVisible)); } }

        private string _placeHolder;
        public string PlaceHolder { get { return _placeHolder; } set { if (string.Equals(_placeHolder, value)) { return; } _placeHolder = value; OnPropertyChanged(nameof(PlaceHolder)); } }
        private string _placeHolderMXN;
        public string PlaceHolderMXN { get { return _placeHolderMXN; } set { if (string.Equals(_placeHolderMXN, value)) { return; } _placeHolderMXN = value; OnPropertyChanged(nameof(PlaceHolderMXN)); } }

        private string _currencySymbol;
        public string CurrencySymbol { get { return _currencySymbol; } set { if (string.Equals(_currencySymbol, value)) { return; } _currencySymbol = value; OnPropertyChanged(nameof(CurrencySymbol)); } }
        private string _currencySymbolMXN;
        public string CurrencySymbolMXN { get { return _currencySymbolMXN; } set { if (string.Equals(_currencySymbolMXN, value)) { return; } _currencySymbolMXN = value; OnPropertyChanged(nameof(CurrencySymbolMXN)); } }

        private string _currencyCode;
        public string CurrencyCode { get { return _currencyCode; } set { if (string.Equals(_currencyCode, value)) { return; } _currencyCode = value; OnPropertyChanged(nameof(CurrencyCode)); } }
        private string _currencyCodeMXN;
        public string CurrencyCodeMXN { get { return _currencyCodeMXN; } set { if (string.Equals(_currencyCodeMXN, value)) { return; } _currencyCodeMXN = value; OnPropertyChanged(nameof(CurrencyCodeMXN)); } }

        private Addresses _address;
        public Addresses Address { get { return _address; } set { if (Equals(_address, value)) { return; } _address = value; OnPropertyChanged(nameof(Address)); } }
        private Accounts _selectedAccount;
        public Accounts SelectedAccount { get { return _selectedAccount; } set { if (Equals(_selectedAccount, value)) { return; } _selectedAccount = value; OnPropertyChanged(nameof(SelectedAccount)); } }

        private string _accountBalance;
        /// <summary>
        /// Also raises AccountBalanceDisplay, which embeds this value.
        /// </summary>
        public string AccountBalance { get { return _accountBalance; } set { if (string.Equals(_accountBalance, value)) { return; } _accountBalance = value; OnPropertyChanged(nameof(AccountBalanceDisplay)); OnPropertyChanged(nameof(AccountBalance)); } }
        private string _exchangeRate;
        public string ExchangeRate { get { return _exchangeRate; } set { if (string.Equals(_exchangeRate, value)) { return; } _exchangeRate = value; OnPropertyChanged(nameof(ExchangeRate)); } }

        /// <summary>
        /// Returns empty while Account is blank or whitespace; otherwise it returns the
        /// AvailableBalance text, a space and AccountBalance, for example "&lt;AvailableBalance&gt;
        /// 1,234.56".
        /// </summary>
        public string AccountBalanceDisplay { get { return string.IsNullOrWhiteSpace(Account) ? string.Empty : string.Format("{0} {1}", WesternUnionResources.AvailableBalance, AccountBalance); } }

        public bool IsAddressSelectionVisible { get { return bIsAddressSelectionVisible; } set { if (bIsAddressSelectionVisible == value) { return; } bIsAddressSelectionVisible = value; OnPropertyChanged(nameof(IsAddressSelectionVisible)); } }
        public bool IsPhoneSelectionVisible { get { return bIsPhoneSelectionVisible; } set { if (bIsPhoneSelectionVisible == value) { return; } bIsPhoneSelectionVisible = value; OnPropertyChanged(nameof(IsPhoneSelectionVisible)); } }
        public bool IsAccountSelectionVisible { get { return bIsAccountSelectionVisible; } set { if (bIsAccountSelectionVisible == value) { return; } bIsAccountSelectionVisible = value; OnPropertyChanged(nameof(IsAccountSelectionVisible)); } }

        private bool _IsExchangeRateVisible;
        public bool IsExchangeRateVisible { get { return _IsExchangeRateVisible; } set { if (_IsExchangeRateVisible == value) { return; } _IsExchangeRateVisible = value; OnPropertyChanged(nameof(IsExchangeRateVisible)); } }
        private bool _IsCurrencySelectorVisible;
        public bool IsCurrencySelectorVisible { get { return _IsCurrencySelectorVisible; } set { if (_IsCurrencySelectorVisible == value) { return; } _IsCurrencySelectorVisible = value; OnPropertyChanged(nameof(IsCurrencySelectorVisible)); } }

        /// <summary>
        /// UpdateCurrency shows V1 when the sending and receiving currencies match and V2 when they
        /// differ; V3 is only ever set to false here.
        /// </summary>
        private bool _IsAmountV1Visible;
        public bool IsAmountV1Visible { get { return _IsAmountV1Visible; } set { if (_IsAmountV1Visible == value) { return; } _IsAmountV1Visible = value; OnPropertyChanged(nameof(IsAmountV1Visible)); } }
        private bool _IsAmountV2Visible;
        public bool IsAmountV2Visible { get { return _IsAmountV2Visible; } set { if (_IsAmountV2Visible == value) { return; } _IsAmountV2Visible = value; OnPropertyChanged(nameof(IsAmountV2Visible)); } }
        private bool _IsAmountV3Visible;
        public bool IsAmountV3Visible { get { return _IsAmountV3Visible; } set { if (_IsAmountV3Visible == value) { return; } _IsAmountV3Visible = value; OnPropertyChanged(nameof(IsAmountV3Visible)); } }
        private bool _IsMXNEnabled;
        /// <summary>
        /// Also raises AmmountMXNBackGround, which is white while the receiving-amount field is
        /// enabled and light gray otherwise.
        /// </summary>
        public bool IsMXNEnabled { get { return _IsMXNEnabled; } set { if (_IsMXNEnabled == value) { return; } _IsMXNEnabled = value; OnPropertyChanged(nameof(AmmountMXNBackGround)); OnPropertyChanged(nameof(IsMXNEnabled)); } }

        /// <summary>
        /// Each style picks LookupSelectionText while its value is empty or default by
        /// WUHelper.IsEmptyOrDefault, and LookupSelectionLabelText once it holds a value.
        /// </summary>
        public Style PhoneStyle { get { return WUHelper.IsEmptyOrDefault(PhoneNumber) ? StyleHelper.LookupSelectionText : StyleHelper.LookupSelectionLabelText; } }
        public Style AccountStyle { get { return WUHelper.IsEmptyOrDefault(Account) ? StyleHelper.LookupSelectionText : StyleHelper.LookupSelectionLabelText; } }
        public Style AddressStyle { get { return WUHelper.IsEmptyOrDefault(Street) ? StyleHelper.LookupSelectionText : StyleHelper.LookupSelectionLabelText; } }
        public Color AmmountMXNBackGround { get { return IsMXNEnabled ? Color.White : Color.FromHex(ColorResources.VeryLightGrayBackground); } }

        /// <summary>
        /// Null means the selected account has no upper limit; GetWUTransactionLimit fills it
        /// whenever an account is chosen. The minimum is always 1.00.
        /// </summary>
        private decimal? AccountTransferMaxDefault = null;
        private decimal AccountTransferMinDefault = 1.00M;
        /// <summary>
        /// True only after the user types into the focused receiving-amount entry. It tells
        /// Next_BlockingClicked to send the receiving amount and currency. Typing in the sending
        /// entry, UpdateReceiver and a receiver country change clear it.
        /// </summary>
        private bool bUseDestinationCurrency = false;

        /// <summary>
        /// UpdateReceiver runs first. CurrencyCode is set before UpdateCurrency, which runs last
        /// because it compares SendingCurrency with the receiving currency it loads and reads the
        /// pending Amount.
        /// </summary>
        public SendMoneyExistingReceiverViewModel(INavigation nav) : base(nav)
        {
            UpdateReceiver();

            Street = SenderProfile.Street;
            CityStateZip = string.Format("{0} {1}", SenderProfile.CityState, SenderProfile.PostalCode);

            PhoneNumber = SenderProfile.PhoneNumber;

            // Fixed to "USD". It is used only in the amount-required message when two amounts are
            // shown.
            CurrencySymbol = "USD";

            // The account picker appears only with more than one send account. A single account is
            // still preselected below, so the label and limit are filled either way.
            IsAccountSelectionVisible = ((SenderProfile.ListOfSendAccounts != null) && (SenderProfile.ListOfSendAccounts.Count > 1));

            if ((SenderProfile.ListOfSendAccounts != null) && (SenderProfile.ListOfSendAccounts.Count > 0))
            {
                // With no prior choice, the first send account becomes the selection. It is stored
                // on SenderProfile so that Next_BlockingClicked and GotoServiceOptionsPage read
                // the same account.
                if (SenderProfile.SelectedAccount == null)
                {
                    SenderProfile.SelectedAccount = SenderProfile.ListOfSendAccounts[0];
                }

                AccountBalance = CurrencyFormatter.ToCurrency(SenderProfile.SelectedAccount.Balance);

                // Uses the same GetAccountLabel(12) call as the account picker callback, so the
                // label looks the same whether it was preselected or picked.
                Account = SenderProfile.SelectedAccount.GetAccountLabel(12);

                // The limit is looked up by the account's Reference; null leaves only the 1.00
                // minimum in force.
                AccountTransferMaxDefault = GetWUTransactionLimit(SenderProfile.SelectedAccount.Reference);
            }

            // Like the account picker, the address and phone pickers open only when there is more
            // than one choice.
            IsAddressSelectionVisible = (SenderProfile.ListOfAddresses.Count > 1);
            IsPhoneSelectionVisible = (SenderProfile.ListOfPhoneNumbers.Count > 1);

            // A pending amount is restored only when it is positive, so zero leaves the entry
            // empty and its placeholder visible.
            if (SenderProfile.PendingTransaction.Amount > 0.0M)
            {
                Amount = CurrencyFormatter.ToCurrency(SenderProfile.PendingTransaction.Amount, false, false);
            }

            CurrencyCode = SenderProfile.PendingTransaction.SendingCurrency;

            UpdateCurrency();
        }

        /// <summary>
        /// Resets the screen to the single-amount layout and takes the receiving currency and rate
        /// from the session transfer. It rebuilds the currency list, then switches to the
        /// two-amount layout if the sending and receiving currencies differ. It runs from the
        /// constructor and again after the receiver is edited.
        /// </summary>
        private void UpdateCurrency()
        {
            IsCurrencySelectorVisible = false;

            IsAmountV1Visible = true;
            IsAmountV2Visible = false;
            IsAmountV3Visible = false;
            IsMXNEnabled = false;

            ExchangeRate = string.Empty;

            PlaceHolder = string.Empty;
            PlaceHolderMXN = string.Empty;

            CurrencySymbolMXN = string.Empty;
            // The receiving currency code comes from the session transfer's currency and
            // overwrites PendingTransaction.ReceivingCurrency just below.
            CurrencyCodeMXN = LocalService.SessionCache.WUSendMoneyTransfer.Transfer.Currency.Code;

            SenderProfile.PendingTransaction.ReceivingCurrency = LocalService.SessionCache.WUSendMoneyTransfer.Transfer.Currency.Code;
            // The rate is taken from the first service offering on the session transfer and
            // replaces any rate chosen earlier.
            SenderProfile.PendingTransaction.ExchangeRate = LocalService.SessionCache.WUSendMoneyTransfer.ServiceOfferings[0].ExchangeRate;

            // The shared list is cleared first so repeated calls do not pile up duplicate entries.
            LocalService.SessionCache.WUHelperData.ListOfCurrencies.Clear();

            // With no destination currencies, the list gets one USD entry at rate 1.000, so the
            // currency selector stays hidden.
            if (LocalService.SessionCache.WUSendMoneyTransfer.DestinationCurrencies == null)
            {
                LocalService.SessionCache.WUHelperData.ListOfCurrencies.Add(new Currency(WesternUnionResources.UnitedStates)
                {
                    CurrencySymbol = WesternUnionResources.USD,
                    ExchangeRate = 1.000M
                });
            }
            else
            {
                // Each destination currency gets the pending rate, except USD, which is forced to
                // 1.0000. For example, destinations USD and one other code give two entries, USD
                // at 1.0000 and the other at the offering rate, and the count of two shows the
                // selector.
                foreach (Bank.Online.WesternUnion.CurrencyDetail curDetail in LocalService.SessionCache.WUSendMoneyTransfer.DestinationCurrencies)
                {
                    Currency tmpCurrency = new Currency(curDetail.Name)
                    {
                        ExchangeRate = SenderProfile.PendingTransaction.ExchangeRate,
                        CurrencySymbol = curDetail.Code
                    };

                    if (tmpCurrency.CurrencySymbol.Equals(WesternUnionResources.USD))
                    {
                        tmpCurrency.ExchangeRate = 1.0000M;
                    }

                    LocalService.SessionCache.WUHelperData.ListOfCurrencies.Add(tmpCurrency);
                }
            }

            IsCurrencySelectorVisible = (LocalService.SessionCache.WUHelperData.ListOfCurrencies.Count > 1);

            // The receiving-amount field is editable only if the receiver's state region supports
            // currency fixation. When StateRegion is null, the country region decides instead.
            if (!(SenderProfile.PendingTransaction.SendingCurrency.Equals(SenderProfile.PendingTransaction.ReceivingCurrency)))
            {
                IsMXNEnabled = ((SenderProfile.PendingTransaction.Receiver.StateRegion != null) ? SenderProfile.PendingTransaction.Receiver.StateRegion.SupportsCurrencyFixation : SenderProfile.PendingTransaction.Receiver.CountryRegion.SupportsCurrencyFixation);
                if (SenderProfile.PendingTransaction.Amount > 0.0M)
                {
                    // The receiving amount is prefilled from the pending amount. For example, 100
                    // at rate 17.2500 gives AmountMXN formatted from 1725.00.
                    AmountMXN = CurrencyFormatter.ToCurrency(SenderProfile.PendingTransaction.Amount * SenderProfile.PendingTransaction.ExchangeRate, false, false);
                }

                IsAmountV1Visible = false;
                IsAmountV2Visible = true;

                PlaceHolder = string.Format("{0} {1}", SenderProfile.PendingTransaction.SendingCurrency, WesternUnionResources.Amount.ToLower());
                if (IsMXNEnabled)
                {
                    PlaceHolderMXN = string.Format("{0} {1}", SenderProfile.PendingTransaction.ReceivingCurrency, WesternUnionResources.Amount.ToLower());
                }
                else
                {
                    // Without fixation the user cannot type a receiving amount, so the flag is
                    // cleared and the request uses the sending amount. The placeholder becomes a
                    // run of spaces instead of an amount prompt.
                    bUseDestinationCurrency = false;
                    PlaceHolderMXN = "                   ";
                }
                CurrencySymbolMXN = SenderProfile.PendingTransaction.ReceivingCurrency;

                // Produces "<ExchangeRate label>: 1.00 <sending> = <rate to 4 places>
                // <receiving>", for example 17.25 shown as 17.2500.
                ExchangeRate = string.Format("{3}: 1.00 {0} = {1} {2}", SenderProfile.PendingTransaction.SendingCurrency, SenderProfile.PendingTransaction.ExchangeRate.ToString("F4"), SenderProfile.PendingTransaction.ReceivingCurrency, WesternUnionResources.ExchangeRate);
            }

            // The exchange row shows only when the text above was built, which happens only when
            // the two currencies differ.
            IsExchangeRateVisible = !string.IsNullOrWhiteSpace(ExchangeRate);
        }

        /// <summary>
        /// Copies the receiver's name and destination from the pending transaction and clears
        /// bUseDestinationCurrency. It raises both changes explicitly so bindings refresh even when
        /// the setters saw equal values.
        /// </summary>
        private void UpdateReceiver()
        {
            ReceiverName = SenderProfile.PendingTransaction.Receiver.ReceiverName;
            ReceiverDestination = SenderProfile.PendingTransaction.Receiver.ReceiverDestination;

            bUseDestinationCurrency = false;
            OnPropertyChanged(nameof(ReceiverName));
            OnPropertyChanged(nameof(ReceiverDestination));
        }

        /// <summary>
        /// Each assignment also hides its label through the error-text setters.
        /// </summary>
        public override void ResetErrorText()
        {
            PhoneNumberErrorText = string.Empty;
            AddressErrorText = string.Empty;
            AmountErrorText = string.Empty;
            AccountErrorText = string.Empty;
        }

        /// <summary>
        /// Remembers the receiver's country before the edit page opens, so RPage_ReceiversUpdated
        /// can tell whether the country changed.
        /// </summary>
        private string lastCountryId;
        /// <summary>
        /// A fresh edit page is created and its ReceiversUpdated event is subscribed on each tap
        /// before the page is pushed.
        /// </summary>
        public async void NavigateTap_Tapped(object sender, EventArgs e)
        {
            ResetErrorText();
            lastCountryId = SenderProfile.PendingTransaction.Receiver.CountryRegion.Id;
            SendMoneyEditReceiverInfoPage rPage = new SendMoneyEditReceiverInfoPage(false);
            rPage.ReceiversUpdated += RPage_ReceiversUpdated;
            await NavigationExtensions.PushAsyncSingle(_nav, rPage);
        }

        /// <summary>
        /// A country change clears both amounts and the destination flag, since the old figures
        /// were tied to the old currencies. UpdateCurrency then reloads the currency and layout
        /// before UpdateReceiver refreshes the labels. The "Receiver Updated" message goes out
        /// last, with this view model as sender.
        /// </summary>
        private void RPage_ReceiversUpdated(object sender, ReceiversUpdatedEventArg e)
        {
            if (lastCountryId != e.ReceiversUpdated.CountryRegion.Id)
            {
                Amount = string.Empty;
                AmountMXN = string.Empty;
                bUseDestinationCurrency = false;
            }

            UpdateCurrency();
            UpdateReceiver();
            MessagingCenter.Send<object>(this, "Receiver Updated");
        }

        /// <summary>
        /// The callback updates the bound street and city line for display. It also updates
        /// SenderProfile's selected address and its street, city, state and country, which
        /// GotoServiceOptionsPage and the request read later.
        /// </summary>
        public async void NavigateAddressTap_Tapped(object sender, EventArgs e)
        {
            if (IsAddressSelectionVisible)
            {
                ResetErrorText();
                WUAddressSelectionPage addressSelectionPage = new WUAddressSelectionPage(SenderProfile.ListOfAddresses, WesternUnionResources.SenderAddress);
                addressSelectionPage.AddressSelected += (senderx, ex) =>
                {
                    Street = ex.SelectedAddress.Street;
                    CityStateZip = ex.SelectedAddress.CityStateZip;

                    SenderProfile.SelectedAddress = ex.SelectedAddress;
                    SenderProfile.Street = ex.SelectedAddress.Street;
                    SenderProfile.City = ex.SelectedAddress.City;
                    SenderProfile.State = ex.SelectedAddress.State;
                    SenderProfile.Country = ex.SelectedAddress.Country;
                };

                await NavigationExtensions.PushAsyncSingle(_nav, addressSelectionPage);
            }
        }

        /// <summary>
        /// The picked phone number both updates the bound PhoneNumber, which refreshes PhoneStyle,
        /// and becomes SenderProfile.SelectedPhoneNumber, whose Id goes into the transfer request.
        /// </summary>
        public async void NavigatePhoneNumberTap_Tapped(object sender, EventArgs e)
        {
            if (IsPhoneSelectionVisible)
            {
                ResetErrorText();
                WUPhoneNumberSelectionPage phoneSelectionPage = new WUPhoneNumberSelectionPage(SenderProfile.ListOfPhoneNumbers);
                phoneSelectionPage.PhoneNumberSelected += (senderx, ex) =>
                {
                    PhoneNumber = ex.SelectedPhoneNumber.PhoneNumber;

                    SenderProfile.SelectedPhoneNumber = ex.SelectedPhoneNumber;
                };

                await NavigationExtensions.PushAsyncSingle(_nav, phoneSelectionPage);
            }
        }

        /// <summary>
        /// Picking an account refreshes balance and label, stores the account on SenderProfile, and
        /// recomputes AccountTransferMaxDefault so Next_BlockingClicked checks the new account's
        /// limit. The balance notifications are raised again explicitly at the end.
        /// </summary>
        public async void NavigateAccountTap_Tapped(object sender, EventArgs e)
        {
            if (IsAccountSelectionVisible)
            {
                ResetErrorText();
                WUAccountSelectionPage accountSelectionPage = new WUAccountSelectionPage(SenderProfile.ListOfSendAccounts, WesternUnionResources.FromAccount);
                accountSelectionPage.AccountSelected += (senderx, ex) =>
                {
                    AccountBalance = CurrencyFormatter.ToCurrency(ex.SelectedAccount.Balance);
                    Account = ex.SelectedAccount.GetAccountLabel(12);

                    SenderProfile.SelectedAccount = ex.SelectedAccount;

                    AccountTransferMaxDefault = GetWUTransactionLimit(SenderProfile.SelectedAccount.Reference);

                    OnPropertyChanged(nameof(AccountBalance));
                    OnPropertyChanged(nameof(AccountBalanceDisplay));
                };

                await NavigationExtensions.PushAsyncSingle(_nav, accountSelectionPage);
            }
        }

        /// <summary>
        /// While this public flag is true, both amount TextChanged handlers ignore every change.
        /// </summary>
        public bool ByPass_TextChanged = false;
        /// <summary>
        /// Acts only on user typing in the focused entry, so text set by code does not clear
        /// bUseDestinationCurrency. The pattern allows an optional leading "$", up to 10 digits and
        /// an optional point with up to two decimals. For example, "12.34" passes, while "12.345"
        /// fails and is reverted to the old text because it is longer. A change that makes the text
        /// shorter is kept even if it fails the pattern.
        /// </summary>
        public void SEntryField_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!ByPass_TextChanged)
            {
                Entry entry = (Entry)sender;
                if (e.NewTextValue != null)
                {
                    if (((Entry)sender).IsFocused)
                    {
                        bUseDestinationCurrency = false;

                        string newText = e.NewTextValue;
                        ResetErrorText();

                        if (!Regex.IsMatch(newText, "^^\\$?[0-9]{0,10}(\\.[0-9]{0,2})?$"))
                        {
                            if ((e.OldTextValue?.Length ?? 0) <= newText.Length)
                            {
                                entry.Text = e.OldTextValue;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Skips the next receiving-amount change and is then reset to false at the end of that
        /// handler. The reset happens only while ByPass_TextChanged is false.
        /// </summary>
        public bool ByPass_MNX_TextChanged = false;
        /// <summary>
        /// Unlike the sending handler, this one clears error text even when the entry is not
        /// focused. When focused, it marks the receiving amount as the one to send. Valid text is
        /// divided by the pending exchange rate into Amount with two decimals. For example, "1725"
        /// at rate 17.25 gives Amount "100.00".
        /// </summary>
        public void SEntryFieldMXN_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!ByPass_TextChanged)
            {
                if (!ByPass_MNX_TextChanged)
                {
                    Entry entry = (Entry)sender;
                    if (e.NewTextValue != null)
                    {
                        string newText = e.NewTextValue;

                        ResetErrorText();
                        if (((Entry)sender).IsFocused)
                        {
                            // The sending handler acts only on a focused entry, so any text change
                            // that setting Amount causes in the other entry does not reset this
                            // flag.
                            bUseDestinationCurrency = true;
                            if (!Regex.IsMatch(newText, "^^\\$?[0-9]{0,10}(\\.[0-9]{0,2})?$"))
                            {
                                if ((e.OldTextValue?.Length ?? 0) <= newText.Length)
                                {
                                    entry.Text = e.OldTextValue;
                                }
                            }
                            else
                            {
                                string numberText = newText.TrimStart('$');
                                // A lone "$" trims to empty, and a lone "." cannot be converted;
                                // both are copied into Amount as-is instead of being parsed.
                                if (string.IsNullOrWhiteSpace(numberText) || numberText.Equals("."))
                                {
                                    Amount = numberText;
                                }
                                else
                                {
                                    decimal aDecimalValue = Convert.ToDecimal(numberText);
                                    aDecimalValue = aDecimalValue / SenderProfile.PendingTransaction.ExchangeRate;
                                    Amount = aDecimalValue.ToString("F2");
                                }
                            }
                        }
                    }
                }
                ByPass_MNX_TextChanged = false;
            }
        }

        /// <summary>
        /// Runs every check so each field shows its own error at once. errorMessageText keeps only
        /// the last message and serves as the pass or fail signal. The method returns null when any
        /// check failed, and a filled request otherwise.
        /// </summary>
        public SendMoneyTransferRequest Next_BlockingClicked()
        {
            SendMoneyTransferRequest smtr = null;
            string errorMessageText = string.Empty;
            decimal amountDecimal = 0.0M;

            ResetErrorText();

            if (WUHelper.IsEmptyOrDefault(Street) || WUHelper.IsEmptyOrDefault(CityStateZip))
            {
                errorMessageText = WesternUnionResources.ErrorAddressRequired;
                AddressErrorText = errorMessageText;
            }

            if (WUHelper.IsEmptyOrDefault(PhoneNumber))
            {
                errorMessageText = WesternUnionResources.ErrorPhoneNumberRequired;
                PhoneNumberErrorText = errorMessageText;
            }

            // The check fails if the label is empty or if no account object is stored, because the
            // request needs the account's Reference.
            if (WUHelper.IsEmptyOrDefault(Account) || SenderProfile.SelectedAccount == null)
            {
                errorMessageText = WesternUnionResources.ErrorAccountRequired;
                AccountErrorText = errorMessageText;
            }

            if (WUHelper.IsEmptyOrDefault(Amount))
            {
                // When the receiving-amount field is enabled, the message is formatted with both
                // currency symbols.
                errorMessageText = !IsMXNEnabled ? WesternUnionResources.ErrorAmountRequired
                                                : string.Format(WesternUnionResources.ErrorAmountRequiredMXNFormat, CurrencySymbol, CurrencySymbolMXN);
                AmountErrorText = errorMessageText;
            }
            else
            {
                // Amount is parsed only after WUHelper.ValidateMoney accepts it, so amountDecimal
                // stays 0 for missing or invalid input and the range check below is skipped.
                if (!WUHelper.ValidateMoney(Amount))
                {
                    errorMessageText = WesternUnionResources.ErrorAmountInvalid;
                    AmountErrorText = errorMessageText;
                }
                else
                {
                    amountDecimal = Convert.ToDecimal(Amount);
                }
            }

            // The limits apply to the sending Amount even when the receiving amount will be sent.
            // For example, with a 500 limit, 0.99 and 500.01 fail while 1.00 and 500 pass; with no
            // limit, only the 1.00 minimum applies.
            if (amountDecimal > 0.0M)
            {
                if (AccountTransferMaxDefault.HasValue)
                {
                    if ((amountDecimal > AccountTransferMaxDefault) || (amountDecimal < AccountTransferMinDefault))
                    {
                        errorMessageText = WesternUnionResources.ErrorAmountInvalid;
                        AmountErrorText = errorMessageText;
                    }
                }
                else
                {
                    if (amountDecimal < AccountTransferMinDefault)
                    {
                        errorMessageText = WesternUnionResources.ErrorAmountInvalid;
                        AmountErrorText = errorMessageText;
                    }
                }
            }

            if (string.IsNullOrWhiteSpace(errorMessageText))
            {
                // If the receiving amount was typed but both currency codes are equal, the request
                // falls back to the sending amount.
                if (bUseDestinationCurrency && CurrencyCode.Equals(CurrencyCodeMXN))
                {
                    bUseDestinationCurrency = false;
                }
                // Amount, AmountCurrency and Currency all come from the side that
                // bUseDestinationCurrency picks. SelectedAddress and SelectedPhoneNumber are
                // dereferenced here, so they must already be set on SenderProfile.
                smtr = new SendMoneyTransferRequest()
                {
                    Id = LocalService.SessionCache.WUSendMoneyTransfer.Transfer.Id,
                    Amount = Convert.ToDecimal(bUseDestinationCurrency ? AmountMXN : Amount),
                    AmountCurrency = bUseDestinationCurrency ? CurrencySource.Destination : CurrencySource.Origination,
                    Currency = bUseDestinationCurrency ? CurrencyCodeMXN : CurrencyCode,
                    FromAccount = SenderProfile.SelectedAccount.Reference,
                    FromAddress = SenderProfile.SelectedAddress.Id,
                    ContactPhone = SenderProfile.SelectedPhoneNumber.Id
                };

                // When the currency selector is shown and the sending amount is used, Currency
                // becomes the receiving code while AmountCurrency stays Origination. For example,
                // 100 entered in the sending field goes out as Amount 100 with Currency set to
                // CurrencyCodeMXN.
                if (IsCurrencySelectorVisible && (smtr.AmountCurrency == CurrencySource.Origination))
                {
                    smtr.Currency = CurrencyCodeMXN;
                }
            }

            return smtr;
        }

        /// <summary>
        /// Finds the cached bank account with a matching Reference and returns the amount of its
        /// first WesternUnionSend transaction setting. The result is null when no accounts are
        /// cached, none matches, no such setting exists, or the setting has no amount. The loop
        /// stops at the first matching setting even when its amount is empty.
        /// </summary>
        private decimal? GetWUTransactionLimit(int reference)
        {
            decimal? wuLimit = null;
            if (LocalService.SessionCache.Accounts is { })
            {
                Bank.Online.Accounts.BankAccount selectedAccount = LocalService.SessionCache.Accounts.Find((Bank.Online.Accounts.BankAccount a) => a.Reference.Equals(reference));

                if (selectedAccount is { })
                {
                    foreach (Bank.Online.Transactions.TransactionSettings transactionSetting in selectedAccount?.Transactions)
                    {
                        if (transactionSetting.Transaction.Value == Bank.Online.Transactions.OnlineTransactionType.WesternUnionSend)
                        {
                            if (transactionSetting.TransactionAmount.HasValue)
                            {
                                wuLimit = Convert.ToDecimal(transactionSetting.TransactionAmount.Value);
                            }

                            break;
                        }
                    }
                }
            }
            return wuLimit;
        }

        /// <summary>
        /// Copies the sender's name from the response and the address, phone and account from
        /// SenderProfile into PendingTransaction, sets the international flag and final amount,
        /// then opens the service option page.
        /// </summary>
        public async void GotoServiceOptionsPage(SendMoneyTransferResponse response)
        {
            SenderProfile.PendingTransaction.SenderName = string.Format("{0} {1}", response.Transfer.Sender.GivenName, response.Transfer.Sender.Surname);
            SenderProfile.PendingTransaction.SenderStreet = SenderProfile.Street;
            SenderProfile.PendingTransaction.SenderCity = SenderProfile.City;
            SenderProfile.PendingTransaction.SenderState = SenderProfile.State;
            SenderProfile.PendingTransaction.SenderCountry = SenderProfile.Country;
            SenderProfile.PendingTransaction.SenderPhoneNumber = SenderProfile.PhoneNumber;
            SenderProfile.PendingTransaction.SenderCityStateZip = SenderProfile.CityStateZip;
            SenderProfile.PendingTransaction.AccountName = SenderProfile.SelectedAccount.AccountName;
            SenderProfile.PendingTransaction.AccountMask = SenderProfile.SelectedAccount.AccountMask;

            // With a corridor value, the transfer is international unless that value compares
            // equal to "IN-COUNTRY". Without one, it is international unless the receiver's
            // country code is "US" or "USA".
            if (response.Transfer?.TxnCorridor !=  null)
            {
                SenderProfile.PendingTransaction.IsInternational = response.Transfer?.TxnCorridor.CompareTo("IN-COUNTRY") != 0;
            }
            else
            {
                SenderProfile.PendingTransaction.IsInternational = !(response.Transfer?.Receiver.Country.Codes?.ISO == "US" ||
                                                               response.Transfer?.Receiver.Country.Codes?.ISOLong == "USA"); 
            }

            // A service offering supplies both the rate and the principal amount. Otherwise the
            // response amount is used, falling back to the parsed Amount; that fallback is
            // evaluated before the call, so Amount is parsed even when the response carries a
            // value.
            if (response.Transfer.ServiceOffering is { })
            {
                SenderProfile.PendingTransaction.ExchangeRate = response.Transfer.ServiceOffering.ExchangeRate;
                SenderProfile.PendingTransaction.Amount = response.Transfer.ServiceOffering.PrincipalAmount;
            }
            else
            {
                SenderProfile.PendingTransaction.Amount = response.Transfer.Amount.GetValueOrDefault(Convert.ToDecimal(Amount));
            }

            SenderProfile.PendingTransaction.EligiblePickupContacts = response.EligiblePickupContacts;

            await NavigationExtensions.PushAsyncSingle(_nav, new SendMoneyServiceOptionPage());
        }

        /// <summary>
        /// Starts from PendingTransaction.CurrentCurrency. The callback stores the picked rate and
        /// currency, recalculates AmountMXN as Amount times the new rate, and rebuilds the exchange
        /// text with an asterisk after its label. For example, picking the USD entry at 1.0000
        /// copies Amount across and hides the exchange row because the codes now match. The
        /// trailing notifications refresh bindings even when the values were unchanged.
        /// </summary>
        public async void NavigateCurrencySelectionTap_Tapped(object sender, EventArgs e)
        {
            ResetErrorText();
            WUCurrencySelectionPage currencySelectionPage = new WUCurrencySelectionPage(SenderProfile.PendingTransaction.CurrentCurrency);
            currencySelectionPage.CurrencySelected += (senderx, ex) =>
            {
                SenderProfile.PendingTransaction.ExchangeRate = ex.CurrencySelected.ExchangeRate;
                SenderProfile.PendingTransaction.ReceivingCurrency = ex.CurrencySelected.CurrencySymbol;

                CurrencySymbolMXN = SenderProfile.PendingTransaction.ReceivingCurrency;

                CurrencyCodeMXN = ex.CurrencySelected.CurrencySymbol;

                if (!string.IsNullOrWhiteSpace(Amount))
                {
                    decimal aDecimalValue = Convert.ToDecimal(Amount);
                    aDecimalValue = aDecimalValue * SenderProfile.PendingTransaction.ExchangeRate;
                    AmountMXN = CurrencyFormatter.ToCurrency(aDecimalValue, false, false);
                }
                else
                {
                    AmountMXN = string.Empty;
                }

                ExchangeRate = string.Format("{3}*: 1.00 {0} = {1} {2}", SenderProfile.PendingTransaction.SendingCurrency, SenderProfile.PendingTransaction.ExchangeRate.ToString("F4"), SenderProfile.PendingTransaction.ReceivingCurrency, WesternUnionResources.ExchangeRate);

                if (IsMXNEnabled)
                {
                    PlaceHolderMXN = string.Format("{0} {1}", SenderProfile.PendingTransaction.ReceivingCurrency, WesternUnionResources.Amount.ToLower());
                }
                IsExchangeRateVisible = !SenderProfile.PendingTransaction.SendingCurrency.Equals(CurrencySymbolMXN);

                OnPropertyChanged(nameof(PlaceHolderMXN));
                OnPropertyChanged(nameof(CurrencySymbolMXN));
                OnPropertyChanged(nameof(AmountMXN));
                OnPropertyChanged(nameof(ExchangeRate));
                OnPropertyChanged(nameof(IsExchangeRateVisible));
            };

            await NavigationExtensions.PushAsyncSingle(_nav, currencySelectionPage);
        }

        /// <summary>
        /// Records the sending amount when its entry gains focus, with 0 for a blank entry, as the
        /// baseline for CheckAmountChanged.
        /// </summary>
        private decimal oldAmount = 0.0M;
        public void SEntryField_Focused(object sender, FocusEventArgs e)
        {
            oldAmount = string.IsNullOrWhiteSpace(Amount) ? 0.0M : Convert.ToDecimal(Amount);
        }

        private decimal oldAmountMXN = 0.0M;
        public void SEntryFieldMXN_Focused(object sender, FocusEventArgs e)
        {
            oldAmountMXN = string.IsNullOrWhiteSpace(AmountMXN) ? 0.0M : Convert.ToDecimal(AmountMXN);
        }

        /// <summary>
        /// Compares the current Amount with the baseline and then makes it the new baseline. For
        /// example, focus at 100 and an edit to 120 return true once, then false. A blank Amount
        /// returns false and leaves the baseline unchanged.
        /// </summary>
        public bool CheckAmountChanged()
        {
            bool changed = false;
            if (!string.IsNullOrWhiteSpace(Amount))
            {
                decimal newAmount = Convert.ToDecimal(Amount);
                changed = oldAmount != newAmount;
                oldAmount = newAmount;
            }
            return changed;
        }
        /// <summary>
        /// Works like CheckAmountChanged but on AmountMXN and the baseline taken when the receiving
        /// entry gained focus.
        /// </summary>
        public bool CheckAmountMNXChanged()
        {
            bool changed = false;
            if (!string.IsNullOrWhiteSpace(AmountMXN))
            {
                decimal newAmountMXN = Convert.ToDecimal(AmountMXN);
                changed = oldAmountMXN != newAmountMXN;
                oldAmountMXN = newAmountMXN;
            }
            return changed;
        }
    }
}
