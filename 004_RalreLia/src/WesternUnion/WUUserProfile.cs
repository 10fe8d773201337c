using Xamarin.Forms;
using System.Collections.Generic;

namespace RalreLia.WesternUnion
{
    /// <summary>
    /// Process-wide singleton that holds the signed-in customer's transfer profile and the send or
    /// receive flow in progress.
    /// </summary>
    public sealed class WUUserProfile
    {
        #region Declarations
        #region Singleton Instance
        private static readonly object syncRoot = new object();
        /// <summary>
        /// The field is volatile so the double-checked lock below never hands out a partly
        /// constructed instance.
        /// </summary>
        private static volatile WUUserProfile instance;

        public static WUUserProfile Instance
        {
            get
            {
                // The first check avoids taking the lock once the instance exists; the second
                // check, inside the lock, stops two threads from each creating one.
                if (instance == null)
                {
                    lock (syncRoot)
                    {
                        if (instance == null)
                        {
                            instance = new WUUserProfile();
                        }
                    }
                }
                return instance;
            }
        }
        #endregion
        #region Transaction Status
        public string TransactionStatus
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the name of the sender.
        /// </summary>
        /// <value>The name of the sender.</value>
        public string SenderName
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the membership.
        /// </summary>
        /// <value>The membership.</value>
        public string Membership
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the nonce.
        /// </summary>
        /// <value>The nonce.</value>
        public string Nonce
        {
            get;
            set;
        }
        /// <summary>
        /// Gets the phone number.
        /// </summary>
        /// <value>The phone number.</value>
        public string PhoneNumber
        {
            get
            {
                // Empty when no phone number is selected, rather than null.
                if (SelectedPhoneNumber != null)
                {
                    return SelectedPhoneNumber.PhoneNumber;
                }
                return string.Empty;
            }
        }
        /// <summary>
        /// Gets the address.
        /// </summary>
        /// <value>The address.</value>
        public string Address
        {
            get
            {
                // Joins the street, "City, State" and postal code with spaces; null parts become
                // empty strings, so the separators remain.
                return string.Format("{0} {1} {2}", Street, CityState, PostalCode);
            }
        }
        /// <summary>
        /// Gets or sets the street.
        /// </summary>
        /// <value>The street.</value>
        public string Street
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the city.
        /// </summary>
        /// <value>The city.</value>
        public string City
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the state.
        /// </summary>
        /// <value>The state.</value>
        public string State
        {
            get;
            set;
        }
        /// <summary>
        /// Gets the city state.
        /// </summary>
        /// <value>The city state.</value>
        public string CityState
        {
            get
            {
                // For example, City "Austin" and State "TX" give "Austin, TX".
                return string.Format("{0}, {1}", City, State);
            }
        }
        /// <summary>
        /// Gets or sets the postal code.
        /// </summary>
        /// <value>The postal code.</value>
        public string PostalCode
        {
            get;
            set;
        }
        /// <summary>
        /// Gets the city state zip.
        /// </summary>
        /// <value>The city state zip.</value>
        public string CityStateZip
        {
            get
            {
                return string.Format("{0} {1}", CityState, PostalCode);
            }
        }
        /// <summary>
        /// Gets or sets the country.
        /// </summary>
        /// <value>The country.</value>
        public string Country
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the email addresses.
        /// </summary>
        /// <value>The email addresses.</value>
        public List<string> EmailAddresses
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the selected address.
        /// </summary>
        /// <value>The selected address.</value>
        public Addresses SelectedAddress
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the selected phone number.
        /// </summary>
        /// <value>The selected phone number.</value>
        public PhoneNumbers SelectedPhoneNumber
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the selected account.
        /// </summary>
        /// <value>The selected account.</value>
        public Accounts SelectedAccount
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the selected recieve account.
        /// </summary>
        /// <value>The selected recieve account.</value>
        public Accounts SelectedRecieveAccount
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the previous receivers.
        /// </summary>
        /// <value>The previous receivers.</value>
        public PreviousReceiversCollection PreviousReceivers
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the list of addresses.
        /// </summary>
        /// <value>The list of addresses.</value>
        public AddressesCollection ListOfAddresses
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the list of phone numbers.
        /// </summary>
        /// <value>The list of phone numbers.</value>
        public PhoneNumbersCollection ListOfPhoneNumbers
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the list of send accounts.
        /// </summary>
        /// <value>The list of send accounts.</value>
        public AccountsCollection ListOfSendAccounts 
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the list of receive accounts.
        /// </summary>
        /// <value>The list of receive accounts.</value>
        public AccountsCollection ListOfReceiveAccounts
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the pending transaction.
        /// </summary>
        /// <value>The pending transaction.</value>
        public WUPendingTransaction PendingTransaction
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the pending receive transaction.
        /// </summary>
        /// <value>The pending receive transaction.</value>
        public WUPendingReceiveTransaction PendingReceiveTransaction
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is send transaction.
        /// </summary>
        /// <value><c>true</c> if is send transaction; otherwise, <c>false</c>.</value>
        public bool IsSendTransaction
        {
            get;
            set;
        }
        #endregion
        #endregion
        #region Constructors
        #region Initializing Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="RalreLia.WesternUnion.WUUserProfile"/> class.
        /// </summary>
        private WUUserProfile()
        {
            // The lists start empty so Init and Cancel can check Count without separate setup.
            ListOfAddresses = new AddressesCollection();
            ListOfPhoneNumbers = new PhoneNumbersCollection();
            ListOfSendAccounts = new AccountsCollection();
            ListOfReceiveAccounts = new AccountsCollection();
            PreviousReceivers = new PreviousReceiversCollection();
        }
        #endregion
        #endregion
        #region Methods
        /// <summary>
        /// Restores the profile to its first address and first phone, and clears every selection
        /// and pending transaction. Unlike Init, it also reloads Nonce from the session-cached
        /// profile.
        /// </summary>
        public void Cancel()
        {
            Nonce = RalreLia.Services.SessionCache.WUProfile.Nonce;

            // An empty address list leaves the current address fields and SelectedAddress as they
            // were.
            if (ListOfAddresses != null && ListOfAddresses.Count > 0)
            {
                Addresses addresses = ListOfAddresses[0];
                Street = addresses.Street;
                City = addresses.City;
                State = addresses.State;
                PostalCode = addresses.PostalCode;
                Country = addresses.Country;
                SelectedAddress = addresses;
            }
            if (ListOfPhoneNumbers != null && ListOfPhoneNumbers.Count > 0)
            {
                SelectedPhoneNumber = ListOfPhoneNumbers[0];
            }

            SelectedAccount = null;
            SelectedRecieveAccount = null;
            PendingTransaction = null;
            PendingReceiveTransaction = null;
        }

        /// <summary>
        /// Selects the first stored address and phone as defaults and clears all send and receive
        /// state. Nonce is left untouched.
        /// </summary>
        public void Init()
        {
            if (ListOfAddresses != null && ListOfAddresses.Count > 0)
            {
                Addresses addresses = ListOfAddresses[0];
                Street = addresses.Street;
                City = addresses.City;
                State = addresses.State;
                PostalCode = addresses.PostalCode;
                Country = addresses.Country;
                SelectedAddress = addresses;
            }
            if (ListOfPhoneNumbers != null && ListOfPhoneNumbers.Count > 0)
            {
                SelectedPhoneNumber = ListOfPhoneNumbers[0];
            }

            SelectedAccount = null;
            SelectedRecieveAccount = null;
            PendingTransaction = null;
            PendingReceiveTransaction = null;
        }
        #endregion
    }
}
