/*
 * Drives a transfer receipt and confirmation screen by turning transfer data into display strings
 * and visibility flags that a bound page reads through change notifications. The constructor fills
 * the screen from one of two sources. With the TransferDetails page type it uses the passed data
 * model and keeps it. With any other page type it uses the cached send response plus the sender
 * profile's pending transaction. FillInDetails later overwrites many of the TransferDetails values
 * with itemized totals from a server response, and it reads the kept data model, so it expects
 * that construction path. Both paths share bIsDomestic with FillinDodFrank, which decides the
 * domestic status again and fills the regulator contact section, so the order of these calls
 * decides which disclosures appear.
 */
using System;
using System.Collections.Generic;
using RalreLia.Services;
using Xamarin.Forms;
using Helpers = RalreLia.Helpers;
using Bank.Online.WesternUnion;
using Xamarin.Essentials;
using Rg.Plugins.Popup.Pages;
using RalreLia.WesternUnion.Views;

namespace RalreLia.WesternUnion.ViewModels
{
    /// <summary>
    /// Each settable property compares the new value with the stored one and returns early when
    /// they match, so the many repeated assignments in the constructor and FillInDetails raise a
    /// change notification only when something really changes.
    /// </summary>
    public class TransactionDetailsAndConfirmViewModel : BaseWesternUnionViewModel
    {
        /// <summary>
        /// Holds the whole display line (resource label, a colon and a space, then the tracking
        /// number), not the bare number.
        /// </summary>
        private string _trackingNumber;
        private string _receiptType;
        private string _transactionDate;
        private string _dateAvailable;
        private string _westernUnionName;
        /// <summary>
        /// Assigned only on the TransferDetails path, from SenderProfile.
        /// </summary>
        private WUUserProfile _Profile;
        private string _Account;
        private string _SenderName;
        private string _SenderStreet;
        private string _SenderCityStateZip;
        private string _SenderPhoneNumber;
        private string _ReceiverName;
        private string _ReceiverDestination;
        private string _SenderSMSNotify;
        private string _SenderEmailNotify;
        private string _TestQuestion;
        private string _TestQuestionAnswer;
        private string _ServiceType;
        private string _ServiceTypeText;
        private string _SendingAmountText;
        private string _SendingFeesText;
        private string _SendingTaxesText;
        private string _SendingDiscountsText;
        private string _SendingTotalText;
        private string _PromoCode;
        private string _Membership;
        private string _TotalPoints;
        private string _PointsEarned;
        private string _ExchangeRate;
        /// <summary>
        /// Starts true, unlike the other visibility flags, which start false by default.
        /// </summary>
        private bool _IsExchangeRateVisible = true;
        private string _ReceivingAmountText;
        private string _ReceivingFeesText;
        private string _ReceivingTaxesText;
        private string _ReceivingTotalText;
        private string _OtherFeeText;
        private string _TaxesText;
        private string _ExchangeRateText;
        private string _TransferAmountText;
        private string _TotalToReceiverText;
        /// <summary>
        /// Set to true only in the constructor's default branch, the receipt built after a send.
        /// </summary>
        private bool _IsWhatsNextStackVisible;
        private bool _IsSenderStreetVisible;
        private bool _IsSenderPhoneNumberVisible;
        /// <summary>
        /// Starts as white. The setter compares colors with ==, so assigning the same color again
        /// raises no notification.
        /// </summary>
        private Color _HeaderBackgroundColor = Color.White;
        private bool _IsDoddFrankDisclosuresStackVisible;
        private bool _IsExchangeRateStackVisible;
        private bool _IsDateAvailableVisible;
        /// <summary>
        /// Filled only in the constructor's default branch from SenderProfile.PendingTransaction,
        /// and read there for the sender, receiver, amount and notification fields. It stays null
        /// on the TransferDetails path.
        /// </summary>
        private WUPendingTransaction PendingTrans;
        /// <summary>
        /// Set only on the TransferDetails path. FillInDetails reads its SendingCurrency for every
        /// sending-side string and for both currency comparisons, so that method relies on the view
        /// model having been built with that page type.
        /// </summary>
        private WUDataModel _dataModel;
        /// <summary>
        /// Shared domestic flag. Both constructor branches, FillinDodFrank and FillInDetails each
        /// write it, and the last write before IsDomesticDisclosureStackVisible is assigned decides
        /// that stack. It defaults to false, which counts as not domestic.
        /// </summary>
        private bool bIsDomestic;
        private bool _IsDomesticDisclosureStackVisible;
        private bool _IsNonDomesticCurrencyDisclosureStackVisible;
        private bool _IsDisputeDisclosureStackVisible;
        /// <summary>
        /// The default display name is also the fallback FillinDodFrank uses when the state
        /// bureau's Name is null, so the label keeps this text in that case.
        /// </summary>
        private string _StateRegulatoryName = "State Regulatory Agency";
        private string _StateRegulatoryPhoneNumber1;
        private string _StateRegulatoryPhoneNumber2;
        private string _StateRegulatoryWebSite;
        /// <summary>
        /// Serves the same way as the state default: it is shown until FillinDodFrank assigns a
        /// federal bureau, and it is reused there when that bureau's Name is null.
        /// </summary>
        private string _FederalRegulatoryName = "Consumer Financial Protection Bureau";
        private string _FederalRegulatoryPhoneNumber1;
        private string _FederalRegulatoryPhoneNumber2;
        private string _FederalRegulatoryWebSite;

        public string TrackingNumber
        {
            get => _trackingNumber;
            set
            {
                // Every string setter here compares with StringComparison.Ordinal. Values that
                // differ only in case therefore count as a change and notify, and null and empty
                // also count as different values.
                if (string.Equals(_trackingNumber, value, StringComparison.Ordinal))
                    return;

                _trackingNumber = value;

                // IsTrackingNumberVisible has no backing field and is computed from
                // TrackingNumber. This setter is the only place that announces it. Without this
                // call the bound view would not re-read the flag when the number arrives.
                OnPropertyChanged(nameof(IsTrackingNumberVisible));
                OnPropertyChanged(nameof(TrackingNumber));
            }
        }

        /// <summary>
        /// Computed from both fields: the question block shows when either the question or the
        /// answer has text. Each of the two setters below raises this property, so it stays current
        /// whichever one changes.
        /// </summary>
        public bool IsTestQuestionStackVisible => !string.IsNullOrEmpty(TestQuestion) || !string.IsNullOrEmpty(TestQuestionAnswer);

        /// <summary>
        /// Uses IsNullOrEmpty, and both places that fill TrackingNumber format it as "label:
        /// value". Once either runs, the string contains at least ": ", so the flag becomes true.
        /// </summary>
        public bool IsTrackingNumberVisible => !string.IsNullOrEmpty(TrackingNumber);

        public string ReceiptType
        {
            // Both constructor branches and FillInDetails only ever assign
            // WesternUnionResources.ReceiptForSend here.
            get => _receiptType;
            set
            {
                if (string.Equals(_receiptType, value, StringComparison.Ordinal))
                    return;

                _receiptType = value;

                OnPropertyChanged(nameof(ReceiptType));
            }
        }

        public string TransactionDate
        {
            get => _transactionDate;
            set
            {
                if (string.Equals(_transactionDate, value, StringComparison.Ordinal))
                    return;

                _transactionDate = value;

                OnPropertyChanged(nameof(TransactionDate));
            }
        }

        /// <summary>
        /// Filled only when the response carries AvailableForPickup. The date text and
        /// IsDateAvailableVisible are set together in the same branches.
        /// </summary>
        public string DateAvailable
        {
            get => _dateAvailable;
            set
            {
                if (string.Equals(_dateAvailable, value, StringComparison.Ordinal))
                    return;

                _dateAvailable = value;

                OnPropertyChanged(nameof(DateAvailable));
            }
        }

