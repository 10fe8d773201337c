/*
 * A country dialing code with its digits, code, name and display format, plus optional maximum and
 * minimum digit counts that are null when unset.
 */
namespace Core.Contacts.vNext
{
    using Enterprise.Serialization;

    [DataRoot("country_code", DefaultType = typeof(CountryDialingCode))]
    public interface ICountryDialingCode
    {
        #region Implementaion: ICountryDialingCode
        string Digits { get; }

        string Code { get; }

        string Name { get; }

        string Display_Format { get; }

        int? Max_Digits { get; }

        int? Min_Digits { get; }
        #endregion
    }
}
