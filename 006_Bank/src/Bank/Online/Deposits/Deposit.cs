/*
 * Describes one deposit: identifiers, the target account reference, the amount and an optional
 * original amount, a memo, a nested DepositStatus and timestamps. Id and Nonce are publicly
 * settable; the rest can be set only inside the assembly or by a subclass.
 */
using Bank.Online.Accounts;
using Enterprise.Serialization;
using System;

namespace Bank.Online.Deposits
{
    [DataRoot("deposit")]
    public class Deposit
    {
        [DataAttribute("id", DataSetType.Key)]
        public String Id { get; set; }

        [DataAttribute("nonce", DataSetType.Key)]
        public String Nonce { get; set; }

        [DataProperty("account", DataSetType.Key)]
        public BankAccountReference Account { get; protected internal set; }

        [DataAttribute("amount", DataSetType.Key)]
        public Decimal Amount { get; protected internal set; }

        /// <summary>
        /// Nullable, so a missing original amount stays distinct from an original amount of zero.
        /// </summary>
        [DataAttribute("original_amount", DataSetType.Key)]
        public Decimal? OriginalAmount { get; protected internal set; }

        [DataAttribute("memo", DataSetType.Key)]
        public String Memo { get; protected internal set; }

        [DataProperty("status", DataSetType.Key)]
        public DepositStatus Status { get; protected internal set; }

        [DataAttribute("created", DataSetType.Key)]
        public DateTime CreatedOn { get; protected internal set; }

        /// <summary>
        /// CreatedOn is the only timestamp that is not nullable; the submitted, modified and
        /// reviewed times may be absent.
        /// </summary>
        [DataAttribute("submitted", DataSetType.Key)]
        public DateTime? SubmittedOn { get; protected internal set; }

        [DataAttribute("last_modified", DataSetType.Key)]
        public DateTime? LastModified { get; protected internal set; }

        [DataAttribute("last_reviewed", DataSetType.Key)]
        public DateTime? LastReviewed { get; protected internal set; }
    }
}