        public string WesternUnionName
        {
            get => _westernUnionName;
            set
            {
                if (string.Equals(_westernUnionName, value, StringComparison.Ordinal))
                    return;

                _westernUnionName = value;

                OnPropertyChanged(nameof(WesternUnionName));
            }
        }

        public WUUserProfile Profile
        {
            get => _Profile;
            set
            {
                // The static object.Equals returns true when both values are null, and otherwise
                // calls the instance Equals. Whether a new profile counts as a change therefore
                // depends on WUUserProfile's equality.
                if (Equals(_Profile, value))
                    return;

                _Profile = value;

                OnPropertyChanged(nameof(Profile));
            }
        }

        /// <summary>
        /// On both paths this receives a masked account name (AccountNamewMask) rather than a raw
        /// number.
        /// </summary>
        public string Account
        {
            get => _Account;
            set
            {
                if (string.Equals(_Account, value, StringComparison.Ordinal))
                    return;

                _Account = value;

                OnPropertyChanged(nameof(Account));
            }
        }

        public string SenderName
        {
            get => _SenderName;
            set
            {
                if (string.Equals(_SenderName, value, StringComparison.Ordinal))
                    return;

                _SenderName = value;

                OnPropertyChanged(nameof(SenderName));
            }
        }

        public string SenderStreet
        {
            get => _SenderStreet;
            set
            {
                if (string.Equals(_SenderStreet, value, StringComparison.Ordinal))
                    return;

                _SenderStreet = value;

                OnPropertyChanged(nameof(SenderStreet));
            }
        }

        /// <summary>
        /// On the TransferDetails path this is built here from city, state code and postal code. On
        /// the other path it is copied already composed from the pending transaction.
        /// </summary>
        public string SenderCityStateZip
        {
            get => _SenderCityStateZip;
            set
            {
                if (string.Equals(_SenderCityStateZip, value, StringComparison.Ordinal))
                    return;

                _SenderCityStateZip = value;

                OnPropertyChanged(nameof(SenderCityStateZip));
            }
        }

        public string SenderPhoneNumber
        {
            get => _SenderPhoneNumber;
            set
            {
                if (string.Equals(_SenderPhoneNumber, value, StringComparison.Ordinal))
                    return;

                _SenderPhoneNumber = value;

                OnPropertyChanged(nameof(SenderPhoneNumber));
            }
        }

        public string ReceiverName
        {
            get => _ReceiverName;
            set
            {
                if (string.Equals(_ReceiverName, value, StringComparison.Ordinal))
                    return;

                _ReceiverName = value;

                OnPropertyChanged(nameof(ReceiverName));
            }
        }

        public string ReceiverDestination
        {
            get => _ReceiverDestination;
            set
            {
                if (string.Equals(_ReceiverDestination, value, StringComparison.Ordinal))
                    return;

                _ReceiverDestination = value;

                OnPropertyChanged(nameof(ReceiverDestination));
            }
        }

        /// <summary>
        /// Holds the full line "SMS label + space + numbers". When neither SMS nor email
        /// notification text is built, both the constructor and FillInDetails put the opted-out
        /// text here instead.
        /// </summary>
        public string SenderSMSNotify
        {
            get => _SenderSMSNotify;
            set
            {
                if (string.Equals(_SenderSMSNotify, value, StringComparison.Ordinal))
                    return;

                _SenderSMSNotify = value;

                OnPropertyChanged(nameof(SenderSMSNotify));
            }
        }

        public string SenderEmailNotify
        {
            get => _SenderEmailNotify;
            set
            {
                if (string.Equals(_SenderEmailNotify, value, StringComparison.Ordinal))
                    return;

                _SenderEmailNotify = value;

                OnPropertyChanged(nameof(SenderEmailNotify));
            }
        }

        public string TestQuestion
        {
            get => _TestQuestion;
            set
            {
                if (string.Equals(_TestQuestion, value, StringComparison.Ordinal))
                    return;

                _TestQuestion = value;

                // The derived IsTestQuestionStackVisible is announced before the property itself,
                // as in the other setters that feed a computed flag.
                OnPropertyChanged(nameof(IsTestQuestionStackVisible));
                OnPropertyChanged(nameof(TestQuestion));
            }
        }

        public string TestQuestionAnswer
        {
            get => _TestQuestionAnswer;
            set
            {
                if (string.Equals(_TestQuestionAnswer, value, StringComparison.Ordinal))
                    return;

                _TestQuestionAnswer = value;

                // Raises the shared block flag as well, because the block's visibility depends on
                // the answer too.
                OnPropertyChanged(nameof(IsTestQuestionStackVisible));
                OnPropertyChanged(nameof(TestQuestionAnswer));
            }
        }

        /// <summary>
        /// After assignment, a value that starts with the money-in-minutes resource text is
        /// replaced by the starred variant, so this property may end up holding a different string
        /// from the source.
        /// </summary>
        public string ServiceType
        {
            get => _ServiceType;
            set
            {
                if (string.Equals(_ServiceType, value, StringComparison.Ordinal))
                    return;

                _ServiceType = value;

                OnPropertyChanged(nameof(ServiceType));
            }
        }

        /// <summary>
        /// Stays null unless the service type matched the money-in-minutes prefix. Only in that
        /// case is the explanatory resource text assigned.
        /// </summary>
        public string ServiceTypeText
        {
            get => _ServiceTypeText;
            set
            {
                if (string.Equals(_ServiceTypeText, value, StringComparison.Ordinal))
                    return;

                _ServiceTypeText = value;

                OnPropertyChanged(nameof(ServiceTypeText));
            }
        }
        
        /// <summary>
        /// Not assigned on the TransferDetails path in the constructor. It gets its value from the
        /// pending transaction in the default branch, or from the response's principal amount in
        /// FillInDetails.
        /// </summary>
        public string SendingAmountText
        {
            get => _SendingAmountText;
            set
            {
                if (string.Equals(_SendingAmountText, value, StringComparison.Ordinal))
                    return;

                _SendingAmountText = value;

                OnPropertyChanged(nameof(SendingAmountText));
            }
        }

        public string SendingFeesText
        {
            get => _SendingFeesText;
            set
            {
                if (string.Equals(_SendingFeesText, value, StringComparison.Ordinal))
                    return;

                _SendingFeesText = value;

                OnPropertyChanged(nameof(SendingFeesText));
            }
        }

        public string SendingTaxesText
        {
            get => _SendingTaxesText;
            set
            {
                if (string.Equals(_SendingTaxesText, value, StringComparison.Ordinal))
                    return;

                _SendingTaxesText = value;

                OnPropertyChanged(nameof(SendingTaxesText));
            }
        }

        public string SendingDiscountsText
        {
            get => _SendingDiscountsText;
            set
            {
                if (string.Equals(_SendingDiscountsText, value, StringComparison.Ordinal))
                    return;

                _SendingDiscountsText = value;

                OnPropertyChanged(nameof(SendingDiscountsText));
            }
        }

        public string SendingTotalText
        {
            get => _SendingTotalText;
            set
            {
                if (string.Equals(_SendingTotalText, value, StringComparison.Ordinal))
                    return;

                _SendingTotalText = value;

                OnPropertyChanged(nameof(SendingTotalText));
            }
        }

        public string PromoCode
        {
            get => _PromoCode;
            set
            {
                if (string.Equals(_PromoCode, value, StringComparison.Ordinal))
                    return;

                _PromoCode = value;

                OnPropertyChanged(nameof(PromoCode));
            }
        }

        /// <summary>
        /// Masked in the constructor's default branch (last four characters behind five dots). The
        /// TransferDetails path copies SenderProfile.Membership unchanged.
        /// </summary>
        public string Membership
        {
            get => _Membership;
            set
            {
                if (string.Equals(_Membership, value, StringComparison.Ordinal))
                    return;

                _Membership = value;

                OnPropertyChanged(nameof(Membership));
            }
        }

