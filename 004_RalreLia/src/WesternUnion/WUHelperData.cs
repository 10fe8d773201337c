using System;
using System.Collections.Generic;
using RalreLia.Services;

namespace RalreLia.WesternUnion
{
    /// <summary>
    /// Western Union Helper Data.
    /// </summary>
    public class WUHelperData
    {
        #region Data Members
        #region Dictionaries
        /// <summary>
        /// Gets the list of countries.
        /// </summary>
        /// <value>The list of countries.</value>
        public CountryCollection ListOfCountries { get; set; }

        /// <summary>
        /// Gets the list of states.
        /// </summary>
        /// <value>The list of states.</value>
        public StateCollection ListOfStates { get; set; }

        /// <summary>
        /// Gets the list of usa states.
        /// </summary>
        /// <value>The list of usa states.</value>
        public StateCollection ListOfUSAStates { get; set; }
        #endregion
        #region List Collections
        /// <summary>
        /// Gets the list of currencies.
        /// </summary>
        /// <value>The list of currencies.</value>
        public CurrencyCollection ListOfCurrencies { get; set; }
        #endregion
        #endregion

        #region Constructors
        #region Initializing Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="RalreLia.WesternUnion.WUHelperData"/> class.
        /// </summary>
        public WUHelperData()
        {
            // Every list starts empty rather than null, so callers can enumerate or add to them
            // before any lookup data has been loaded.
            ListOfStates = new StateCollection();
            ListOfUSAStates = new StateCollection();
            ListOfCountries = new CountryCollection();
            ListOfCurrencies = new CurrencyCollection();
        }
        #endregion
        #endregion
    }
    #region Data Objects
    #region List View Item Group Objects
    /// <summary>
    /// Currency.
    /// </summary>
    public class Currency
    {
        #region Data Members
        #region Properties
        /// <summary>
        /// Gets the key.
        /// </summary>
        /// <value>The key.</value>
        public string Key { get; set; }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name { get; set; }

        /// <summary>
        /// Gets the symbol code.
        /// </summary>
        /// <value>The symbol code.</value>
        public string CurrencySymbol { get; set; }

        /// <summary>
        /// Gets the exchange rate.
        /// </summary>
        /// <value>The exchange rate.</value>
        public decimal ExchangeRate { get; set; }

        /// <summary>
        /// Gets the selection line.
        /// </summary>
        /// <value>The selection line.</value>
        public string SelectionLine
        {
            // Formats as "symbol - name : rate" with the rate always shown to four decimals; for
            // example, USD, United States and 1 give "USD - United States : 1.0000".
            get
            {
                return string.Format("{0} - {1} : {2}", CurrencySymbol, Name, ExchangeRate.ToString("F4"));
            }
        }
        #endregion
        #region Visibility
        /// <summary>
        /// Starts false, while the plain checkmark starts visible, so a new item shows as
        /// unselected.
        /// </summary>
        public bool IsSelectedCheckmarkVisible { get; set; }

        public bool IsCheckmarkVisible { get; set; } = true;
        #endregion
        #endregion

        #region Constructors
        #region Initializing Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="RalreLia.WesternUnion.Currency"/> class.
        /// </summary>
        /// <param name="_name">Name.</param>
        public Currency(string _name)
        {
            Name = _name;
            // Key is the first character of Name; for example, "Mexico" gives "M". A null or empty
            // name leaves Key null instead of letting Substring throw.
            if (!string.IsNullOrEmpty(Name))
            {
                Key = Name.Substring(0, 1);
            }
        }
        #endregion
        #endregion
    }

    /// <summary>
    /// Wraps a DestinationRegion used as a state or region entry; Name is empty when no region is
    /// held.
    /// </summary>
    public class States
    {
        #region Data Members
        #region Properties
        /// <summary>
        /// Gets the key.
        /// </summary>
        /// <value>The key.</value>
        public string Key { get; private set; }

        /// <summary>
        /// Gets the state or region.
        /// </summary>
        /// <value>The state or region.</value>
        public string Name
        {
            get
            {
                if (DestinationRegion != null)
                {
                    return DestinationRegion.DisplayName;
                }
                return string.Empty;
            }
        }
        #endregion
        #endregion
        #region Shared Partner Object
        /// <summary>
        /// Gets the shared partner object.
        /// </summary>
        /// <value>The shared partner object.</value>
        public global::Bank.Online.WesternUnion.DestinationRegion DestinationRegion { get; set; }
        #endregion
        #region Constructors
        #region Initializing Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="RalreLia.WesternUnion.States"/> class.
        /// </summary>
        /// <param name="_DestinationRegion">Destination region.</param>
        public States(global::Bank.Online.WesternUnion.DestinationRegion _DestinationRegion)
        {
            DestinationRegion = _DestinationRegion;
            // Name is read from DestinationRegion, so the region must be assigned before the Key
            // is derived. A null region gives an empty Name and leaves Key null.
            if (!string.IsNullOrEmpty(Name))
            {
                Key = Name.Substring(0, 1);
            }
        }
        #endregion
        #endregion
    }

    /// <summary>
    /// Wraps a DestinationRegion used as a country entry, with its display name and default surname
    /// format.
    /// </summary>
    public class Country
    {
        #region Data Members
        #region Properties
        /// <summary>
        /// Gets the key.
        /// </summary>
        /// <value>The key.</value>
        public string Key { get; private set; }

