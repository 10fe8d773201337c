/*
 * Online transaction kinds, numbered implicitly from Transfer (0) to ExternalTransfer (5).
 * Reordering members changes their numbers, while contract serialization writes the member names.
 */
using System.Runtime.Serialization;

namespace Bank.Online.Transactions
{
    using Enterprise;

    [DataContract(Name = "OnlineTransactionType", Namespace = "urn:bank:online:transactions")]
    public enum OnlineTransactionType
    {
        [EnumMember] Transfer,
        [EnumMember] BillPayment,
        [EnumMember] RemoteDeposit,
        [EnumMember] WesternUnionSend,
        [EnumMember] WesternUnionReceive,
        [EnumMember] ExternalTransfer
    }
}