        public string TotalPoints
        {
            get => _TotalPoints;
            set
            {
                if (string.Equals(_TotalPoints, value, StringComparison.Ordinal))
                    return;

                _TotalPoints = value;

                OnPropertyChanged(nameof(TotalPoints));
            }
        }

        public string PointsEarned
        {
            get => _PointsEarned;
            set
            {
                if (string.Equals(_PointsEarned, value, StringComparison.Ordinal))
                    return;

                _PointsEarned = value;

                OnPropertyChanged(nameof(PointsEarned));
            }
        }

        /// <summary>
        /// Formatted as "1.00 SEND = rate RECEIVE", with the rate to four decimals.
        /// </summary>
        public string ExchangeRate
        {
            get => _ExchangeRate;
            set
            {
                if (string.Equals(_ExchangeRate, value, StringComparison.Ordinal))
                    return;

                _ExchangeRate = value;

                OnPropertyChanged(nameof(ExchangeRate));
            }
        }

        public bool IsExchangeRateVisible
        {
            get => _IsExchangeRateVisible;
            set
            {
                // Boolean setters compare with ==, so a repeated true or false raises no
                // notification.
                if (_IsExchangeRateVisible == value)
                    return;

                _IsExchangeRateVisible = value;

                OnPropertyChanged(nameof(IsExchangeRateVisible));
            }
        }

        public string ReceivingAmountText
        {
            get => _ReceivingAmountText;
            set
            {
                if (string.Equals(_ReceivingAmountText, value, StringComparison.Ordinal))
                    return;

                _ReceivingAmountText = value;

                OnPropertyChanged(nameof(ReceivingAmountText));
            }
        }

        public string ReceivingFeesText
        {
            get => _ReceivingFeesText;
            set
            {
                if (string.Equals(_ReceivingFeesText, value, StringComparison.Ordinal))
                    return;

                _ReceivingFeesText = value;

                OnPropertyChanged(nameof(ReceivingFeesText));
            }
        }

        public string ReceivingTaxesText
        {
            get => _ReceivingTaxesText;
            set
            {
                if (string.Equals(_ReceivingTaxesText, value, StringComparison.Ordinal))
                    return;

                _ReceivingTaxesText = value;

                OnPropertyChanged(nameof(ReceivingTaxesText));
            }
        }

        public string ReceivingTotalText
        {
            get => _ReceivingTotalText;
            set
            {
                if (string.Equals(_ReceivingTotalText, value, StringComparison.Ordinal))
                    return;

                _ReceivingTotalText = value;

                OnPropertyChanged(nameof(ReceivingTotalText));
            }
        }

        public string OtherFeeText
        {
            get => _OtherFeeText;
            set
            {
                if (string.Equals(_OtherFeeText, value, StringComparison.Ordinal))
                    return;

                _OtherFeeText = value;

                OnPropertyChanged(nameof(OtherFeeText));
            }
        }

        public string TaxesText
        {
            get => _TaxesText;
            set
            {
                if (string.Equals(_TaxesText, value, StringComparison.Ordinal))
                    return;

                _TaxesText = value;

                OnPropertyChanged(nameof(TaxesText));
            }
        }

        public string ExchangeRateText
        {
            get => _ExchangeRateText;
            set
            {
                if (string.Equals(_ExchangeRateText, value, StringComparison.Ordinal))
                    return;

                _ExchangeRateText = value;

                OnPropertyChanged(nameof(ExchangeRateText));
            }
        }

        public string TransferAmountText
        {
            get => _TransferAmountText;
            set
            {
                if (string.Equals(_TransferAmountText, value, StringComparison.Ordinal))
                    return;

                _TransferAmountText = value;

                OnPropertyChanged(nameof(TransferAmountText));
            }
        }

        /// <summary>
        /// Its label depends on IsFixedOnSend and on IsInternational, which is inherited and set by
        /// the constructor. FillInDetails reads IsInternational without setting it.
        /// </summary>
        public string TotalToReceiverText
        {
            get => _TotalToReceiverText;
            set
            {
                if (string.Equals(_TotalToReceiverText, value, StringComparison.Ordinal))
                    return;

                _TotalToReceiverText = value;

                OnPropertyChanged(nameof(TotalToReceiverText));
            }
        }

        public bool IsWhatsNextStackVisible
        {
            get => _IsWhatsNextStackVisible;
            set
            {
                if (_IsWhatsNextStackVisible == value)
                    return;

                _IsWhatsNextStackVisible = value;

                OnPropertyChanged(nameof(IsWhatsNextStackVisible));
            }
        }

        public bool IsSenderStreetVisible
        {
            get => _IsSenderStreetVisible;
            set
            {
                if (_IsSenderStreetVisible == value)
                    return;

                _IsSenderStreetVisible = value;

                OnPropertyChanged(nameof(IsSenderStreetVisible));
            }
        }

        public bool IsSenderPhoneNumberVisible
        {
            get => _IsSenderPhoneNumberVisible;
            set
            {
                if (_IsSenderPhoneNumberVisible == value)
                    return;

                _IsSenderPhoneNumberVisible = value;

                OnPropertyChanged(nameof(IsSenderPhoneNumberVisible));
            }
        }

        public Color HeaderBackgroundColor
        {
            get => _HeaderBackgroundColor;
            set
            {
                if (_HeaderBackgroundColor == value)
                    return;

                _HeaderBackgroundColor = value;

                OnPropertyChanged(nameof(HeaderBackgroundColor));
            }
        }

        /// <summary>
        /// Only FillinDodFrank assigns this, and it only ever sets it to true. Once shown, the
        /// regulator section stays visible for the life of the view model.
        /// </summary>
        public bool IsDoddFrankDisclosuresStackVisible
        {
            get => _IsDoddFrankDisclosuresStackVisible;
            set
            {
                if (_IsDoddFrankDisclosuresStackVisible == value)
                    return;

                _IsDoddFrankDisclosuresStackVisible = value;

                OnPropertyChanged(nameof(IsDoddFrankDisclosuresStackVisible));
            }
        }

        public bool IsExchangeRateStackVisible
        {
            get => _IsExchangeRateStackVisible;
            set
            {
                if (_IsExchangeRateStackVisible == value)
                    return;

                _IsExchangeRateStackVisible = value;

                OnPropertyChanged(nameof(IsExchangeRateStackVisible));
            }
        }

        public bool IsDateAvailableVisible
        {
            get => _IsDateAvailableVisible;
            set
            {
                if (_IsDateAvailableVisible == value)
                    return;

                _IsDateAvailableVisible = value;

                OnPropertyChanged(nameof(IsDateAvailableVisible));
            }
        }

        /// <summary>
        /// Set to the inverse of bIsDomestic, so this stack shows for transfers judged not
        /// domestic.
        /// </summary>
        public bool IsDomesticDisclosureStackVisible
        {
            get => _IsDomesticDisclosureStackVisible;
            set
            {
                if (_IsDomesticDisclosureStackVisible == value)
                    return;

                _IsDomesticDisclosureStackVisible = value;

                OnPropertyChanged(nameof(IsDomesticDisclosureStackVisible));
            }
        }

        /// <summary>
        /// The default branch shows this when the receiving currency is not "USD". FillInDetails
        /// shows it when the receiving code differs from the data model's sending currency.
        /// </summary>
        public bool IsNonDomesticCurrencyDisclosureStackVisible
        {
            get => _IsNonDomesticCurrencyDisclosureStackVisible;
            set
            {
                if (_IsNonDomesticCurrencyDisclosureStackVisible == value)
                    return;

                _IsNonDomesticCurrencyDisclosureStackVisible = value;

                OnPropertyChanged(nameof(IsNonDomesticCurrencyDisclosureStackVisible));
            }
        }

