namespace Core.Contacts.vNext
{
    using System;
    using System.Collections.Generic;

    using Bank.Online.Geography;

    using Enterprise.Serialization;


    /// <summary>
    /// A collection of one or more country dialing codes.
    /// </summary>
    [DataRoot("country_codes")]
    public class CountryDialingCodeCollection : List<ICountryDialingCode>, ICountryDialingCodeCollection
    {
        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public CountryDialingCodeCollection()
            : base()
        {
        }


        /// <summary>
        /// Constructor with a specified initial capacity.
        /// </summary>
        /// <param name="capacity">The number of country dialing codes that the collection is initially capable of housing before expanding.</param>
        public CountryDialingCodeCollection(int capacity)
            : base(capacity)
        {
        }


        /// <summary>
        /// Constructor with an initial set of country dialing codes.
        /// </summary>
        /// <param name="collection">A collection of country dialing codes that will constitute the initial values of this instance.</param>
        public CountryDialingCodeCollection(IEnumerable<CountryDialingCode> collection)
            : base(collection)
        {
        }

        #endregion Constructors


        #region Methods

        /// <summary>
        /// Gets the country dialing code from the collection with the specified code.
        /// </summary>
        /// <param name="code">The identifier to select an item by.</param>
        /// <returns>The country if it exists within the collection; otherwise, <c>null</c>.</returns>
        public ICountryDialingCode Get(string code)
        {
            // Matching is ordinal and case-sensitive, and the first match in sorted order wins. A
            // null code matches only an entry whose Code is also null.
            foreach (ICountryDialingCode CountryCode in this)
            {
                if (String.Equals(code, CountryCode.Code, StringComparison.Ordinal))
                {
                    return CountryCode;
                }
            }
            return null;
        }


        /// <summary>
        /// Updates the collection with a new entry; if the entry already exists the original item is replaced.
        /// </summary>
        /// <param name="countryCode">The updated country code information.</param>
        public void Update(ICountryDialingCode countryCode)
        {
            // The countryCode argument must not be null, because its Code is read on every pass.
            bool Exists = false;
            // The scan runs to the end rather than stopping at the first hit. Every entry sharing
            // the code is replaced by the same instance, so earlier duplicates are not collapsed.
            for (int i = 0; i < Count; i++)
            {
                // Null entries in the list are tolerated by the null-conditional. A null entry
                // still matches a countryCode whose Code is null.
                if (String.Equals(countryCode.Code, this[i]?.Code, StringComparison.Ordinal))
                {
                    Exists = true;
                    this[i] = countryCode;
                }
            }

            // A code not yet present is appended and then placed by the sort below. The collection
            // therefore never gains a second entry for a code already present.
            if (!Exists)
            {
                Add(countryCode);
            }
            // The collection is re-sorted after every update so that Get and callers always see
            // entries ordered by Max_Digits. List.Sort is not stable, so entries with equal
            // Max_Digits may change their relative order on each call.
            Sort(this.SortByOrdinal);
        }


        // Sorts the records by their maximum number of digits
        private int SortByOrdinal(ICountryDialingCode x, ICountryDialingCode y)
        {
            // Sorting so that the largest numbers are at the end
            return (x.Max_Digits ?? Int16.MaxValue).CompareTo(y.Max_Digits ?? Int16.MaxValue);
        }

        #endregion Methods
    }
}
