using System;
using WU = Bank.Online.WesternUnion;

namespace RalreLia.WesternUnion
{
    /// <summary>
    /// A transfer receiver, either previously used or new, with name, address and
    /// destination-region data.
    /// </summary>
    public class Receivers
    {
        #region Declarations
        #region Flags
        /// <summary>
        /// Gets a value indicating whether this <see cref="RalreLia.WesternUnion.Receivers"/> is empty.
        /// </summary>
        /// <value><c>true</c> if is empty; otherwise, <c>false</c>.</value>
        public bool IsEmpty { get; set; }
        /// <summary>
        /// Gets a value indicating whether this <see cref="T:RalreLia.WesternUnion.Receivers"/> is my WU.
        /// </summary>
        /// <value><c>true</c> if is my WU; otherwise, <c>false</c>.</value>
        public bool IsMyWU 
        {
            get
            {
                // A receiver counts as a My WU member whenever Membership holds any non-whitespace
                // text.
                return !string.IsNullOrWhiteSpace(Membership);
            }
        }
        #endregion

        #region Name
        /// <summary>
        /// First name of the Receiver
        /// </summary>
        public string FirstName { get; set; }
        /// <summary>
        /// Last name of the Receiver.
        /// </summary>
        public string LastName { get; set; }
        /// <summary>
        /// Gets the receiver name.
        /// </summary>
        /// <value>The receiver name.</value>
        public string ReceiverName
        {
            // Precedence is: the surname-first format overrides the paternal and maternal form,
            // which overrides the plain "First Last" form. For example, "Ana Lopez" becomes "Lopez
            // Ana" under SurnameFormat.EasternStandard.
            get
            {
                string name = string.Format("{0} {1}", FirstName, LastName);
                if (UsePaternalMaternalName)
                {
                    name = string.Format("{0} {1} {2}", FirstName, PaternalName, MaternalName);
                }

                if (DefaultSurnameFormat == WU.SurnameFormat.EasternStandard)
                {
                    name = string.Format("{0} {1}", LastName, FirstName);
                }

                return name;
            }
        }
        public string Membership { get; set; }
        public string PaternalName { get; set; }
		public string MaternalName { get; set; }
		#endregion
		#region Address
		#region Display Address

		/// <summary>
		/// Address.
		/// </summary>
		public string Address
		{
			get
			{
				return string.Format("{0} {1} {2}", Street, CityState, PostalCode);
			}
		}
		#endregion
		#region Holder Data
		/// <summary>
		/// Street.
		/// </summary>
		public string Street { get; set; }
        /// <summary>
        /// Gets the city.
        /// </summary>
        /// <value>The city.</value>
        public string City
        {
            get
            {
                if (CityPlace != null)
                {
                    // The cast means CityPlace must be a PlaceDetail, or this getter throws.
                    return ((global::Bank.Online.Geography.PlaceDetail)CityPlace).Name;
                }
                // With no city place set, this returns the UnitedStates resource text, not an
                // empty string.
                return WesternUnionResources.UnitedStates;
            }
        }
        /// <summary>
        /// Gets the state.
        /// </summary>
        /// <value>The state.</value>
        public string State 
        {
            get
            {
                if (StateRegion != null)
                {
                    return StateRegion.DisplayName;
                }

                // A missing StateRegion falls back to the same UnitedStates resource text.
                return WesternUnionResources.UnitedStates;
            }
        }

        public string StateCode { get; set; }
        /// <summary>
        /// Gets the city state.
        /// </summary>
        /// <value>The city state.</value>
        public string CityState
        {
            get
            {
                return string.Format("{0}, {1}", City, State);
            }
        }

        /// <summary>
        /// Postal code
        /// </summary>
        public string PostalCode { get; set; }

        public WU.DestinationRegion CountryRegion { get; set; }
        public WU.DestinationRegion StateRegion { get; set; }
        public WU.DestinationPlace CityPlace { get; set; }

		/// <summary>
		/// Gets the country.
		/// </summary>
		/// <value>The country.</value>
		public string Country
        {
            get
            {
                if (CountryRegion != null)
                {
                    return CountryRegion.DisplayName;
                }
                // Country is never null: without a CountryRegion it yields the UnitedStates
                // resource, which the constructor relies on for its lookup.
                return WesternUnionResources.UnitedStates;
            }
        }

		/// <summary>
		/// Gets the city state country.
		/// </summary>
		/// <value>The city state country.</value>
		public string CityStateCountry
        {
            get
            {
                return string.Format("{0}, {1}, {2}", City, State, Country);
            }
        }
		#endregion
		#endregion
		#region Extra Data Items
        /// <summary>
        /// Gets or sets the receiver destination.
        /// </summary>
        /// <value>The receiver destination.</value>
		public string ReceiverDestination { get; set; }

        public bool UsePaternalMaternalName { get; set; }

        public WU.SurnameFormat DefaultSurnameFormat { get; set; }

        public bool IsNewReceiver { get; set; }

        public string Nonce { get; set; }

        public string Oid { get; set; }

        #endregion
        #endregion
        #region Constructors
        #region Initializing Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="T:RalreLia.WesternUnion.Receivers"/> class.
        /// </summary>
        public Receivers()
        {
            // Reads the session's country list, so SessionCache.WUHelperData must be populated
            // before any receiver is created. With no region set yet, Country is the UnitedStates
            // text, so this matches the country entry with that display name.
            DefaultSurnameFormat = WU.SurnameFormat.WesternStandard;
            foreach (var item in Services.SessionCache.WUHelperData.ListOfCountries)
            {
                // Stops at the first country whose name matches exactly, using case-sensitive
                // ordinal equality.
                if (Country.Equals(item.Name))
                {
                    CountryRegion = item.DestinationRegion;
                    DefaultSurnameFormat = item.DefaultSurnameFormat;
                    break;
                }
            }
        }
        #endregion
        #endregion
    }
}
