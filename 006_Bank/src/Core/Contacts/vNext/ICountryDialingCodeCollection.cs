/*
 * A list of dialing codes that adds lookup by code string and an Update that takes a whole code
 * entry.
 */
using System.Collections.Generic;

namespace Core.Contacts.vNext
{
    using Enterprise.Serialization;

    [DataRoot("country_codes", DefaultType = typeof(CountryDialingCodeCollection))]
    public interface ICountryDialingCodeCollection : IList<ICountryDialingCode>
    {
        #region Servicing Methods
        ICountryDialingCode Get(string code);
        void Update(ICountryDialingCode code);
        #endregion
    }
}
