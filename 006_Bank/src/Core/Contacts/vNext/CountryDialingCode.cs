/*
 * A country calling code extended with a display format and a digit-count range, under the root
 * name "country_code". It is exposed through ICountryDialingCode, so CountryDialingCodeAnomaly can
 * stand in its place.
 */
using Enterprise.Serialization;

namespace Core.Contacts.vNext
{
    [DataRoot("country_code")]
    public class CountryDialingCode : Bank.Online.Geography.CountryCallingCode, ICountryDialingCode
    {
        [DataProperty("display_format", DataSetType.In, DataSetType.Explicit)]
        public string Display_Format
        {
            get;
            set;
        }

        /// <summary>
        /// Both digit limits are nullable, so a missing limit reads as null rather than 0.
        /// </summary>
        [DataProperty("max_digits", DataSetType.In, DataSetType.Explicit)]
        public int? Max_Digits
        {
            get;
            set;
        }

        [DataProperty("min_digits", DataSetType.In, DataSetType.Explicit)]
        public int? Min_Digits
        {
            get;
            set;
        }
    }
}