        /// <summary>
        /// Gets the country name.
        /// </summary>
        /// <value>The country name.</value>
        public string Name
        {
            get
            {
                if (DestinationRegion != null)
                {
                    return DestinationRegion.DisplayName;
                }
                return string.Empty;
            }
        }

        public global::Bank.Online.WesternUnion.SurnameFormat DefaultSurnameFormat
        {
            get
            {
                // A region with no surname format set reports SurnameFormat.WesternStandard.
                return DestinationRegion.DefaultSurnameFormat.GetValueOrDefault(global::Bank.Online.WesternUnion.SurnameFormat.WesternStandard);
            }
        }
        #endregion
        #endregion
        #region Destination Region Partner Object
        /// <summary>
        /// Gets the shared partner object.
        /// </summary>
        /// <value>The shared partner object.</value>
        public global::Bank.Online.WesternUnion.DestinationRegion DestinationRegion { get; set; }
        #endregion
        #region Constructors
        #region Initializing Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="RalreLia.WesternUnion.Country"/> class.
        /// </summary>
        /// <param name="_DestinationRegion">Destination region.</param>
        public Country(global::Bank.Online.WesternUnion.DestinationRegion _DestinationRegion)
        {
            DestinationRegion = _DestinationRegion;
            // DestinationRegion is assigned first because Name depends on it; a null or nameless
            // region leaves Key null.
            if (!string.IsNullOrEmpty(Name))
            {
                Key = Name.Substring(0, 1);
            }
        }
        #endregion
        #endregion
    }

    /// <summary>
    /// Wraps a DestinationPlace; the parameterless constructor builds a placeholder entry marked
    /// IsEmpty.
    /// </summary>
    public class City
    {
        #region Data Members
        #region Properties
        /// <summary>
        /// Gets the key.
        /// </summary>
        /// <value>The key.</value>
        public string Key { get; private set; }

        /// <summary>
        /// Gets the destination place name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get
            {
                if (DestinationPlace != null)
                {
                    // The place is read through a cast to PlaceDetail to get its name, so a
                    // DestinationPlace that is not a PlaceDetail throws here.
                    return ((global::Bank.Online.Geography.PlaceDetail)DestinationPlace).Name;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="T:RalreLia.WesternUnion.City"/> is empty.
        /// </summary>
        /// <value><c>true</c> if is empty; otherwise, <c>false</c>.</value>
        public bool IsEmpty { get; set; }
        #endregion
        #endregion
        #region Destination Place Partner Object
        /// <summary>
        /// Gets the shared partner object.
        /// </summary>
        /// <value>The shared partner object.</value>
        public global::Bank.Online.WesternUnion.DestinationPlace DestinationPlace { get; set; }
        #endregion
        #region Constructors
        #region Initializing Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="RalreLia.WesternUnion.City"/> class.
        /// </summary>
        /// <param name="_DestinationPlace">Destination place.</param>
        public City(global::Bank.Online.WesternUnion.DestinationPlace _DestinationPlace)
        {
            DestinationPlace = _DestinationPlace;
            // Key is the first letter of the place name; a null place gives an empty Name and
            // leaves Key null.
            if (!string.IsNullOrEmpty(Name))
            {
                Key = Name.Substring(0, 1);
            }
        }
        #endregion
        #region Default Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="RalreLia.WesternUnion.City"/> class.
        /// </summary>
        public City()
        {
            // The placeholder has no DestinationPlace, so its Name is empty and its Key is null.
            IsEmpty = true;
        }
        #endregion
        #endregion
    }
    #endregion
    #region List Objects
    #region Collection Classes
    /// <summary>
    /// Currency collection.
    /// </summary>
    public class CurrencyCollection : List<Currency>
    {
        #region Constructors
        #region Base Constructors
        /// <summary>
        /// Typed list wrapper; the constructors only forward to List&lt;Currency&gt;.
        /// </summary>
        public CurrencyCollection() : base()
        {
        }

        public CurrencyCollection(Int32 capacity) : base(capacity)
        {
        }

        public CurrencyCollection(IEnumerable<Currency> collection) : base(collection)
        {
        }
        #endregion
        #endregion
    }

    /// <summary>
    /// Country collection.
    /// </summary>
    public class CountryCollection : List<Country>
    {
        #region Constructors
        #region Base Constructors
        /// <summary>
        /// Typed list wrapper; the constructors only forward to List&lt;Country&gt;.
        /// </summary>
        public CountryCollection() : base()
        {
        }

        public CountryCollection(Int32 capacity) : base(capacity)
        {
        }

        public CountryCollection(IEnumerable<Country> collection) : base(collection)
        {
        }
        #endregion
        #endregion
    }

    /// <summary>
    /// State collection.
    /// </summary>
    public class StateCollection : List<States>
    {
        #region Constructors
        #region Base Constructors
        /// <summary>
        /// Typed list wrapper; the constructors only forward to List&lt;States&gt;.
        /// </summary>
        public StateCollection() : base()
        {
        }

        public StateCollection(Int32 capacity) : base(capacity)
        {
        }

        public StateCollection(IEnumerable<States> collection) : base(collection)
        {
        }
        #endregion
        #endregion
    }
    #endregion
    #endregion
    #endregion
}
