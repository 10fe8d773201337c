/*
 * Turns cached session data into bindable state for a money-transfer overview screen and handles
 * that screen's taps and button presses. LoadWUProfile copies the cached profile's phones,
 * addresses, accounts, countries and earlier receivers into SenderProfile and the shared helper
 * data. LoadWUData then builds the transfer history from the cached search. Receive entries copy
 * SenderProfile's Street, PostalCode and PhoneNumber, and SenderName comes from the first send
 * transfer, so the profile should be loaded before the history. SetWUProfileAndSecondFactorState
 * chooses which of four mutually exclusive state flags is shown. The handlers use that prepared
 * state to decide between a dialog and a page push.
 */
using Xamarin.Forms;
using System.Collections.ObjectModel;
using System;
using System.Threading.Tasks;
using RalreLia.Helpers;
using Bank.Online.WesternUnion;
using RalreLia.Services;
using Bank.Online.Geography;
using RalreLia.WesternUnion.Views;

namespace RalreLia.WesternUnion.ViewModels
{
    /// <summary>
    /// Holds the screen state. Both WUHistory and SenderProfile.PreviousReceivers are always left
    /// with at least one entry, using an IsEmpty placeholder when there is no data.
    /// </summary>
    public class WesternUnionOverviewViewModel : BaseWesternUnionViewModel
    {
        /// <summary>
        /// Holds either the real transfer entries or a single placeholder whose IsEmpty is true,
        /// never an empty list once Reset or LoadWUData has run.
        /// </summary>
        private ObservableCollection<WUDataModel> _wuHistory;

        /// <summary>
        /// Assigned only by LoadWUData. It is either the newest-listed transfer or the placeholder.
        /// </summary>
        private WUDataModel _firstItem;

        /// <summary>
        /// This flag and the next three are all cleared and then exactly one is set by
        /// SetWUProfileAndSecondFactorState.
        /// </summary>
        private bool _SecondFactorEnabled;

        private bool _secondFactorDisabled;

        private bool _waitingPeriodEnabled;

        private bool _WUAccessBlockedEnabled;

        /// <summary>
        /// Holds the protection reason shown with the blocked or waiting states. It is emptied when
        /// the second factor is enabled.
        /// </summary>
        private string _BlockedReasonMessage;

        /// <summary>
        /// Gets or sets the wu history.
        /// </summary>
        /// <value>The wu history.</value>
        public ObservableCollection<WUDataModel> WUHistory
        {
            get { return _wuHistory; }
            set
            {
                // ObservableCollection does not override Equals, so this is a reference check.
                // Assigning the same instance raises nothing.
                if (Equals(WUHistory, value))
                {
                    return;
                }

                _wuHistory = value;
                OnPropertyChanged(nameof(WUHistory));
                // NumberOfTransactions is computed from WUHistory, so its change is raised
                // whenever the collection instance is replaced.
                OnPropertyChanged(nameof(NumberOfTransactions));
            }
        }