        public bool IsDisputeDisclosureStackVisible
        {
            get => _IsDisputeDisclosureStackVisible;
            set
            {
                if (_IsDisputeDisclosureStackVisible == value)
                    return;

                _IsDisputeDisclosureStackVisible = value;

                OnPropertyChanged(nameof(IsDisputeDisclosureStackVisible));
            }
        }

        /// <summary>
        /// Regulator phone and web-site rows use IsNullOrWhiteSpace, so a value of only spaces
        /// hides the row. Each backing setter below raises its matching flag.
        /// </summary>
        public bool IsStateRegulatoryPhoneNumber1Visible => !string.IsNullOrWhiteSpace(StateRegulatoryPhoneNumber1);

        public bool IsStateRegulatoryPhoneNumber2Visible => !string.IsNullOrWhiteSpace(StateRegulatoryPhoneNumber2);

        public bool IsStateRegulatoryWebSiteVisible => !string.IsNullOrWhiteSpace(StateRegulatoryWebSite);

        public bool IsFederalRegulatoryPhoneNumber1Visible => !string.IsNullOrWhiteSpace(FederalRegulatoryPhoneNumber1);

        public bool IsFederalRegulatoryPhoneNumber2Visible => !string.IsNullOrWhiteSpace(FederalRegulatoryPhoneNumber2);

        public bool IsFederalRegulatoryWebSiteVisible => !string.IsNullOrWhiteSpace(FederalRegulatoryWebSite);

        /// <summary>
        /// Has no visibility flag of its own. It keeps the constructor default until FillinDodFrank
        /// assigns a bureau name.
        /// </summary>
        public string StateRegulatoryName
        {
            get => _StateRegulatoryName;
            set
            {
                if (string.Equals(_StateRegulatoryName, value, StringComparison.Ordinal))
                    return;

                _StateRegulatoryName = value;

                OnPropertyChanged(nameof(StateRegulatoryName));
            }
        }

        public string StateRegulatoryPhoneNumber1
        {
            get => _StateRegulatoryPhoneNumber1;
            set
            {
                if (string.Equals(_StateRegulatoryPhoneNumber1, value, StringComparison.Ordinal))
                    return;

                _StateRegulatoryPhoneNumber1 = value;

                // Announces the computed flag first, so the row appears or hides together with the
                // new number.
                OnPropertyChanged(nameof(IsStateRegulatoryPhoneNumber1Visible));
                OnPropertyChanged(nameof(StateRegulatoryPhoneNumber1));
            }
        }

        public string StateRegulatoryPhoneNumber2
        {
            get => _StateRegulatoryPhoneNumber2;
            set
            {
                if (string.Equals(_StateRegulatoryPhoneNumber2, value, StringComparison.Ordinal))
                    return;

                _StateRegulatoryPhoneNumber2 = value;

                OnPropertyChanged(nameof(IsStateRegulatoryPhoneNumber2Visible));
                OnPropertyChanged(nameof(StateRegulatoryPhoneNumber2));
            }
        }

        public string StateRegulatoryWebSite
        {
            get => _StateRegulatoryWebSite;
            set
            {
                if (string.Equals(_StateRegulatoryWebSite, value, StringComparison.Ordinal))
                    return;

                _StateRegulatoryWebSite = value;

                // A web-site value of only whitespace leaves the row hidden even though the text
                // changed.
                OnPropertyChanged(nameof(IsStateRegulatoryWebSiteVisible));
                OnPropertyChanged(nameof(StateRegulatoryWebSite));
            }
        }

        public string FederalRegulatoryName
        {
            get => _FederalRegulatoryName;
            set
            {
                if (string.Equals(_FederalRegulatoryName, value, StringComparison.Ordinal))
                    return;

                _FederalRegulatoryName = value;

                OnPropertyChanged(nameof(FederalRegulatoryName));
            }
        }

        public string FederalRegulatoryPhoneNumber1
        {
            get => _FederalRegulatoryPhoneNumber1;
            set
            {
                if (string.Equals(_FederalRegulatoryPhoneNumber1, value, StringComparison.Ordinal))
                    return;

                _FederalRegulatoryPhoneNumber1 = value;

                // Same pattern as the state numbers: the federal phone row's flag is computed from
                // this value and announced on each real change.
                OnPropertyChanged(nameof(IsFederalRegulatoryPhoneNumber1Visible));
                OnPropertyChanged(nameof(FederalRegulatoryPhoneNumber1));
            }
        }

        public string FederalRegulatoryPhoneNumber2
        {
            get => _FederalRegulatoryPhoneNumber2;
            set
            {
                if (string.Equals(_FederalRegulatoryPhoneNumber2, value, StringComparison.Ordinal))
                    return;

                _FederalRegulatoryPhoneNumber2 = value;

                OnPropertyChanged(nameof(IsFederalRegulatoryPhoneNumber2Visible));
                OnPropertyChanged(nameof(FederalRegulatoryPhoneNumber2));
            }
        }

        public string FederalRegulatoryWebSite
        {
            get => _FederalRegulatoryWebSite;
            set
            {
                if (string.Equals(_FederalRegulatoryWebSite, value, StringComparison.Ordinal))
                    return;

                _FederalRegulatoryWebSite = value;

                OnPropertyChanged(nameof(IsFederalRegulatoryWebSiteVisible));
                OnPropertyChanged(nameof(FederalRegulatoryWebSite));
            }
        }

