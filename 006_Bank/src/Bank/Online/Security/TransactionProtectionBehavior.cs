/*
 * Six contract-serialized protection behaviors for transactions. Default is 0, so it is also the
 * zero value of the type.
 */
using System.Runtime.Serialization;

namespace Bank.Online.Security
{
    using Enterprise;

    [DataContract(Name = "TransactionProtectionBehavior", Namespace = "urn:bank:online:security")]
    public enum TransactionProtectionBehavior
    {
        [EnumMember] Default,
        [EnumMember] CustomerOptOut,
        [EnumMember] ImmediateAvailability,
        [EnumMember] LegacyOptOut,
        [EnumMember] Required,
        [EnumMember] RiskWarning
    }
}
