using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace RalreLia.WesternUnion
{
    #region Addresses
    /// <summary>
    /// Addresses.
    /// </summary>
    public class Addresses
    {
        #region Declarations
        #region Reference Id
        /// <summary>
        /// Unique identifier of Address string.
        /// </summary>
        public string Id { get; set; }
        #endregion
        #region Address Data
        /// <summary>
        /// Gets or sets the name of the address.
        /// </summary>
        /// <value>The name of the address.</value>
        public string AddressName { get; set; }
        /// <summary>
        /// Gets the address.
        /// </summary>
        /// <value>The address.</value>
        public string Address
        {
            get
            {
                // The parts are joined with spaces, and null parts appear as empty strings.
                return string.Format("{0} {1} {2}", Street, CityState, PostalCode);
            }
        }
        /// <summary>
        /// Gets or sets the street.
        /// </summary>
        /// <value>The street.</value>
        public string Street { get; set; }
        /// <summary>
        /// Gets or sets the city.
        /// </summary>
        /// <value>The city.</value>
        public string City { get; set; }
        /// <summary>
        /// Gets or sets the state.
        /// </summary>
        /// <value>The state.</value>
        public string State { get; set; }
        /// <summary>
        /// Gets the city state.
        /// </summary>
        /// <value>The city state.</value>
        public string CityState
        {
            get
            {
                return string.Format("{0}, {1}", this.City, State);
            }
        }
        /// <summary>
        /// Gets the city state zip.
        /// </summary>
        /// <value>The city state zip.</value>
        public string CityStateZip
        {
            get
            {
                // Unlike the profile's CityStateZip, this one also puts a comma after the city,
                // for example "Austin, TX 78701".
                return string.Format("{0}, {1} {2}", this.City, State, PostalCode);
            }
        }
        /// <summary>
        /// Gets or sets the postal code.
        /// </summary>
        /// <value>The postal code.</value>
        public string PostalCode { get; set; }
        /// <summary>
        /// Gets or sets the country.
        /// </summary>
        /// <value>The country.</value>
        public string Country { get; set; }
        /// <summary>
        /// Gets the city state country.
        /// </summary>
        /// <value>The city state country.</value>
        public string CityStateCountry
        {
            get
            {
                return string.Format("{0}, {1}, {2}", this.City, State, Country);
            }
        }
        #endregion
        #region Visibility
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="T:RalreLia.WesternUnion.Addresses"/> is selected checkmark visible.
        /// </summary>
        /// <value><c>true</c> if is selected checkmark visible; otherwise, <c>false</c>.</value>
        public bool IsSelectedCheckmarkVisible { get; set; } = false;
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="T:RalreLia.WesternUnion.Addresses"/> is checkmark visible.
        /// </summary>
        /// <value><c>true</c> if is checkmark visible; otherwise, <c>false</c>.</value>
        public bool IsCheckmarkVisible { get; set; } = true;
        #endregion
        #endregion
        #region Constructors
        #region Initializing Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="RalreLia.WesternUnion.Addresses"/> class.
        /// </summary>
        public Addresses()
        {

        }
        #endregion
        #endregion
    }
	#endregion
	#region PhoneNumbers
	/// <summary>
	/// Phone numbers.
	/// </summary>
	public class PhoneNumbers
	{
		#region Declarations
		#region Reference Id
		/// <summary>
		/// Unique identifier of PhoneNumber string.
		/// </summary>
		public string Id { get; set; }
        #endregion
        #region Phone Number Data
        /// <summary>
        /// Gets or sets the name of the phone number.
        /// </summary>
        /// <value>The name of the phone number.</value>
        public string PhoneNumberName { get; set; }
        /// <summary>
        /// Gets or sets the phone number.
        /// </summary>
        /// <value>The phone number.</value>
        public string PhoneNumber { get; set; }
        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="T:RalreLia.WesternUnion.PhoneNumbers"/> enabled for challenges.
        /// </summary>
        /// <value><c>true</c> if enabled for challenges; otherwise, <c>false</c>.</value>
        public bool EnabledForChallenges
        {
            get;
            set;
        }
        #endregion
        #region Visibility
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="T:RalreLia.WesternUnion.PhoneNumbers"/> is selected checkmark visible.
        /// </summary>
        /// <value><c>true</c> if is selected checkmark visible; otherwise, <c>false</c>.</value>
        public bool IsSelectedCheckmarkVisible { get; set; } = false;
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="T:RalreLia.WesternUnion.PhoneNumbers"/> is checkmark visible.
        /// </summary>
        /// <value><c>true</c> if is checkmark visible; otherwise, <c>false</c>.</value>
        public bool IsCheckmarkVisible { get; set; } = true;
        #endregion
		#endregion
		#region Constructors
		#region Initializing Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="RalreLia.WesternUnion.PhoneNumbers"/> class.
		/// </summary>
		public PhoneNumbers()
		{

		}
		#endregion
		#endregion
	}
    #endregion
    #region Accounts
    /// <summary>
    /// Accounts.
    /// </summary>
    public class Accounts
    {
        #region Declarations
        #region Account Data
        /// <summary>
        /// Gets or sets the name of the account.
        /// </summary>
        /// <value>The name of the account.</value>
        public string AccountName { get; set; }
		/// <summary>
		/// Gets or sets the reference.
		/// </summary>
		/// <value>The reference.</value>
		public int Reference { get; set; }
		/// <summary>
		/// Gets the name of the account.
		/// Label: "From Checking 0012"
		/// </summary>
		/// <value>The name of the account line.</value>
		public string AccountNameLine
        {
            get
            {
                // For example, From, "Checking" and "0012" give "From Checking 0012"; the From
                // word comes from the localized resources.
                return string.Format("{0} {1} {2}", WesternUnionResources.From, AccountName, AccountMask);
            }
        }

        /// <summary>
        /// Gets the name of the account.
        /// Label: "Checking ..0012"
        /// </summary>
        /// <value>The name of the account line.</value>
        public string AccountNameSelectionLine
        {
            get
            {
                // Uses the default width of 12 characters for the name.
                return GetAccountLabel();
            }
        }
        /// <summary>
        /// Gets or sets the mask.
        /// </summary>
        /// <value>The mask.</value>
        public string AccountMask { get; set; }
        /// <summary>
        /// Gets the account mask selection line.
        /// </summary>
        /// <value>The account mask selection line.</value>
        public string AccountMaskSelectionLine
        {
            get
            {
                // AccountMask is placed into the localized overview pattern.
                return string.Format(AccountResources.AccountMaskOverview, AccountMask);
            }
        }
        /// <summary>
        /// Gets or sets the balance.
        /// </summary>
        /// <value>The balance.</value>
        public decimal Balance { get; set; }
        #endregion
		#region Visibility
		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="T:RalreLia.WesternUnion.Accounts"/> is selected checkmark visible.
		/// </summary>
		/// <value><c>true</c> if is selected checkmark visible; otherwise, <c>false</c>.</value>
		public bool IsSelectedCheckmarkVisible { get; set; } = false;
		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="T:RalreLia.WesternUnion.Accounts"/> is checkmark visible.
		/// </summary>
		/// <value><c>true</c> if is checkmark visible; otherwise, <c>false</c>.</value>
		public bool IsCheckmarkVisible { get; set; } = true;
		#endregion
		#endregion

		#region Methods
		/// <summary>
		/// Builds "name..mask", shortening names longer than iSize with StringHelper.Truncate. For
		/// example, "Checking" with mask "0012" gives "Checking..0012". AccountName must be
		/// non-null.
		/// </summary>
		public string GetAccountLabel(int iSize = 12)
		{
			string _value = string.Empty;

			_value = (AccountName.Length > iSize ? StringHelper.Truncate(AccountName, iSize) : AccountName) + ".." + AccountMask;

			return _value;
		}
		#endregion
		#region Constructors
		#region Initializing Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="RalreLia.WesternUnion.Accounts"/> class.
		/// </summary>
		public Accounts()
        {

        }
        #endregion
        #endregion
    }
    #endregion
    #region Transaction Objects
    #region WUPendingReceiveTransaction
    /// <summary>
    /// Wu pending transaction.
    /// </summary>
    public class WUPendingReceiveTransaction
    {
        #region Declarations
        #region Transaction Details
        /// <summary>
        /// Gets or sets the date.
        /// </summary>
        /// <value>The date.</value>
        public DateTime Date { get; set; }
        /// <summary>
        /// Gets or sets the mtc number.
        /// </summary>
        /// <value>The mtc number.</value>
        public string MTCNNumber { get; set; }

        /// <summary>
        /// Gets or sets the name of the receiver.
        /// </summary>
        /// <value>The name of the receiver.</value>
        public string ReceiverName { get; set; }
        /// <summary>
        /// Gets or sets the receiver address.
        /// </summary>
        /// <value>The receiver address.</value>
        public string ReceiverAddress { get; set; }

        /// <summary>
        /// Gets or sets the name of the account.
        /// </summary>
        /// <value>The name of the account.</value>
        public string AccountName { get; set; }
        /// <summary>
        /// Gets or sets the name of the accountnamew mask.
        /// </summary>
        /// <value>The name of the accountnamew mask.</value>
        public string AccountNamewMask
        {
            get
            {
                // Account name and mask are formatted by the shared helper with a name width of
                // 12.
                return WUHelper.GetAccountLabelwParens(AccountName, AccountMask, 12);
            }
        }
        /// <summary>
        /// Gets or sets the mask of the account.
        /// </summary>
        /// <value>The mask.</value>
        public string AccountMask { get; set; }


        /// <summary>
        /// Gets or sets the name of the sender.
        /// </summary>
        /// <value>The name of the sender.</value>
        public string SenderName { get; set; }

        /// <summary>
        /// Gets or sets the sender city state zip.
        /// </summary>
        /// <value>The sender city state zip.</value>
        public string SenderCityStateZip { get; set; }
        #endregion
        #region Currency Fields

        /// <summary>
        /// Gets or sets the sending currency.
        /// </summary>
        /// <value>The sending currency.</value>
        public string SendingCurrency { get; set; } = "USD";

        /// <summary>
        /// Gets or sets the receiving currency.
        /// </summary>
        /// <value>The receiving currency.</value>
        public string ReceivingCurrency { get; set; } = "USD";

		/// <summary>
		/// Gets or sets the amount.
		/// </summary>
		/// <value>The amount.</value>
		public decimal Amount { get; set; }
		/// <summary>
		/// Gets or sets the receiver amount.
		/// </summary>
		/// <value>The receiver amount.</value>
		public decimal ReceiverAmount { get; set; }

        /// <summary>
        /// Gets or sets the exchange rate
        /// </summary>
        /// <value>The exchange rate.</value>
        public decimal ExchangeRate { get; set; } = 1.0000M;

        /// <summary>
        /// Gets or sets the nonce.
        /// </summary>
        /// <value>The nonce.</value>
        public string Nonce { get; set; }
        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        /// <value>The message.</value>
        public string Message { get; set; }
        #endregion
        #endregion
        #region Constructors
        #region Initializing Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="RalreLia.WesternUnion.WUPendingReceiveTransaction"/> class.
        /// </summary>
        public WUPendingReceiveTransaction()
        {

        }
        #endregion
        #endregion
    }

    #endregion
    #region Transaction
    /// <summary>
    /// Western Union pending transaction.
    /// </summary>
    public class WUPendingTransaction
    {
        #region Declarations
        #region Sender Info
        /// <summary>
        /// Gets or sets the date the transaction was created.
        /// </summary>
        /// <value>The date.</value>
        public DateTime Date { get; set; }
		/// <summary>
		/// Gets or sets the date/time the transaction is available for pickup.
		/// </summary>
		/// <value>The date available.</value>
		public DateTime DateAvailable { get; set; }

		/// <summary>
		/// Gets or sets the mtc number.
		/// </summary>
		/// <value>The mtc number.</value>
		public string MTCNNumber { get; set; }

        /// <summary>
        /// Gets or sets the name of the sender.
        /// </summary>
        /// <value>The name of the sender.</value>
        public string SenderName { get; set; }

        /// <summary>
        /// Gets or sets the sender street.
        /// </summary>
        /// <value>The sender street.</value>
        public string SenderStreet { get; set; }
        /// <summary>
        /// Gets or sets the sender city.
        /// </summary>
        /// <value>The sender city.</value>
        public string SenderCity { get; set; }
        /// <summary>
        /// Gets or sets the state of the sender.
        /// </summary>
        /// <value>The state of the sender.</value>
        public string SenderState { get; set; }
        /// <summary>
        /// Gets or sets the sender postal code.
        /// </summary>
        /// <value>The sender postal code.</value>
        public string SenderPostalCode { get; set; }
        /// <summary>
        /// Gets or sets the sender city state zip.
        /// </summary>
        /// <value>The sender city state zip.</value>
        public string SenderCityStateZip { get; set; }

        /// <summary>
        /// Gets or sets the sender phone number.
        /// </summary>
        /// <value>The sender phone number.</value>
        public string SenderPhoneNumber { get; set; }
        /// <summary>
        /// Gets or sets the sender phone number identifier.
        /// </summary>
        /// <value>The sender phone number identifier.</value>
        public string SenderPhoneNumberId { get; set; }
        /// <summary>
        /// Gets or sets the sender country.
        /// </summary>
        /// <value>The sender country.</value>
        public string SenderCountry { get; set; }
        #endregion
        #region Transaction Info
        /// <summary>
        /// Gets or sets my WU number.
        /// </summary>
        /// <value>My WU number.</value>
        public string MyWUNumber { get; set; }
        #region Account
        /// <summary>
        /// Gets or sets the name of the account.
        /// </summary>
        /// <value>The name of the account.</value>
        public string AccountName { get; set; }
        /// <summary>
        /// Gets or sets the name of the accountnamew mask.
        /// </summary>
        /// <value>The name of the accountnamew mask.</value>
        public string AccountNamewMask
        {
            get
            {
                return WUHelper.GetAccountLabelwParens(AccountName, AccountMask, 12);
            }
        }
        /// <summary>
        /// Gets or sets the mask of the account.
        /// </summary>
        /// <value>The mask.</value>
        public string AccountMask { get; set; }
        #endregion
        #region Transaction Extra Items

        /// <summary>
        /// Gets or sets the test question.
        /// </summary>
        /// <value>The test question.</value>
        public string TestQuestion { get; set; }
        /// <summary>
        /// Gets or sets the test question answer.
        /// </summary>
        /// <value>The test question answer.</value>
        public string TestQuestionAnswer { get; set; }
        #endregion
        #endregion

        #region Service Info
        /// <summary>
        /// Gets or sets the type of the service.
        /// </summary>
        /// <value>The type of the service.</value>
        public string ServiceType { get; set; }
        /// <summary>
        /// Gets or sets the service type fee.
        /// </summary>
        /// <value>The service type fee.</value>
        public decimal ServiceTypeFee { get; set; }
        /// <summary>
        /// Gets or sets the service type offering.
        /// </summary>
        /// <value>The service type offering.</value>
        public string ServiceTypeOffering { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="RalreLia.WesternUnion.WUPendingTransaction"/> is fixed on send.
        /// </summary>
        /// <value><c>true</c> if is fixed on send; otherwise, <c>false</c>.</value>
        public bool IsFixedOnSend { get; set; }

        /// <summary>
        /// Gets or sets the promotion code.
        /// </summary>
        /// <value>The promotion code.</value>
        public string PromotionCode { get; set; }
        #endregion

        #region Currency Fields
        /// <summary>
        /// Gets or sets the sending currency.
        /// </summary>
        /// <value>The sending currency.</value>
        public string SendingCurrency { get; set; }

        /// <summary>
        /// Gets or sets the receiving currency.
        /// </summary>
        /// <value>The receiving currency.</value>
        public string ReceivingCurrency { get; set; }

        /// <summary>
        /// Gets or sets the amount.
        /// </summary>
        /// <value>The amount.</value>
        public decimal Amount { get; set; }
        /// <summary>
        /// Gets or sets the exchange rate
        /// </summary>
        /// <value>The exchange rate.</value>
        public decimal ExchangeRate { get; set; }
        /// <summary>
        /// Gets or sets the taxes.
        /// </summary>
        /// <value>The taxes.</value>
        public decimal Taxes { get; set; }
        /// <summary>
        /// Gets or sets the discounts.
        /// </summary>
        /// <value>The discounts.</value>
        public decimal Discounts { get; set; }
        /// <summary>
        /// Gets or sets the sending total.
        /// </summary>
        /// <value>The sending total.</value>
        public decimal SendingTotal { get; set; }

        /// <summary>
        /// Gets or sets the receiver amount.
        /// </summary>
        /// <value>The receiver amount.</value>
        public decimal ReceivingAmount { get; set; }
        /// <summary>
        /// Gets or sets the receiving fees.
        /// </summary>
        /// <value>The receiving fees.</value>
        public decimal ReceivingFees { get; set; }
        /// <summary>
        /// Gets or sets the receiving taxes.
        /// </summary>
        /// <value>The receiving taxes.</value>
        public decimal ReceivingTaxes { get; set; }
        /// <summary>
        /// Gets or sets the receiving total.
        /// </summary>
        /// <value>The receiving total.</value>
        public decimal ReceivingTotal { get; set; }

        /// <summary>
        /// Gets a value indicating whether this <see cref="T:RalreLia.WesternUnion.WUPendingTransaction"/> is international.
        /// </summary>
        /// <value><c>true</c> if is international; otherwise, <c>false</c>.</value>
        public bool IsInternational { get; set; }
        #endregion

        #region Objects
        public Receivers Receiver { get; set; }

        public Currency CurrentCurrency { get; set; }

        public List<string> NotificationIds { get; set; }

        public ReceiverValidations ReceiverValidation { get; set; }

        public PickupNotifications PickupNotification { get; set; }

        public global::Bank.Online.Contacts.ContactPointCollection EligiblePickupContacts { get; set; }
        #endregion
        #endregion
        #region Constructors
        #region Initializing Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="RalreLia.WesternUnion.WUPendingTransaction"/> class.
        /// </summary>
        public WUPendingTransaction()
        {
            // Every new transaction starts from the same defaults that Reset restores.
            Reset();
        }

        /// <summary>
        /// Puts the transaction back to a USD-to-USD state at rate 1 with zero amounts. It gives
        /// fresh validation and notification objects instead of clearing the old ones, so any
        /// earlier references keep their contents.
        /// </summary>
        public void Reset()
        {
            // Pickup contacts are left null, not empty, until they are loaded.
            EligiblePickupContacts = null;
            ReceiverValidation = new ReceiverValidations();
            PickupNotification = new PickupNotifications();
            // The default currency's Key is derived from its name, so it is "U" here.
            CurrentCurrency = new Currency("United States") { CurrencySymbol = "USD", ExchangeRate = 1.0000M };
            NotificationIds = new List<string>();
            TestQuestion = string.Empty;
            TestQuestionAnswer = string.Empty;
            ServiceType = string.Empty;
            ServiceTypeFee = 0.0M;
            ServiceTypeOffering = string.Empty;
            IsFixedOnSend = false;
            PromotionCode = string.Empty;
            SendingCurrency = "USD";
            ReceivingCurrency = "USD";
            Amount = 0.00M;
            ExchangeRate = 1.0000M;
            Taxes = 0.00M;
            Discounts = 0.00M;
            SendingTotal = 0.0M;

            ReceivingAmount = 0.00M;
            ReceivingFees = 0.00M;
            ReceivingTaxes = 0.00M;
            ReceivingTotal = 0.00M;
        }
        #endregion
        #endregion

    }
    #endregion
    #region ReceiverValidations
    /// <summary>
    /// Receiver validations.
    /// </summary>
    public class ReceiverValidations
    {
        #region Declarations
        /// <summary>
        /// Gets or sets the name of the validation.
        /// </summary>
        /// <value>The name of the validation.</value>
        public string ValidationName { get; set; }
        /// <summary>
        /// Gets or sets the test question.
        /// </summary>
        /// <value>The test question.</value>
        public string TestQuestion { get; set; }
        /// <summary>
        /// Gets or sets the test answer.
        /// </summary>
        /// <value>The test answer.</value>
        public string TestAnswer { get; set; }
        #endregion
        #region Constructors
        #region Initializing Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="RalreLia.WesternUnion.ReceiverValidations"/> class.
        /// </summary>
        public ReceiverValidations()
        {
            // Starts with the localized "Required" label until a validation is chosen.
            ValidationName = WesternUnionResources.Required;
        }
        #endregion
        #endregion
    }
    #endregion
    #region PickupNotifications
    /// <summary>
    /// Pickup notifications.
    /// </summary>
    public class PickupNotifications
    {
        #region Declarations
        #region Lists
        /// <summary>
        /// Gets or sets the email addresses.
        /// </summary>
        /// <value>The email addresses.</value>
        public List<string> EmailAddresses { get; set; }
        /// <summary>
        /// Gets or sets the sM snumbers.
        /// </summary>
        /// <value>The sM snumbers.</value>
        public List<string> SMSNumbers { get; set; }
        /// <summary>
        /// Gets or sets the identifiers.
        /// </summary>
        /// <value>The identifiers.</value>
        public List<string> Ids { get; set; }
        #endregion

        #region Properties
        /// <summary>
        /// Notificatgions label.
        /// </summary>
        public string NotificatgionText { get; set; }
        #endregion
        #endregion
        #region Constructors
        #region Initializing Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="RalreLia.WesternUnion.PickupNotifications"/> class.
        /// </summary>
        public PickupNotifications()
        {
            EmailAddresses = new List<string>();
            SMSNumbers = new List<string>();
            Ids = new List<string>();

            // Starts with the localized "Optional" label.
            NotificatgionText = WesternUnionResources.Optional;
        }
        #endregion
        #endregion
        #region Methods
        /// <summary>
        /// Clears all.
        /// </summary>
        public void ClearAll()
        {
            // Empties the three lists in place, so other holders of these lists see them emptied
            // too.
            EmailAddresses.Clear();
            SMSNumbers.Clear();
            Ids.Clear();
        }
        #endregion
    }
    #endregion
    #endregion
    #region Notifications
    /// <summary>
    /// Notification.
    /// </summary>
    public class Notification
    {
        #region Data Members
        #region Properties
        /// <summary>
        /// Gets the unique identifier.
        /// </summary>
        /// <value>The identifier.</value>
        public string Id { get; set; }
        /// <summary>
        /// Gets or sets the key.
        /// </summary>
        /// <value>The key.</value>
        public string Key { get; set; }
        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name { get; set; }
        /// <summary>
        /// Gets the display name.
        /// </summary>
        /// <value>The display name.</value>
        public string DisplayName { get; set; }

        public global::Bank.Online.Contacts.ContactPoint ContactInformation { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="T:RalreLia.WesternUnion.Notification"/> is email address.
        /// </summary>
        /// <value><c>true</c> if is email address; otherwise, <c>false</c>.</value>
        public bool IsEmailAddress { get; set; }

        #endregion
        #region Visibility
        public bool IsSelectedCheckmarkVisible { get; set; }

        public bool IsCheckmarkVisible { get; set; } = true;
        #endregion 
        #endregion

        #region Constructors
        #region Initializing Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="RalreLia.WesternUnion.Notification"/> class.
        /// </summary>
        /// <param name="_name">Name.</param>
        /// <param name="_key">Key.</param>
        /// <param name="_id">Identifier.</param>
        public Notification(string _name, string _key, string _id)
        {
            Id = _id;
            Name = _name;
            Key = _key;
        }
        #endregion
        #region Methods
        /// <summary>
        /// Toggles the check marks.
        /// </summary>
        public void ToggleCheckMarks()
        {
            var isSelectCheckmarkVisable = IsSelectedCheckmarkVisible;
            var isCheckMarkVisiable = IsCheckmarkVisible;
            IsSelectedCheckmarkVisible = !isSelectCheckmarkVisable;
            IsCheckmarkVisible = !isCheckMarkVisiable;
        }
        #endregion
        #endregion
    }
    #endregion

    #region List Objects
    #region Collection Classes
    #region Receiver Collection
    /// <summary>
    /// Previous Receivers.
    /// </summary>
    public class PreviousReceiversCollection : List<Receivers>
    {
        #region Constructors
        #region Base Constructors
        /// <summary>
        /// Typed list wrapper; the constructors only forward to List&lt;Receivers&gt;.
        /// </summary>
        public PreviousReceiversCollection() : base()
        {
        }

        public PreviousReceiversCollection(Int32 capacity) : base(capacity)
        {
        }

        public PreviousReceiversCollection(IEnumerable<Receivers> collection) : base(collection)
        {
        }
        #endregion
        #endregion
    }
    #endregion
    #region Addresses Collection
    /// <summary>
    /// Addresses.
    /// </summary>
    public class AddressesCollection : List<Addresses>
    {
        #region Constructors
        #region Base Constructors
        /// <summary>
        /// Typed list wrapper; the constructors only forward to List&lt;Addresses&gt;.
        /// </summary>
        public AddressesCollection() : base()
        {
        }

        public AddressesCollection(Int32 capacity) : base(capacity)
        {
        }

        public AddressesCollection(IEnumerable<Addresses> collection) : base(collection)
        {
        }
        #endregion
        #endregion
    }
    #endregion
    #region PhoneNumbers Collection
    /// <summary>
    /// PhoneNumbers.
    /// </summary>
    public class PhoneNumbersCollection : List<PhoneNumbers>
    {
        #region Constructors
        #region Base Constructors
        /// <summary>
        /// Typed list wrapper; the constructors only forward to List&lt;PhoneNumbers&gt;.
        /// </summary>
        public PhoneNumbersCollection() : base()
        {
        }

        public PhoneNumbersCollection(Int32 capacity) : base(capacity)
        {
        }

        public PhoneNumbersCollection(IEnumerable<PhoneNumbers> collection) : base(collection)
        {
        }
        #endregion
        #endregion
    }
	#endregion
	#region Accounts Collection
	/// <summary>
	/// Accounts.
	/// </summary>
	public class AccountsCollection : List<Accounts>
    {
        #region Constructors
        #region Base Constructors
        /// <summary>
        /// Typed list wrapper; the constructors only forward to List&lt;Accounts&gt;.
        /// </summary>
        public AccountsCollection() : base()
        {
        }

        public AccountsCollection(Int32 capacity) : base(capacity)
        {
        }

        public AccountsCollection(IEnumerable<Accounts> collection) : base(collection)
        {
        }
        #endregion
        #endregion
    }
    #endregion
    #endregion
    #endregion
}