        /// <summary>
        /// TransferDetails fills the screen from the given data model. Any other page type builds
        /// the receipt from the cached send response instead. FillInDetails can later overwrite the
        /// TransferDetails values with the server's response.
        /// </summary>
        public TransactionDetailsAndConfirmViewModel(INavigation nav, WUDataModel dataModel, DetailsPageType _pageType)
            : base(nav)
        {
            // Only the TransferDetails case stores and reads the dataModel argument. Every other
            // page type ignores it and reads SessionCache and SenderProfile instead.
            switch (_pageType)
            {
                case DetailsPageType.TransferDetails:
                    // Kept for FillInDetails, which needs the sending currency from it later.
                    _dataModel = dataModel;
                    Profile = SenderProfile;

                    Account = dataModel.AccountNamewMask;
                    SenderName = dataModel.SenderName;
                    SenderStreet = dataModel.SenderStreet;
                    SenderPhoneNumber = dataModel.SenderPhoneNumber;
                    // The row flags are computed from the raw data-model values. A street or phone
                    // number of only whitespace hides its row even though the text property
                    // receives that value.
                    IsSenderPhoneNumberVisible = !string.IsNullOrWhiteSpace(dataModel.SenderPhoneNumber);
                    IsSenderStreetVisible = !string.IsNullOrWhiteSpace(dataModel.SenderStreet);
                    // Composed as "city, state postal". For example, city "C", state "S" and
                    // postal "P" give "C, S P". A missing city leaves the string starting with ",
                    // ".
                    SenderCityStateZip = $"{dataModel.SenderCity}, {dataModel.SenderStateCode} {dataModel.SenderPostalCode}";

                    ReceiptType = WesternUnionResources.ReceiptForSend;

                    ReceiverName = dataModel.ReceiverName;
                    ReceiverDestination = dataModel.ReceiverDestination;
                    // These two assignments each raise IsTestQuestionStackVisible, so the question
                    // block shows when either value has text.
                    TestQuestion = dataModel.TestQuestion;
                    TestQuestionAnswer = dataModel.TestQuestionAnswer;
                    ServiceType = dataModel.ServiceType;

                    // The prefix test ignores case under the current culture. A matching service
                    // type is swapped for the starred resource and gets the explanatory text.
                    // Blank or non-matching types are shown as given, with ServiceTypeText left
                    // null.
                    if (!string.IsNullOrWhiteSpace(ServiceType) && ServiceType.StartsWith(WesternUnionResources.ServiceTypeMoneyInMinutes, StringComparison.CurrentCultureIgnoreCase))
                    {
                        ServiceType = WesternUnionResources.ServiceTypeMoneyInMinutesStar;
                        ServiceTypeText = WesternUnionResources.ServiceTypeText;
                    }

                    // Fees and taxes go through OptionalPlusSign and discounts through
                    // OptionalMinusSign, each followed by the sending currency code.
                    SendingFeesText = $"{WUHelper.OptionalPlusSign(dataModel.Fees)} {dataModel.SendingCurrency}";
                    SendingTaxesText = $"{WUHelper.OptionalPlusSign(dataModel.Taxes)} {dataModel.SendingCurrency}";
                    SendingDiscountsText = $"{WUHelper.OptionalMinusSign(dataModel.Discounts)} {dataModel.SendingCurrency}";
                    SendingTotalText = $"{dataModel.SendingTotal.ToCurrency()} {dataModel.SendingCurrency}";

                    Membership = SenderProfile.Membership;

                    // "F4" always prints four decimals in the current culture. For example, a rate
                    // of 17.25 with USD and MXN gives "1.00 USD = 17.2500 MXN".
                    ExchangeRate = $"1.00 {dataModel.SendingCurrency} = {dataModel.ExchangeRate.ToString("F4")} {dataModel.ReceivingCurrency}";
                    ReceivingAmountText = $"{dataModel.ReceivingAmount.ToCurrency()} {dataModel.ReceivingCurrency}";
                    // Receiver-side fees and taxes use OptionalMinusSign, like discounts, and are
                    // labeled with the receiving currency.
                    ReceivingFeesText = $"{WUHelper.OptionalMinusSign(dataModel.ReceivingFees)} {dataModel.ReceivingCurrency}";
                    ReceivingTaxesText = $"{WUHelper.OptionalMinusSign(dataModel.ReceivingTaxes)} {dataModel.ReceivingCurrency}";
                    ReceivingTotalText = $"{dataModel.ReceivingTotal.ToCurrency()} {dataModel.ReceivingCurrency}";

                    // A corridor string, when present, decides domestic status. Otherwise the
                    // receiver's country codes decide it. If SendMoneyTransfer is null,
                    // bIsDomestic keeps its previous value, false on a new instance.
                    if (dataModel != null)
                    {
                        if (dataModel.SendMoneyTransfer?.TxnCorridor != null)
                        {
                            // string.CompareTo is a culture-sensitive comparison with no trimming.
                            // Only a corridor equal to "IN-COUNTRY" under those rules counts as
                            // domestic here, whereas FillinDodFrank trims first.
                            bIsDomestic = dataModel?.SendMoneyTransfer?.TxnCorridor.CompareTo("IN-COUNTRY") == 0 ? true : false; 
                        }
                        else if (dataModel.SendMoneyTransfer != null)
                        {
                            // Domestic when the short ISO code is "US" or the long code is "USA".
                            // A null Codes object makes both tests false.
                            bIsDomestic = dataModel.SendMoneyTransfer.Receiver.Country.Codes?.ISO == "US" || dataModel.SendMoneyTransfer.Receiver.Country.Codes?.ISOLong == "USA";
                        }
                    }
                    // The stack is shown when the transfer is not domestic.
                    IsDomesticDisclosureStackVisible = !bIsDomestic;
                    // IsInternational mirrors the stack flag. FillInDetails later reads it to
                    // choose between the international and domestic total-to-receiver labels.
                    IsInternational = IsDomesticDisclosureStackVisible;
                    break;
                default:
                    // Every page type other than TransferDetails lands here: a receipt built from
                    // the completed send stored in SessionCache.
                    IsWhatsNextStackVisible = true;
                    // The cached response and PendingTrans are the only data sources in this
                    // branch. The response supplies tracking, dates, promo, points and
                    // disclosures, and the pending transaction supplies people and amounts.
                    var response = SessionCache.WUSendMoneyTransfer;

                    PendingTrans = SenderProfile.PendingTransaction;

                    // Formats the resource label, a colon and a space, then the MTCN. Assigning it
                    // also raises IsTrackingNumberVisible.
                    TrackingNumber = string.Format("{0}: {1}", WesternUnionResources.TrackingNumber, response.Transfer.MTCN);
                    ReceiptType = WesternUnionResources.ReceiptForSend;

                    // The pickup date line shows only when the service offering carries an
                    // AvailableForPickup value.
                    IsDateAvailableVisible = response.Transfer.ServiceOffering.AvailableForPickup.HasValue;

                    if (IsDateAvailableVisible)
                    {
                        var tmp = response.Transfer.ServiceOffering.AvailableForPickup.Value;
                        // DateTimeOffset built from a DateTime takes a zero offset for Utc kind
                        // and the local offset otherwise. Only the Hours part of that offset is
                        // used: a local offset of minus five hours gives AddHours(5).
                        var offSet = new DateTimeOffset(tmp);
                        tmp = tmp.AddHours(-1 * offSet.Offset.Hours);
                        // A run of four or more M characters gives the full month name. The output
                        // is the month name, the day without a leading zero and a four-digit year,
                        // in the current culture.
                        DateAvailable = tmp.ToString("MMMMMM d, yyyy");
                    }

                    // The sender fields come straight from the pending transaction. Here the
                    // city/state/zip line arrives already composed.
                    SenderName = PendingTrans.SenderName;
                    SenderStreet = PendingTrans.SenderStreet;
                    SenderCityStateZip = PendingTrans.SenderCityStateZip;
                    SenderPhoneNumber = PendingTrans.SenderPhoneNumber;
                    // As in the other branch, the row flags test the source values for whitespace,
                    // not the properties just set.
                    IsSenderPhoneNumberVisible = !string.IsNullOrWhiteSpace(PendingTrans.SenderPhoneNumber);
                    IsSenderStreetVisible = !string.IsNullOrWhiteSpace(PendingTrans.SenderStreet);

                    Account = PendingTrans.AccountNamewMask;

                    ReceiverName = PendingTrans.Receiver.ReceiverName;
                    ReceiverDestination = PendingTrans.Receiver.ReceiverDestination;

                    // The same money-in-minutes prefix replacement as the TransferDetails branch
                    // is applied to the pending transaction's service type.
                    ServiceType = PendingTrans.ServiceType;

                    if (ServiceType.StartsWith(WesternUnionResources.ServiceTypeMoneyInMinutes, StringComparison.CurrentCultureIgnoreCase))
                    {
                        ServiceType = WesternUnionResources.ServiceTypeMoneyInMinutesStar;
                        ServiceTypeText = WesternUnionResources.ServiceTypeText;
                    }

                    TestQuestion = PendingTrans.TestQuestion;
                    TestQuestionAnswer = PendingTrans.TestQuestionAnswer;
                    
                    // Unlike the TransferDetails branch, this one fills SendingAmountText. The fee
                    // line comes from ServiceTypeFee rather than a Fees total.
                    SendingAmountText = $"{PendingTrans.Amount.ToCurrency()} {PendingTrans.SendingCurrency}";
                    SendingFeesText = $"{WUHelper.OptionalPlusSign(PendingTrans.ServiceTypeFee)} {PendingTrans.SendingCurrency}";
                    SendingTaxesText = $"{WUHelper.OptionalPlusSign(PendingTrans.Taxes)} {PendingTrans.SendingCurrency}";
                    SendingDiscountsText = $"{WUHelper.OptionalMinusSign(PendingTrans.Discounts)} {PendingTrans.SendingCurrency}";
                    SendingTotalText = $"{PendingTrans.SendingTotal.ToCurrency()} {PendingTrans.SendingCurrency}";

                    // Prefers the membership number on the cached response and falls back to the
                    // pending transaction's MyWUNumber when the response has no membership.
                    Membership = response.Transfer?.Membership != null ? response.Transfer.Membership.Number : PendingTrans.MyWUNumber;

                    // Masks to the last four characters. For example, "123456789" becomes
                    // ".....6789" and "6789" becomes ".....6789". A nine-character value already
                    // starting with "....." and values of any other length are left unchanged.
                    if (!string.IsNullOrWhiteSpace(Membership))
                    {
                        if (Membership.Length == 9 && !Membership.StartsWith("....."))
                        {
                            // Remove(0, 5) on a nine-character string keeps the last four
                            // characters, which follow the five-dot prefix.
                            Membership = $".....{Membership.Remove(0, 5)}";
                        }
                        else if (Membership.Length == 4)
                        {
                            Membership = $".....{Membership}";
                        }
                    }

                    // A blank or missing promotion code is shown as the NotSelected resource text.
                    PromoCode = !string.IsNullOrWhiteSpace(response.Transfer.PromotionCode) ? response.Transfer.PromotionCode : WesternUnionResources.NotSelected;

                    // Built the same way as in the TransferDetails branch, but from the pending
                    // transaction's currencies and rate.
                    ExchangeRate = $"1.00 {PendingTrans.SendingCurrency} = {PendingTrans.ExchangeRate.ToString("F4")} {PendingTrans.ReceivingCurrency}";
                    ReceivingAmountText = $"{PendingTrans.ReceivingAmount.ToCurrency()} {PendingTrans.ReceivingCurrency}";
                    ReceivingFeesText = $"{WUHelper.OptionalMinusSign(PendingTrans.ReceivingFees)} {PendingTrans.ReceivingCurrency}";
                    ReceivingTaxesText = $"{WUHelper.OptionalMinusSign(PendingTrans.ReceivingTaxes)} {PendingTrans.ReceivingCurrency}";
                    ReceivingTotalText = $"{PendingTrans.ReceivingTotal.ToCurrency()} {PendingTrans.ReceivingCurrency}";

                    // The exchange-rate block shows only when the receiving and sending currency
                    // strings differ under ordinal string equality.
                    IsExchangeRateStackVisible = !PendingTrans.ReceivingCurrency.Equals(PendingTrans.SendingCurrency);

                    // Notification lines are built only when NotificatgionText is not blank.
                    // Otherwise both stay empty and the opted-out fallback below applies.
                    if (!string.IsNullOrWhiteSpace(PendingTrans.PickupNotification.NotificatgionText))
                    {
                        if (PendingTrans.PickupNotification.SMSNumbers.Count > 0)
                        {
                            string sms = WesternUnionResources.SMSTextTo;
                            string ph = string.Empty;
                            // Joins the numbers with a comma and two spaces. Numbers "A" and "B"
                            // give "A,  B", and the final line becomes the SMS label, a space,
                            // then "A,  B".
                            foreach (var phone in PendingTrans.PickupNotification.SMSNumbers)
                            {
                                if (!string.IsNullOrEmpty(ph))
                                    ph += ",  ";
                                ph += phone;
                            }
                            sms = sms + " " + ph;
                            SenderSMSNotify = sms;
                        }

                        // Email addresses are joined in the same way, with a comma and two spaces,
                        // under the email label.
                        if (PendingTrans.PickupNotification.EmailAddresses.Count > 0)
                        {
                            string em = WesternUnionResources.EmailTo;
                            string emails = string.Empty;
                            foreach (var email in PendingTrans.PickupNotification.EmailAddresses)
                            {
                                if (!string.IsNullOrEmpty(emails))
                                    emails += ",  ";
                                emails += email;
                            }
                            em = em + " " + emails;
                            SenderEmailNotify = em;
                        }
                    }

                    // When neither line was built, the opted-out text goes into the SMS line, so
                    // the notification area is not left empty.
                    if (string.IsNullOrWhiteSpace(SenderSMSNotify) && string.IsNullOrWhiteSpace(SenderEmailNotify))
                    {
                        SenderSMSNotify = WesternUnionResources.OptedOut;
                    }

                    // Applies the same domestic rules to the cached transfer: the corridor when
                    // present, otherwise the receiver's country codes through null-conditional
                    // access.
                    if (response.Transfer.TxnCorridor != null)
                    {
                        bIsDomestic = response.Transfer?.TxnCorridor.CompareTo("IN-COUNTRY") == 0 ? true : false;
                        
                    }
                    else if (response.Transfer != null)
                    {
                        bIsDomestic = response.Transfer?.Receiver?.Country?.Codes?.ISO == "US" || response.Transfer?.Receiver?.Country?.Codes?.ISOLong == "USA";
                    }

                    // The domestic disclosure stack and IsInternational are fixed here, before
                    // FillinDodFrank runs again below. That later check changes only the regulator
                    // section.
                    IsDomesticDisclosureStackVisible = !bIsDomestic;
                    IsInternational = IsDomesticDisclosureStackVisible;

                    // Completed is converted to local time and printed with the default ToString
                    // format of the current culture, after the inherited label text.
                    TransactionDate = $"{DateAndTimeOfTransactionText}: {response.Transfer.Completed.ToLocalTime().ToString()}";

                    // A null IsFixedOnSend counts as fixed, which gives the firm labels. Only an
                    // explicit false switches every label to its Estimated variant.
                    if (response.Transfer.ServiceOffering.IsFixedOnSend.GetValueOrDefault(true))
                    {
                        ExchangeRateText = WesternUnionResources.ExchangeRate;
                        TransferAmountText = WesternUnionResources.TransferAmount;
                        // The Haiti-specific fee label is used only when the receiver country name
                        // equals the HaitiText resource exactly, under ordinal string equality.
                        OtherFeeText = response.Transfer.Receiver.Country.Name.Equals(WesternUnionResources.HaitiText) ? WesternUnionResources.HaitiReceiverLabel : WesternUnionResources.OtherFees;
                        TaxesText = WesternUnionResources.TransferTaxes;
                        // On the fixed path the total label depends on IsInternational, which was
                        // set a few lines above.
                        TotalToReceiverText = IsInternational ? WesternUnionResources.TotalToReceiver : WesternUnionResources.TotalToReceiverDomestic;
                    }
                    else
                    {
                        ExchangeRateText = WesternUnionResources.EstimatedExchangeRate;
                        TransferAmountText = WesternUnionResources.EstimatedTransferAmount;
                        OtherFeeText = response.Transfer.Receiver.Country.Name.Equals(WesternUnionResources.HaitiText) ? WesternUnionResources.EstimatedHaitiReceiverLabel : WesternUnionResources.EstimatedOtherFees;
                        TaxesText = WesternUnionResources.EstimatedTransferTaxes;
                        // On the estimated path a single total label is used, whatever the
                        // corridor.
                        TotalToReceiverText = WesternUnionResources.EstimatedTotalToReceiver;
                    }

                    // Recomputes bIsDomestic with the corridor trimmed and fills the regulator
                    // contacts when the dispute disclosure applies.
                    FillinDodFrank(response.Transfer, PendingTrans.Amount);

                    // Compared with the literal "USD", so any other receiving currency shows the
                    // currency disclosure.
                    IsNonDomesticCurrencyDisclosureStackVisible = !PendingTrans.ReceivingCurrency.Equals("USD");
                    // A null ShowDisputeDisclosure counts as false, which hides the dispute stack.
                    IsDisputeDisclosureStackVisible = response.Transfer.ShowDisputeDisclosure.GetValueOrDefault(false);

                    // "N2" gives two decimals with culture grouping. For example, 1234.5 becomes
                    // "1,234.50" in an English culture, and a null value becomes "0.00".
                    PointsEarned = response.Transfer.PointsEarned.GetValueOrDefault(0.0M).ToString("N2");
                    // When there is no membership, the literal "0.00" is used rather than
                    // formatting zero, so the text does not follow culture separators.
                    TotalPoints = response.Transfer.Membership == null
                        ? "0.00"
                        : response.Transfer.Membership.PointsEarned.GetValueOrDefault(0.0M).ToString("N2");
                    break;
            }
        }

