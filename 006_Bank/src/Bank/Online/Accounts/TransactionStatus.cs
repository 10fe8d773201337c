using System.Runtime.Serialization;

namespace Bank.Online.Accounts
{
    /// <summary>
    /// Indicates the status of a given transaction.  String values are 'Unknown', 'Posted', 'Pending', 'Rejected', and 'UnderReview'.
    /// </summary>
    [DataContract(Name = "TransactionStatus", Namespace = "urn:bank:online:acounts")]
    public enum TransactionStatus
    {
        /// <summary>
        /// Status has not been set.
        /// </summary>
        [EnumMember]
        Unknown = 0,

        /// <summary>
        /// The transaction has been posted.
        /// </summary>
        [EnumMember]
        Posted,

        /// <summary>
        /// The transaction is pending.
        /// </summary>
        [EnumMember]
        Pending,

        /// <summary>
        /// The transaction has been rejected by complex processing.
        /// </summary>
        [EnumMember]
        Rejected,

        /// <summary>
        /// The transaction is being reviewed by a processor.
        /// </summary>
        [EnumMember]
        UnderReview,
    }
}
