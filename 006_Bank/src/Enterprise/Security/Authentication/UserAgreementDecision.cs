/*
 * The sign carries the decision: Decline is -1, Accept is 1, and Undecided is 0, which is also the
 * default.
 */
using System.Runtime.Serialization;

namespace Enterprise.Security.Authentication
{
    using Enterprise;

    [DataContract(Name = "UserAgreementDecision", Namespace = "urn:enterprise:security:authentication")]
    public enum UserAgreementDecision
    {
        [EnumMember] Decline   = -1,
        [EnumMember] Undecided =  0,
        [EnumMember] Accept    =  1
    }
}
