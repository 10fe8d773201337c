/*
 * Challenge contact kinds numbered from EmailAddress (0) through PhysicalAddress (3), so the zero
 * value is EmailAddress.
 */
using System.Runtime.Serialization;

namespace Enterprise.Security.Authentication.Challenges
{
    using Enterprise;

    [DataContract(Name = "ChallengeContactType", Namespace = "urn:enterprise:security:authentication:challenge")]
    public enum ChallengeContactType
    {
        [EnumMember] EmailAddress = 0,
        [EnumMember] PhoneNumber,
        [EnumMember] MobilePhone,
        [EnumMember] PhysicalAddress
    }
}
