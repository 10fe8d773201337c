using System.Runtime.Serialization;

namespace Bank.Online.Accounts
{
    /// <summary>
    /// Indicates the type of ledger entry of the transaction.  A debit does not indicate a positive or negative balance, only the type of ledger entry.
    /// The sting representations of the values are 'Debit', 'Credit', and 'Unknown'.
    /// </summary>
    [DataContract(Name = "TransactionLedgerType", Namespace = "urn:bank:online:acounts")]
    public enum TransactionLedgerType
    {
        /// <summary>
        /// Type of entry has not been set.
        /// </summary>
        [EnumMember]
        Unknown = 0,

        /// <summary>
        /// The ledger entry is a debit.
        /// </summary>
        [EnumMember]
        Debit = 1,

        /// <summary>
        /// The ledger entry is a credit.
        /// </summary>
        [EnumMember]
        Credit = 2,

        /// <summary>
        /// The current ledger as a whole, debits and credits together.
        /// </summary>
        [EnumMember]
        Current = 3,
    }
}