        /// <summary>
        /// Overwrites the receipt with figures from the server's send response. Fee and tax totals
        /// are rebuilt by summing itemized components. Sending-side currency text comes from
        /// _dataModel, so this expects a view model built with the TransferDetails page type.
        /// </summary>
        public void FillInDetails(MoneyTransferResponse response)
        {
            // The running totals start at zero, so missing fee or tax groups and null components
            // add nothing.
            decimal runningTotalSendFees = 0.0M;
            decimal runningTotalSendTaxes = 0.0M;

            // This is an exact runtime type check. A transfer of any other type, including a
            // subclass, leaves every property unchanged.
            if (response.Transfer.GetType() == typeof(SendMoneyTransfer))
            {
                var sendXfer = response.Transfer as SendMoneyTransfer;

                // The tracking number and completion time are known only after the send, so they
                // first appear here on the TransferDetails path.
                TrackingNumber = string.Format("{0}: {1}", WesternUnionResources.TrackingNumber, sendXfer.MTCN);
                TransactionDate = $"{DateAndTimeOfTransactionText}: {sendXfer.Completed.ToLocalTime().ToString()}";

                PromoCode = !string.IsNullOrWhiteSpace(sendXfer.PromotionCode) ? sendXfer.PromotionCode : WesternUnionResources.NotSelected;

                // When AvailableForPickup is null, the date flag and text keep their earlier
                // values rather than being cleared.
                if (sendXfer.ServiceOffering.AvailableForPickup.HasValue)
                {
                    IsDateAvailableVisible = true;

                    var tmp = sendXfer.ServiceOffering.AvailableForPickup.Value;
                    var offSet = new DateTimeOffset(tmp);
                    tmp = tmp.AddHours(-1 * offSet.Offset.Hours);
                    DateAvailable = tmp.ToString("MMMMMM d, yyyy");
                }

                // The principal amount is labeled with the sending currency stored at
                // construction.
                SendingAmountText = $"{sendXfer.ServiceOffering.PrincipalAmount.ToCurrency()} {_dataModel.SendingCurrency}";

                // Adds seven originator fee components, with nulls counted as 0. For example,
                // BaseCharges 4.00 and Charges 1.50 with the rest null give 5.50. A null
                // OriginatorFees leaves the total at 0.
                if (sendXfer.ServiceOffering.OriginatorFees != null)
                {
                    runningTotalSendFees += sendXfer.ServiceOffering.OriginatorFees.BaseCharges.GetValueOrDefault(0.0M);
                    runningTotalSendFees += sendXfer.ServiceOffering.OriginatorFees.Charges.GetValueOrDefault(0.0M);
                    runningTotalSendFees += sendXfer.ServiceOffering.OriginatorFees.ConversionFee.GetValueOrDefault(0.0M);
                    runningTotalSendFees += sendXfer.ServiceOffering.OriginatorFees.DeliveryCharges.GetValueOrDefault(0.0M);
                    runningTotalSendFees += sendXfer.ServiceOffering.OriginatorFees.ExchangeFee.GetValueOrDefault(0.0M);
                    runningTotalSendFees += sendXfer.ServiceOffering.OriginatorFees.OtherCharges.GetValueOrDefault(0.0M);
                    runningTotalSendFees += sendXfer.ServiceOffering.OriginatorFees.SecondExchangeFee.GetValueOrDefault(0.0M);
                }

                SendingFeesText = $"{WUHelper.OptionalPlusSign(runningTotalSendFees)} {_dataModel.SendingCurrency}";

                // Adds four originator tax components in the same way. A null group leaves the
                // total at 0.
                if (sendXfer.ServiceOffering.OriginatorTaxes != null)
                {
                    runningTotalSendTaxes += sendXfer.ServiceOffering.OriginatorTaxes.Amount.GetValueOrDefault(0.0M);
                    runningTotalSendTaxes += sendXfer.ServiceOffering.OriginatorTaxes.County.GetValueOrDefault(0.0M);
                    runningTotalSendTaxes += sendXfer.ServiceOffering.OriginatorTaxes.Municipal.GetValueOrDefault(0.0M);
                    runningTotalSendTaxes += sendXfer.ServiceOffering.OriginatorTaxes.State.GetValueOrDefault(0.0M);
                }

                SendingTaxesText = $"{WUHelper.OptionalPlusSign(runningTotalSendTaxes)} {_dataModel.SendingCurrency}";
                // A missing promotion discount is formatted as 0.00 through OptionalMinusSign.
                SendingDiscountsText = $"{WUHelper.OptionalMinusSign(sendXfer.ServiceOffering.PromotionDiscount.GetValueOrDefault(0.00M))} {_dataModel.SendingCurrency}";

                // The receiving side uses the response's Currency.Code, not the data model's
                // receiving currency.
                ReceivingAmountText = $"{sendXfer.ServiceOffering.PayoutAmount.ToCurrency()} {sendXfer.Currency.Code}";
                // When TotalToReceiver is null, the payout amount is shown as the total.
                ReceivingTotalText = $"{sendXfer.ServiceOffering.TotalToReceiver.GetValueOrDefault(sendXfer.ServiceOffering.PayoutAmount).ToCurrency()} {sendXfer.Currency.Code}";

                // The receiver fee total covers the same seven components, taken from
                // DestinationFees.
                decimal runningTotalRcvFees = 0.0M;

                if (sendXfer.ServiceOffering.DestinationFees != null)
                {
                    runningTotalRcvFees += sendXfer.ServiceOffering.DestinationFees.BaseCharges.GetValueOrDefault(0.0M);
                    runningTotalRcvFees += sendXfer.ServiceOffering.DestinationFees.Charges.GetValueOrDefault(0.0M);
                    runningTotalRcvFees += sendXfer.ServiceOffering.DestinationFees.ConversionFee.GetValueOrDefault(0.0M);
                    runningTotalRcvFees += sendXfer.ServiceOffering.DestinationFees.DeliveryCharges.GetValueOrDefault(0.0M);
                    runningTotalRcvFees += sendXfer.ServiceOffering.DestinationFees.ExchangeFee.GetValueOrDefault(0.0M);
                    runningTotalRcvFees += sendXfer.ServiceOffering.DestinationFees.OtherCharges.GetValueOrDefault(0.0M);
                    runningTotalRcvFees += sendXfer.ServiceOffering.DestinationFees.SecondExchangeFee.GetValueOrDefault(0.0M);
                }

                ReceivingFeesText = $"{WUHelper.OptionalMinusSign(runningTotalRcvFees)} {sendXfer.Currency.Code}";

                // The receiver tax total covers the same four components, taken from
                // DestinationTaxes.
                decimal runningTotalRcvTaxes = 0.0M;

                if (sendXfer.ServiceOffering.DestinationTaxes != null)
                {
                    runningTotalRcvTaxes += sendXfer.ServiceOffering.DestinationTaxes.Amount.GetValueOrDefault(0.0M);
                    runningTotalRcvTaxes += sendXfer.ServiceOffering.DestinationTaxes.County.GetValueOrDefault(0.0M);
                    runningTotalRcvTaxes += sendXfer.ServiceOffering.DestinationTaxes.Municipal.GetValueOrDefault(0.0M);
                    runningTotalRcvTaxes += sendXfer.ServiceOffering.DestinationTaxes.State.GetValueOrDefault(0.0M);
                }

                ReceivingTaxesText = $"{WUHelper.OptionalMinusSign(runningTotalRcvTaxes)} {sendXfer.Currency.Code}";

                // Runs before the later TxnCorridor check, which may overwrite the bIsDomestic
                // value set here.
                FillinDodFrank(sendXfer, sendXfer.ServiceOffering.PrincipalAmount);

                // The notification list mixes contact kinds. Each item is sorted by exact runtime
                // type into emails or phone numbers, and items of other types are skipped. A null
                // list leaves both lines as they were.
                if (sendXfer.PickupNotifications != null)
                {
                    string em = WesternUnionResources.EmailTo;
                    string emails = string.Empty;
                    string sms = WesternUnionResources.SMSTextTo;
                    string ph = string.Empty;
                    foreach (var item in sendXfer.PickupNotifications)
                    {
                        if (item.GetType() == typeof(Bank.Online.Contacts.EmailAddress))
                        {
                            var i = item as Bank.Online.Contacts.EmailAddress;

                            // Adds the comma and two spaces only before the second and later
                            // entries, so the list has no leading separator.
                            if (!string.IsNullOrEmpty(emails))
                                emails += ",  ";

                            emails += i.Address;
                        }
                        else if (item.GetType() == typeof(Bank.Online.Contacts.PhoneNumber))
                        {
                            var i = item as Bank.Online.Contacts.PhoneNumber;
                            if (!string.IsNullOrEmpty(ph))
                                ph += ",  ";

                            ph += i.Number;
                        }
                    }

                    // A line is written only when at least one address or number was collected, so
                    // an empty category does not overwrite an earlier value with a bare label.
                    if (!string.IsNullOrWhiteSpace(emails))
                    {
                        SenderEmailNotify = em + " " + emails;
                    }

                    if (!string.IsNullOrWhiteSpace(ph))
                    {
                        SenderSMSNotify = sms + " " + ph;
                    }

                }

                // Same fallback as the constructor: with no SMS or email line, the opted-out text
                // is shown in the SMS line.
                if (string.IsNullOrWhiteSpace(SenderSMSNotify) && string.IsNullOrWhiteSpace(SenderEmailNotify))
                {
                    SenderSMSNotify = WesternUnionResources.OptedOut;
                }

                TestQuestion = sendXfer.Question;
                TestQuestionAnswer = sendXfer.Answer;

                // Picks the firm or Estimated labels with the same rules as the constructor's
                // default branch. A null IsFixedOnSend counts as fixed.
                if (sendXfer.ServiceOffering.IsFixedOnSend.GetValueOrDefault(true))
                {
                    ExchangeRateText = WesternUnionResources.ExchangeRate;
                    TransferAmountText = WesternUnionResources.TransferAmount;
                    OtherFeeText = sendXfer.Receiver.Country.Name.Equals(WesternUnionResources.HaitiText) ? WesternUnionResources.HaitiReceiverLabel : WesternUnionResources.OtherFees;
                    TaxesText = WesternUnionResources.TransferTaxes;
                    // IsInternational is not set in this method. The value comes from the
                    // constructor's domestic check.
                    TotalToReceiverText = IsInternational ? WesternUnionResources.TotalToReceiver : WesternUnionResources.TotalToReceiverDomestic;
                }
                else
                {
                    ExchangeRateText = WesternUnionResources.EstimatedExchangeRate;
                    TransferAmountText = WesternUnionResources.EstimatedTransferAmount;
                    OtherFeeText = sendXfer.Receiver.Country.Name.Equals(WesternUnionResources.HaitiText) ? WesternUnionResources.EstimatedHaitiReceiverLabel : WesternUnionResources.EstimatedOtherFees;
                    TaxesText = WesternUnionResources.EstimatedTransferTaxes;
                    TotalToReceiverText = WesternUnionResources.EstimatedTotalToReceiver;
                }

                // Points use the same "N2" formatting and null handling as the constructor.
                PointsEarned = sendXfer.PointsEarned.GetValueOrDefault(0.0M).ToString("N2");
                TotalPoints = sendXfer.Membership == null
                    ? "0.00"
                    : sendXfer.Membership.PointsEarned.GetValueOrDefault(0.0M).ToString("N2");

                // When a corridor is present, bIsDomestic is taken from an untrimmed,
                // culture-sensitive comparison with "IN-COUNTRY". Otherwise the value
                // FillinDodFrank set stays.
                if (sendXfer.TxnCorridor != null)
                {
                    bIsDomestic = sendXfer.TxnCorridor?.CompareTo("IN-COUNTRY") == 0 ? true : false;
                }

                IsDisputeDisclosureStackVisible = sendXfer.ShowDisputeDisclosure.GetValueOrDefault(false);
                IsDomesticDisclosureStackVisible = !bIsDomestic;
                // Both currency flags here compare the receiving code with the data model's
                // sending currency, so they are shown together whenever the codes differ.
                IsNonDomesticCurrencyDisclosureStackVisible = !sendXfer.Currency.Code.Equals(_dataModel.SendingCurrency);
                IsExchangeRateStackVisible = !sendXfer.Currency.Code.Equals(_dataModel.SendingCurrency);
            }
        }

