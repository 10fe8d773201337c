/*
 * A phone contact: the shared contact fields plus the number, SMS eligibility and calling country,
 * line and usage types wrapped in Enum<T>, and separate Digits and FormattedNumber strings.
 */
using Bank.Online.Contacts;
using Bank.Online.Geography;
using Enterprise;
using Enterprise.Serialization;

namespace Core.Contacts.vNext
{
    [DataRoot("phone", DefaultType = typeof(PhoneNumber))]
    public interface IPhoneNumber : IContactInformation
    {
        #region Implementaion: IPhoneNumber
        string Number { get; }

        bool? IsSMSEligible { get; }

        CountryCallingCode Country { get; }

        Enum<PhoneLineType> LineType { get; }

        Enum<ContactUsageType> UsageType { get; }


        string Digits { get; }

        string FormattedNumber { get; }
        #endregion
    }
}