        /// <summary>
        /// Counts the placeholder too, so after Reset this returns 1. Its change is raised only
        /// when WUHistory is replaced, not when items are added or removed.
        /// </summary>
        public int NumberOfTransactions
        {
            get
            {
                return WUHistory.Count;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="WesternUnionOverviewViewModel"/> second factor enabled.
        /// </summary>
        /// <value><c>true</c> if second factor enabled; otherwise, <c>false</c>.</value>
        public bool SecondFactorEnabled
        {
            get { return _SecondFactorEnabled; }
            set
            {
                // Skips notification when the value is unchanged. The other flag setters follow
                // the same pattern.
                if (_SecondFactorEnabled == value)
                {
                    return;
                }

                _SecondFactorEnabled = value;
                OnPropertyChanged(nameof(SecondFactorEnabled));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="WesternUnionOverviewViewModel"/> second factor disabled.
        /// </summary>
        /// <value><c>true</c> if second factor disabled; otherwise, <c>false</c>.</value>
        public bool SecondFactorDisabled
        {
            get { return _secondFactorDisabled; }
            set
            {
                if (_secondFactorDisabled == value)
                {
                    return;
                }

                _secondFactorDisabled = value;
                OnPropertyChanged(nameof(SecondFactorDisabled));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="WesternUnionOverviewViewModel"/> waiting period enabled.
        /// </summary>
        /// <value><c>true</c> if waiting period enabled; otherwise, <c>false</c>.</value>
        public bool WaitingPeriodEnabled
        {
            get { return _waitingPeriodEnabled; }
            set
            {
                if (_waitingPeriodEnabled == value)
                {
                    return;
                }

                _waitingPeriodEnabled = value;
                OnPropertyChanged(nameof(WaitingPeriodEnabled));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="WesternUnionOverviewViewModel"/> WU access blocked enabled.
        /// </summary>
        /// <value><c>true</c> if WU access blocked enabled; otherwise, <c>false</c>.</value>
        public bool WUAccessBlockedEnabled
        {
            get { return _WUAccessBlockedEnabled; }
            set
            {
                if (_WUAccessBlockedEnabled == value)
                {
                    return;
                }

                _WUAccessBlockedEnabled = value;
                OnPropertyChanged(nameof(WUAccessBlockedEnabled));
            }
        }

        /// <summary>
        /// Gets or sets the blocked reason message.
        /// </summary>
        /// <value>The blocked reason message.</value>
        public string BlockedReasonMessage
        {
            get { return _BlockedReasonMessage; }
            set
            {
                // Ordinal comparison, and two nulls count as equal, so setting null over null
                // raises nothing.
                if (string.Equals(_BlockedReasonMessage, value, System.StringComparison.Ordinal))
                {
                    return;
                }

                _BlockedReasonMessage = value;
                OnPropertyChanged(nameof(BlockedReasonMessage));
            }
        }


        /// <summary>
        /// Gets or sets the first item.
        /// </summary>
        /// <value>The first item.</value>
        public WUDataModel FirstItem
        {
            get
            {
                return _firstItem;
            }

            // Private, so only this class can change the highlighted transfer.
            private set
            {
                if (Equals(_firstItem, value))
                {
                    return;
                }

                _firstItem = value;
                OnPropertyChanged(nameof(FirstItem));
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WesternUnionOverviewViewModel"/> class.
        /// </summary>
        /// <param name="nav">Nav.</param>
        public WesternUnionOverviewViewModel(INavigation nav) : base(nav)
        {
            // Replaces any helper data already in the session cache, including its country list,
            // each time this view model is built.
            SessionCache.WUHelperData = new WUHelperData();
            WUHistory = new ObservableCollection<WUDataModel>();
            WaitingPeriodEnabled = false;
            // Until SetWUProfileAndSecondFactorState runs, the disabled state is the one shown.
            SecondFactorDisabled = true;
            SecondFactorEnabled = false;
            WUAccessBlockedEnabled = false;
            // Seeds the history with the placeholder so the list is never empty before data loads.
            Reset();
        }

        /// <summary>
        /// Resets this instance.
        /// </summary>
        public void Reset()
        {
            // Clears first so that repeated calls always leave exactly one placeholder entry.
            WUHistory.Clear();
            WUHistory.Add(new WUDataModel() { IsEmpty = true });
        }

        /// <summary>
        /// Sets the state of the wu profile and second factor.
        /// </summary>
        /// <param name="Profile">Profile.</param>
        public void SetWUProfileAndSecondFactorState(WesternUnionProfile Profile)
        {
            // Clears every flag and the message first, so exactly one flag ends up true. The state
            // is read from SessionCache.WUProfile.Profile.
            WaitingPeriodEnabled = false;
            SecondFactorDisabled = false;
            SecondFactorEnabled = false;
            WUAccessBlockedEnabled = false;
            BlockedReasonMessage = string.Empty;
            // Missing information wins over blocking. If both are set, the blocked-access flag is
            // shown with SystemProtection.Reason and the waiting state is not used.
            if (SessionCache.WUProfile.Profile.MissingInformation)
            {
                BlockedReasonMessage = SessionCache.WUProfile.Profile.SystemProtection.Reason;
                WUAccessBlockedEnabled = true;
            }
            else if (SessionCache.WUProfile.Profile.SystemProtection.Blocking)
            {
                BlockedReasonMessage = SessionCache.WUProfile.Profile.SystemProtection.Reason;
                // A blocked profile with an AvailableOn date shows the waiting period. Without a
                // date it shows the disabled state. In both cases the reason text is kept.
                if (SessionCache.WUProfile.Profile.SystemProtection.AvailableOn.HasValue)
                {
                    //Blocking and next available date is set, show waiting
                    WaitingPeriodEnabled = true;
                }
                else
                {
                    //Is blocking show disabled
                    SecondFactorDisabled = true;
                }
            }
            else
            {
                // Reached only when nothing is missing and nothing is blocking.
                // BlockedReasonMessage stays empty.
                SecondFactorEnabled = true;
            }
        }

        /// <summary>
        /// Loads the wu profile.
        /// </summary>
        public void LoadWUProfile()
        {
            // Rebuilds the helper data if the session cache has dropped it, for example after a
            // reset, because the country list is filled below.
            if (SessionCache.WUHelperData == null)
            {
                SessionCache.WUHelperData = new WUHelperData();
            }

            // The phone and address loops below both read from this contact information.
            var contactInfo = SessionCache.WUProfile.ContactInformation;

            // When a membership exists, its number must have at least four characters. Otherwise
            // Substring throws ArgumentOutOfRangeException.
            if (SessionCache.WUMembership != null)
            {
                // Only the last four digits of the membership number are shown, behind a fixed prefix of dots.
                SenderProfile.Membership = "....." + SessionCache.WUMembership.Number.Substring(SessionCache.WUMembership.Number.Length - 4);
            }

            SenderProfile.Nonce = SessionCache.WUProfile.Nonce;

            // Every list below is cleared before it is filled, so calling this method again
            // replaces the entries rather than duplicating them.
            SenderProfile.ListOfPhoneNumbers.Clear();

            // Only enabled phones are added. The loop index still counts disabled ones.
            for (int i = 0; i < contactInfo.Phones.Count; i++)
            {
                var phoneNumbers = contactInfo.Phones[i];
                if (phoneNumbers.IsEnabled)
                {
                    var phoneNumber = phoneNumbers.Contact as Bank.Online.Contacts.PhoneNumber;

                    //add Usage Type
                    string strPhoneNumberNickname;


                    // Casting to the nullable enum sends a null or unlisted usage type to the
                    // default, Unknown label.
                    switch ((Bank.Online.Contacts.ContactUsageType?)phoneNumber.UsageType)
                    {
                        case Bank.Online.Contacts.ContactUsageType.Business:
                            strPhoneNumberNickname = WesternUnionResources.ContactUsageTypeBusiness;
                            break;
                        case Bank.Online.Contacts.ContactUsageType.Personal:
                            strPhoneNumberNickname = WesternUnionResources.ContactUsageTypePersonal;
                            break;
                        default:
                            strPhoneNumberNickname = WesternUnionResources.ContactUsageTypeUnknown;
                            break;

                    }
                    //add line type
                    strPhoneNumberNickname += " ";

                    switch ((Bank.Online.Contacts.PhoneLineType?)phoneNumber.LineType)
                    {
                        case Bank.Online.Contacts.PhoneLineType.Fax:
                            strPhoneNumberNickname += WesternUnionResources.PhoneLineTypeFax;
                            break;
                        case Bank.Online.Contacts.PhoneLineType.FixedVOIP:
                            strPhoneNumberNickname += WesternUnionResources.PhoneLineTypeFixedVOIP;
                            break;
                        case Bank.Online.Contacts.PhoneLineType.Landline:
                            strPhoneNumberNickname += WesternUnionResources.PhoneLineTypeLandline;
                            break;
                        case Bank.Online.Contacts.PhoneLineType.Mobile:
                            strPhoneNumberNickname += WesternUnionResources.PhoneLineTypeMobile;
                            break;
                        case Bank.Online.Contacts.PhoneLineType.Other:
                            strPhoneNumberNickname += WesternUnionResources.PhoneLineTypeOther;
                            break;
                        case Bank.Online.Contacts.PhoneLineType.Premium:
                            strPhoneNumberNickname += WesternUnionResources.PhoneLineTypePremium;
                            break;
                        case Bank.Online.Contacts.PhoneLineType.TollFree:
                            strPhoneNumberNickname += WesternUnionResources.PhoneLineTypeTollFree;
                            break;
                        case Bank.Online.Contacts.PhoneLineType.Voicemail:
                            strPhoneNumberNickname += WesternUnionResources.PhoneLineTypeVoicemail;
                            break;
                        // An unlisted line type is labelled with the FixedVOIP text.
                        default:
                            strPhoneNumberNickname += WesternUnionResources.PhoneLineTypeFixedVOIP;
                            break;
                    }

                    var phoneNumberModel = new PhoneNumbers()
                    {
                        Id = phoneNumbers.Id,
                        PhoneNumber = phoneNumber.Number,
                        Description = strPhoneNumberNickname,
                        PhoneNumberName = phoneNumbers.Tag
                    };

                    // Tests the raw index. If the first phone in the contact list is disabled,
                    // this loop selects no phone and any earlier selection stays.
                    if (i == 0)
                    {
                        //Set First phone number as selected
                        SenderProfile.SelectedPhoneNumber = phoneNumberModel;
                    }

                    SenderProfile.ListOfPhoneNumbers.Add(phoneNumberModel);
                }
            }

            SenderProfile.ListOfAddresses.Clear();

            for (var i = 0; i < contactInfo.Addresses.Count; i++)
            {
                var address = contactInfo.Addresses[i];
                if (address.IsEnabled)
                {
                    // An exact type check, so only DomesticAddress itself takes this branch. Every
                    // other contact type is read as a PostalAddress.
                    if (address.Contact.GetType() == typeof(Bank.Online.Contacts.DomesticAddress))
                    {
                        var domesticAddress = address.Contact as Bank.Online.Contacts.DomesticAddress;

                        SenderProfile.ListOfAddresses.Add(new Addresses()
                        {
                            Id = address.Id,
                            Street = domesticAddress.Street,
                            State = domesticAddress.State,
                            City = domesticAddress.City,
                            Country = domesticAddress.Country,
                            PostalCode = domesticAddress.PostalCode,
                            AddressName = address.Tag
                        });
                    }
                    else
                    {
                        var postalAddress = address.Contact as Bank.Online.Contacts.PostalAddress;

                        // Postal addresses keep the region's ISO code as State and the place and
                        // country names as City and Country.
                        SenderProfile.ListOfAddresses.Add(new Addresses()
                        {
                            Id = address.Id,
                            Street = postalAddress.Street,
                            State = postalAddress.Region.Codes.ISO,
                            City = postalAddress.Place.Name,
                            Country = postalAddress.Country.Name,
                            PostalCode = postalAddress.PostalCode,
                            AddressName = address.Tag
                        });
                    }
                    // Like the phone loop, this fires only when the first contact entry is
                    // enabled. That entry is then ListOfAddresses[0] because the list was just
                    // cleared. Its fields fill SenderProfile's flat address, which LoadWUData
                    // later copies onto receive entries.
                    if (i == 0)
                    {
                        //Set First Address as Default
                        var defaultAddress = SenderProfile.ListOfAddresses[0];
                        SenderProfile.Street = defaultAddress.Street;
                        SenderProfile.City = defaultAddress.City;
                        SenderProfile.State = defaultAddress.State;
                        SenderProfile.PostalCode = defaultAddress.PostalCode;
                        SenderProfile.Country = defaultAddress.Country;
                        SenderProfile.SelectedAddress = defaultAddress;
                    }
                }
            }

            // A null SendAccounts collection leaves the list empty, and Validate then shows the
            // no-send-accounts message.
            SenderProfile.ListOfSendAccounts.Clear();
            if (SessionCache.WUProfile.SendAccounts != null)
            {
                for (int i = 0; i < SessionCache.WUProfile.SendAccounts.Count; i++)
                {
                    var sendAccount = SessionCache.WUProfile.SendAccounts[i];
                    // Balance is taken as the current figure from each account's balance object.
                    SenderProfile.ListOfSendAccounts.Add(new Accounts()
                    {
                        Balance = sendAccount.Balance.GetCurrent(),
                        AccountMask = sendAccount.Mask,
                        AccountName = sendAccount.Nickname,
                        Reference = sendAccount.Reference
                    });
                }
            }

            // ReceiveMoney_BlockingClicked uses the count of this list to choose between the
            // receive page and a popup.
            SenderProfile.ListOfReceiveAccounts.Clear();
            if (SessionCache.WUProfile.ReceiveAccounts != null)
            {
                for (int i = 0; i < SessionCache.WUProfile.ReceiveAccounts.Count; i++)
                {
                    var receiveAccount = SessionCache.WUProfile.ReceiveAccounts[i];
                    SenderProfile.ListOfReceiveAccounts.Add(new Accounts()
                    {
                        Balance = receiveAccount.Balance.GetCurrent(),
                        AccountMask = receiveAccount.Mask,
                        AccountName = receiveAccount.Nickname,
                        Reference = receiveAccount.Reference
                    });
                }
            }

            // Get the ListOfCountries
            SessionCache.WUHelperData.ListOfCountries.Clear();
            // Each cached country is wrapped in a new Country and stored in the shared helper
            // data.
            foreach (var country in SessionCache.WUProfile.Countries)
            {
                SessionCache.WUHelperData.ListOfCountries.Add(new Country(country));
            }

            var receipientsReceivers = SessionCache.WUProfile.Receivers;

            // Cleared and refilled here. LoadWUData adds a placeholder if it is still empty.
            SenderProfile.PreviousReceivers.Clear();
            if (receipientsReceivers != null)
            {
                foreach (var receiver in receipientsReceivers)
                {
                    // LastName takes the first surname, so each receiver needs at least one
                    // surname entry. DefaultSurnameFormat falls back to WesternStandard when the
                    // country has none.
                    var receiverNew = new Receivers()
                    {
                        Oid = receiver.Oid,
                        CountryRegion = receiver.Country,
                        StateRegion = receiver.Region,
                        CityPlace = receiver.Place,
                        FirstName = receiver.GivenName,
                        LastName = receiver.Surname[0],
                        Membership = receiver.Membership,
                        DefaultSurnameFormat = receiver.Country.DefaultSurnameFormat ?? SurnameFormat.WesternStandard,
                        ReceiverDestination = receiver.Destination
                    };

                    // With two or more surnames the first is paternal and the second maternal. For
                    // example, ["Lopez","Garcia"] gives LastName Lopez, PaternalName Lopez,
                    // MaternalName Garcia and UsePaternalMaternalName true. Any third entry is
                    // ignored.
                    if (receiver.Surname.Count > 1)
                    {
                        receiverNew.PaternalName = receiver.Surname[0];
                        receiverNew.MaternalName = receiver.Surname[1];
                        receiverNew.UsePaternalMaternalName = true;
                    }

                    SenderProfile.PreviousReceivers.Add(receiverNew);
                }
            }
        }

        /// <summary>
        /// Loads the wu data.
        /// </summary>
        public void LoadWUData()
        {
            // Removes the placeholder as well. One is added back below if no transfers are found.
            WUHistory.Clear();
            // Starts true and is cleared by the first send transfer, so only that transfer sets
            // SenderProfile.SenderName.
            bool proccessed = true;

            // A null search or transfer list skips straight to the placeholder step.
            if (SessionCache.WUSearch != null && SessionCache.WUSearch.MoneyTransfers != null)
            {
                foreach (var dataModel in SessionCache.WUSearch.MoneyTransfers)
                {
                    // An exact type match. Anything that is not exactly SendMoneyTransfer is
                    // handled as a ReceiveMoneyTransfer.
                    if (dataModel.GetType() == typeof(Bank.Online.WesternUnion.SendMoneyTransfer))
                    {
                        var sendTransfer = dataModel as Bank.Online.WesternUnion.SendMoneyTransfer;

                        // AmountSent and CurrencySymbolSent depend on AmountCurrency. With
                        // Origination, a principal of 100 gives AmountSent 100 and the symbol USD.
                        // Otherwise AmountSent is Amount, or 0 when Amount is null, with the
                        // transfer's currency code. ReceiverName is the given name plus the first
                        // surname, or just the given name and a trailing space when there is none.
                        var wuDataModel = new WUDataModel()
                        {
                            SendMoneyTransfer = sendTransfer,
                            Date = sendTransfer.Completed,
                            Amount = sendTransfer.ServiceOffering.PrincipalAmount,
                            AmountSent = sendTransfer.AmountCurrency != CurrencySource.Origination ? sendTransfer.Amount ?? 0.0M : sendTransfer.ServiceOffering.PrincipalAmount,
                            SendingTotal = sendTransfer.ServiceOffering.GrossAmount ?? sendTransfer.ServiceOffering.PrincipalAmount,
                            CurrencySymbolSent = sendTransfer.AmountCurrency == CurrencySource.Origination ? "USD" : sendTransfer.Currency.Code,
                            AccountMask = sendTransfer.Account.Mask,
                            AccountName = sendTransfer.Account.Nickname,
                            Status = GetStatusText(sendTransfer.Status),
                            ReceiverName = $"{sendTransfer.Receiver.GivenName} {(sendTransfer.Receiver.Surname != null && sendTransfer.Receiver.Surname.Count >0 ? sendTransfer.Receiver.Surname[0] : string.Empty)}",
                            ReceiverDestination = sendTransfer.Receiver.Destination,
                            ReceiverCountry = sendTransfer.Receiver.Country.Name,
                            MTCNNumberText = WesternUnionResources.SentInCaps,
                            SenderName = $"{sendTransfer.Sender.GivenName} {sendTransfer.Sender.Surname}"
                        };

                        // Sender address fields are filled only when an address is present.
                        // Otherwise they keep their defaults.
                        if (sendTransfer.Sender.Address != null)
                        {
                            wuDataModel.SenderStreet = sendTransfer.Sender.Address.Street;
                            wuDataModel.SenderCity = sendTransfer.Sender.Address.Place.Name;
                            wuDataModel.SenderState = sendTransfer.Sender.Address.Region.Name;
                            wuDataModel.SenderStateCode = sendTransfer.Sender.Address.Region.Codes.ISO;
                            wuDataModel.SenderPostalCode = sendTransfer.Sender.Address.PostalCode;
                            wuDataModel.SenderCountry = sendTransfer.Sender.Address.Country.Name;
                        }

                        if (sendTransfer.Sender.ContactPhone != null)
                        {
                            wuDataModel.SenderPhoneNumber = sendTransfer.Sender.ContactPhone.Number;
                        }

                        // A second surname is appended. For example, "Ana Lopez" becomes "Ana
                        // Lopez Garcia".
                        if (sendTransfer.Receiver.Surname != null && sendTransfer.Receiver.Surname.Count > 1)
                        {
                            wuDataModel.ReceiverName = $"{wuDataModel.ReceiverName} {sendTransfer.Receiver.Surname[1]}";
                        }

                        // Transfers are visited in list order, so SenderName comes from the first
                        // send transfer. If there are none, SenderProfile.SenderName is left as it
                        // was.
                        if (proccessed)
                        {
                            proccessed = false;
                            SenderProfile.SenderName = wuDataModel.SenderName;
                        }

                        wuDataModel.TestQuestion = sendTransfer.Question;
                        wuDataModel.TestQuestionAnswer = sendTransfer.Answer;

                        if (sendTransfer.Currency != null)
                        { 
                            wuDataModel.ReceivingCurrency = sendTransfer.Currency.Code;
                        }

                        // ServiceType is only overwritten by a name with visible text.
                        // SendingTotal is recomputed with Amount, which holds the principal, as
                        // the fallback.
                        if (sendTransfer.ServiceOffering != null)
                        {
                            if (!string.IsNullOrWhiteSpace(sendTransfer.ServiceOffering.Name))
                            {
                                wuDataModel.ServiceType = sendTransfer.ServiceOffering.Name;
                            }
                            wuDataModel.ExchangeRate = sendTransfer.ServiceOffering.ExchangeRate;
                            wuDataModel.SendingTotal = sendTransfer.ServiceOffering.GrossAmount ?? wuDataModel.Amount;
                        }

                        if (sendTransfer.Receiver.Place != null)
                        {
                            wuDataModel.ReceiverCity = sendTransfer.Receiver.Place.Name;
                        }

                        if (sendTransfer.Receiver.Region != null)
                        {
                            wuDataModel.ReceiverState = sendTransfer.Receiver.Region.Name;
                        }
                        WUHistory.Add(wuDataModel);
                    }
                    else
                    {
                        var receiveTransfer = dataModel as ReceiveMoneyTransfer;

                        // Marked as a receive entry. Amount and AmountSent both take the transfer
                        // amount, or 0 when it is null, and ExchangeRate defaults to 1.0 when none
                        // is given. SenderName uses the first surname, so at least one is
                        // required.
                        var wuDataModel = new WUDataModel()
                        {
                            ReceiveMoneyTransfer = receiveTransfer,
                            SendTransaction = false,
                            Date = receiveTransfer.Completed,
                            Amount = receiveTransfer.Amount ?? 0.00M,
                            AmountSent = receiveTransfer.Amount ?? 0.00M,
                            AccountMask = receiveTransfer.Account.Mask,
                            AccountName = receiveTransfer.Account.Nickname,
                            Status = GetStatusText(receiveTransfer.Status),
                            ReceiverName = $"{receiveTransfer.Receiver.GivenName} {receiveTransfer.Receiver.Surname}",
                            ReceiverDestination = receiveTransfer.Receiver.Address != null ? receiveTransfer.Receiver.Address.FormattedAddress : string.Empty,
                            ReceiverCountry = receiveTransfer.Receiver.Address != null ? receiveTransfer.Receiver.Address.Country.Name : string.Empty,
                            MTCNNumberText = WesternUnionResources.ReceivedInCaps,
                            ExchangeRate = receiveTransfer.ExchangeRate ?? 1.0M,
                            SenderName = $"{receiveTransfer.Sender.GivenName} {receiveTransfer.Sender.Surname[0]}",
                            SenderDestination = receiveTransfer.Sender.Destination,
                            SenderCity = receiveTransfer.Sender.Place != null ? receiveTransfer.Sender.Place.Name : string.Empty,
                            SenderState = receiveTransfer.Sender.Region != null ? receiveTransfer.Sender.Region.Name : string.Empty,
                            SenderStateCode = receiveTransfer.Sender.Region != null ? receiveTransfer.Sender.Region.Codes.ISO : string.Empty,
                            SenderCountry = receiveTransfer.Sender.Country != null ? receiveTransfer.Sender.Country.Name : string.Empty
                        };
                        // GrossAmount falls back to the amount when the transfer has none.
                        wuDataModel.GrossAmount = receiveTransfer.GrossAmount ?? wuDataModel.Amount;
                        // These three values come from SenderProfile as it stands now, so
                        // LoadWUProfile should have run first to fill Street and PostalCode.
                        wuDataModel.SenderStreet = SenderProfile.Street;
                        wuDataModel.SenderPostalCode = SenderProfile.PostalCode;
                        wuDataModel.SenderPhoneNumber = SenderProfile.PhoneNumber;

                        if (receiveTransfer.Currency != null)
                        {
                            wuDataModel.SendingCurrency = receiveTransfer.Currency.Code;
                        }

                        WUHistory.Add(wuDataModel);
                    }
                }
            }

            // Restores the placeholder so the list always has at least one entry.
            if (WUHistory.Count == 0)
            {
                WUHistory.Add(new WUDataModel { IsEmpty = true });
            }

            // The step above guarantees at least one entry, so FirstItem is always set here,
            // either to the first transfer or to the placeholder.
            if (NumberOfTransactions > 0)
            {
                FirstItem = WUHistory[0];
            }

            // Gives the receivers list a placeholder so it never binds as empty.
            if (SenderProfile.PreviousReceivers.Count == 0)
            {
                SenderProfile.PreviousReceivers.Add(new Receivers() { IsEmpty = true });
            }
        }

        /// <summary>
        /// Maps the five known statuses to resource strings. Any other status is shown by its enum
        /// member name through ToString.
        /// </summary>
        private string GetStatusText(MoneyTransferStatus status)
        {
            switch (status)
            {
                case MoneyTransferStatus.Cancelled:
                    return WesternUnionResources.TransferStatusCancelled;
                case MoneyTransferStatus.Complete:
                    return WesternUnionResources.TransferStatusComplete;
                case MoneyTransferStatus.Queued:
                    return WesternUnionResources.TransferStatusQueued;
                case MoneyTransferStatus.Refunded:
                    return WesternUnionResources.TransferStatusRefunded;
                case MoneyTransferStatus.WillCall:
                    return WesternUnionResources.TransferStatusWillCall;
                default:
                    return status.ToString();
            }
        }

        #region commands

        /// <summary>
        /// Toolbars the clicked.
        /// </summary>
        /// <returns>The clicked.</returns>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        public override async void Toolbar_Clicked(object sender, EventArgs e)
        {
            // Clears the cached session data and reinitialises the shared user profile before
            // closing the modal. The order means the modal is dismissed only after the state has
            // been reset.
            SessionCache.ResetWesternUnion();

            WUUserProfile.Instance.Init();

            await _nav.PopModalAsync(true);
        }

        /// <summary>
        /// Senders the blocking clicked.
        /// </summary>
        /// <returns>The blocking clicked.</returns>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        public async void Sender_BlockingClicked(object sender, EventArgs e)
        {
            // The checks and dialogs live in Validate. This handler only awaits it.
            await Validate();
        }

        /// <summary>
        /// Validate this instance.
        /// </summary>
        private async Task Validate()
        {
            // An empty title serves as the "no message" marker checked at the end.
            var sMessageTitle = string.Empty;
            var sMessageText = string.Empty;

            // The fraud notice is shown only with at least one address, phone and send account.
            // Otherwise the checks below run in priority order. For example, with no accounts and
            // no addresses, only the no-send-accounts message appears.
            if ((SenderProfile.ListOfAddresses.Count != 0) && (SenderProfile.ListOfPhoneNumbers.Count != 0) && SenderProfile.ListOfSendAccounts.Count > 0)
            {
                var dialogPage = new RalreLia.Controls.SytadorDialogPage(WesternUnionResources.ProtectYourselfFromFraud, string.Format("{0}\n\n{1}\n\n{2}", WesternUnionResources.ProtectYourselfFromFraudSection1, WesternUnionResources.ProtectYourselfFromFraudSection2, WesternUnionResources.ProtectYourselfFromFraudSection3), WesternUnionResources.Accept, WesternUnionResources.Cancel, false);
                await PushPopupSYMEREX.PushPopupAsyncSYMEREX(dialogPage);
                // The send flow continues only through Dialog_Accepted, which runs when the user
                // accepts this dialog.
                dialogPage.Accepted += Dialog_Accepted;
            }
            else if (SenderProfile.ListOfSendAccounts.Count == 0)
            {
                sMessageText = WesternUnionResources.NoSendAccounts;
                sMessageTitle = WesternUnionResources.NoSendAccountTitle;
            }
            else if ((SenderProfile.ListOfAddresses.Count == 0) && (SenderProfile.ListOfPhoneNumbers.Count == 0))
            {
                sMessageText = WesternUnionResources.NoSenderPhoneOrAddress;
                sMessageTitle = WesternUnionResources.NoSenderPhoneOrAddressTitle;
            }
            else if (SenderProfile.ListOfAddresses.Count == 0)
            {
                sMessageText = WesternUnionResources.NoSenderPostalAddress;
                sMessageTitle = WesternUnionResources.NoSenderPostalAddressTitle;
            }
            else
            {
                // Reached only when accounts and addresses exist but there are no phone numbers.
                sMessageText = WesternUnionResources.NoSenderPhoneNumber;
                sMessageTitle = WesternUnionResources.NoSenderPhoneNumberTitle;
                
            }

            // The fraud-notice path leaves the title empty, so no second popup follows it.
            if (!string.IsNullOrWhiteSpace(sMessageTitle))
            {
                await PushPopupSYMEREX.PushPopupAsyncSYMEREX(new RalreLia.Controls.SytadorDialogPage(sMessageTitle, sMessageText, AppResources.OK));
            }

        }

        /// <summary>
        /// Handles the accepted fraud warning dialog.
        /// </summary>
        /// <param name="o">Object.</param>
        /// <param name="e">EventsArgs.</param>
        /// <returns>void.</returns>
        private async void Dialog_Accepted(object o, Controls.SytadorDialogEventArgs e)
        {
            // Starts a fresh pending transaction before opening the send flow, so data from an
            // earlier send is not carried over.
            SenderProfile.PendingTransaction = new WUPendingTransaction();
            await _nav.PushAsyncSingle(new SendMoneyMainPage(), App.IsAnimationEnabled);
        }

        /// <summary>
        /// Receives the money clicked.
        /// </summary>
        /// <returns>The money clicked.</returns>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        public async void ReceiveMoney_BlockingClicked(object sender, EventArgs e)
        {
            // Without a receive account, an OK-only popup is shown instead of the receive page.
            if (SenderProfile.ListOfReceiveAccounts.Count > 0)
            {
                await _nav.PushAsyncSingle(new ReceiveMoneyMainPage(), App.IsAnimationEnabled);
            }
            else
            {
                var receivePopup = new RalreLia.Controls.SytadorDialogPage(WesternUnionResources.NoReceiveAccountTitle, WesternUnionResources.NoReceiveAccounts, AppResources.OK, "", true);
                receivePopup.Exited += (object o, Controls.SytadorDialogEventArgs ex) => { };
                await PushPopupSYMEREX.PushPopupAsyncSYMEREX(receivePopup);
            }
        }

        /// <summary>
        /// transfers the list item tapped.
        /// </summary>
        /// <returns>The list item tapped.</returns>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        public async void TransferList_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // The as cast yields null when the tapped item is not a WUDataModel, and that value is
            // passed on to the details page unchanged.
            var transaction = e.Item as WUDataModel;
            await _nav.PushAsyncSingle(new TransactionDetailsAndConfirmPage(transaction, DetailsPageType.TransferDetails), App.IsAnimationEnabled);
        }

        /// <summary>
        /// Gotoes the receive history.
        /// </summary>
        /// <returns>The receive history.</returns>
        /// <param name="response">Response.</param>
        public async void GotoReceiveHistory(ReceiveMoneyTransfer response)
        {
            // Builds the receive-history model from a completed receive response. Null principal
            // or receive amounts become 0. Sender surnames are joined by passing a comma separator
            // to ToString.
            var receiveModel = new WUPendingReceiveTransaction
            {
                MTCNNumber = response.MTCN,
                Amount = System.Convert.ToDecimal(response.PrincipalAmount ?? 0.0M),
                ReceiverAmount = System.Convert.ToDecimal(response.Amount ?? 0.0M),
                ReceiverName = $"{response.Receiver.GivenName} {response.Receiver.Surname}",
                ReceiverAddress = response.Receiver.Address.FormattedAddress,
                AccountMask = response.Account.Mask,
                AccountName = response.Account.Nickname,
                Date = response.Completed,
                Message = response.Message,
                SenderName = $"{response.Sender.GivenName} {response.Sender.Surname.ToString(",")}",
                SenderCityStateZip = response.Sender.Destination
            };

            // Opens the history page with the model built above, animated according to
            // App.IsAnimationEnabled.
            await _nav.PushAsyncSingle(new ReceiveMoneyHistoryPage(receiveModel), App.IsAnimationEnabled);
        }

        #endregion
    }
}