        /// <summary>
        /// Decides domestic status and, for non-domestic transfers that flag a dispute disclosure,
        /// shows the regulator section and copies the bureau contacts. The amount parameter plays
        /// no part in the result.
        /// </summary>
        private void FillinDodFrank(SendMoneyTransfer sendMoney, decimal amountOftransfer)
        {
            // Without a corridor, the receiver's country codes decide. A null Codes object makes
            // the transfer count as not domestic.
            if (sendMoney.TxnCorridor == null)
            {
                bIsDomestic = sendMoney.Receiver.Country.Codes?.ISO == "US" || sendMoney.Receiver.Country.Codes?.ISOLong == "USA";
            }
            else
            {
                // The corridor is trimmed before comparing, so " IN-COUNTRY " counts as domestic
                // here.
                bIsDomestic = sendMoney.TxnCorridor.Trim().CompareTo("IN-COUNTRY") == 0;
            }
            
            // Domestic transfers, and non-domestic ones whose ShowDisputeDisclosure is null or
            // false, leave the regulator section untouched.
            if (!bIsDomestic)
            {
                if (sendMoney.ShowDisputeDisclosure.GetValueOrDefault())
                {
                    IsDoddFrankDisclosuresStackVisible = true;

                    if (sendMoney.StateBureau != null)
                    {
                        // ?? covers only a null Name. An empty name replaces the default with
                        // empty text.
                        StateRegulatoryName = sendMoney.StateBureau.Name ?? "State Regulatory Agency";
                        // These setters raise the matching phone and web-site visibility flags, so
                        // a missing phone or URL from the bureau hides its row.
                        StateRegulatoryPhoneNumber1 = sendMoney.StateBureau.Phone;
                        StateRegulatoryPhoneNumber2 = sendMoney.StateBureau.PhoneAlternate;
                        StateRegulatoryWebSite = sendMoney.StateBureau.Url;
                    }

                    if (sendMoney.FederalBureau != null)
                    {
                        // Same pattern for the federal bureau. A null FederalBureau keeps the
                        // constructor defaults for all four federal fields.
                        FederalRegulatoryName = sendMoney.FederalBureau.Name ?? "Consumer Financial Protection Bureau";
                        FederalRegulatoryPhoneNumber1 = sendMoney.FederalBureau.Phone;
                        FederalRegulatoryPhoneNumber2 = sendMoney.FederalBureau.PhoneAlternate;
                        FederalRegulatoryWebSite = sendMoney.FederalBureau.Url;
                    }
                }
            }
        }

        /// <summary>
        /// The tap handler is async void, so the caller gets control back at the await. An
        /// exception from the popup push is raised on the synchronization context rather than
        /// returned to the caller.
        /// </summary>
        public async void ReceiveOnLineTap_Tapped(object sender, EventArgs e)
        {
            // A new popup page instance is created for every tap.
            await Helpers.PushPopupSYMEREX.PushPopupAsyncSYMEREX(new WUReceiveOnlinePopupPage());
        }

        /// <summary>
        /// Overrides the base toolbar handler to end the flow and return to the first page of the
        /// navigation stack.
        /// </summary>
        public override async void Toolbar_Clicked(object sender, EventArgs e)
        {
            // ReInit runs before navigation starts. PopToRootAsync(true) then animates back to the
            // root page.
            ReInit();
            await _nav.PopToRootAsync(true);
        }
    }
}
