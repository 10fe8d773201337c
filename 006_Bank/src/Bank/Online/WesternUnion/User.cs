/*
 * Defines membership messages and the person records they carry. These are a request to replace a
 * membership number, a request to verify one against a name, the verified membership with its
 * receivers, the User type used as a transfer's sender, and grouped addresses and phones.
 */
using Enterprise.Serialization;
using Bank.Online.Contacts;

namespace Bank.Online.WesternUnion
{
    /// <summary>
    /// IncludeReceivers is a plain bool, so it has no unset state and defaults to false.
    /// </summary>
    [DataRoot("membership")]
    public class UpdateMembershipRequest
    {
        [DataProperty("nonce")]
        public string Nonce { get; set; }

        [DataAttribute("current_number")]
        public string CurrentNumber { get; set; }

        [DataAttribute("new_number")]
        public string NewNumber { get; set; }

        [DataAttribute("include_receivers")]
        public bool IncludeReceivers { get; set; }
    }

    /// <summary>
    /// The setters are internal, so code outside this assembly can only read these values. The
    /// Order values number the members from given name at 0 to postal address at 3.
    /// </summary>
    public class User
    {
        [DataAttribute("given_name", Order = 0)]
        public string GivenName { get; internal set; }

        [DataAttribute("surname", Order = 1)]
        public string Surname { get; internal set; }

        [DataProperty("phone", Order = 2)]
        public PhoneNumber ContactPhone { get; internal set; }

        [DataProperty("postal_address", Order = 3)]
        public PostalAddress Address { get; internal set; }
    }

    /// <summary>
    /// As in UpdateMembershipRequest, the nonce is a DataProperty while the number and name fields
    /// are DataAttributes.
    /// </summary>
    [DataRoot("request")]
    public class VerifyMembershipRequest
    {
        [DataProperty("nonce")]
        public string Nonce { get; set; }

        [DataAttribute("number")]
        public string Number { get; set; }

        [DataAttribute("given_name")]
        public string GivenName { get; set; }

        [DataAttribute("middle_name")]
        public string MiddleName { get; set; }

        [DataAttribute("surname")]
        public string Surname { get; set; }
    }

    [DataRoot("response")]
    public class VerifyMembershipResponse : Bank.Online.Security.ProtectedSystemResponse
    {
        [DataProperty("membership")]
        public CardMembership Membership { get; set; }

        [DataProperty("receivers")]
        public PersonCollection Receivers { get; set; }
    }

    /// <summary>
    /// Both collections have internal setters, so only this assembly can assign them.
    /// </summary>
    [DataRoot("contact_information")]
    public class WesternUnionContactInformation
    {
        [DataProperty("addresses")]
        public ContactInformationCollection Addresses { get; internal set; }

        [DataProperty("phones")]
        public ContactInformationCollection Phones { get; internal set; }
    }

}
