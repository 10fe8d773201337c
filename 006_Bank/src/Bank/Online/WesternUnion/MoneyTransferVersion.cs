/*
 * Three contract-serialized version choices; LocalRepository is 0, so the zero value selects it.
 */
using System.Runtime.Serialization;

namespace Bank.Online.WesternUnion
{
    using Enterprise;

    [DataContract(Name = "MoneyTransferVersion")]
    public enum MoneyTransferVersion
    {
        [EnumMember] LocalRepository,
        [EnumMember] EarliestFromSource,
        [EnumMember] LatestFromSource
    }
}
