/*
 * State of a transfer being received: the receiving User, the sending Person, the target account,
 * the sender's currency, the amount, an exchange digest, a security question and answer, the MTCN,
 * the status and the completion time. It mirrors ReceiveMoneyTransfer but groups the exchange
 * figures into a ReceiveMoneyDigest instead of keeping them as flat properties.
 */
using System;
using Bank.Online.Accounts;
using Enterprise.Serialization;

using DataSetType = Enterprise.Serialization.DataSetType;

namespace Bank.Online.WesternUnion
{
    [DataRoot( "receivemoneysetup" )]
    public class ReceiveMoneySetup
    {
        [DataAttribute( "id", DataSetType.Csv )]
        public string Id
        {
            get;
            set;
        }

        [DataProperty( "receiver", DataSetType.Csv, DataSetType.Xml)]
        public User Receiver
        {
            get;
            set;
        }

        [DataProperty( "sender", DataSetType.Csv, DataSetType.Xml)]
        public Person Sender
        {
            get;
            set;
        }

        [DataProperty( "account", DataSetType.Csv, DataSetType.Xml)]
        public BankAccountReference Account
        {
            get;
            set;
        }

        /// <summary>
        /// Tagged "currency" like ReceiveMoneyTransfer.Currency, though it is named SenderCurrency
        /// here.
        /// </summary>
        [DataProperty( "currency", DataSetType.Csv, DataSetType.Xml)]
        public CurrencyDetail SenderCurrency
        {
            get;
            set;
        }

        /// <summary>
        /// Nullable, while Status and Completed are non-nullable and fall back to their defaults
        /// when unset.
        /// </summary>
        [DataAttribute( "amount", DataSetType.Csv )]
        public decimal? Amount
        {
            get;
            set;
        }

        /// <summary>
        /// Null unless assigned, since this class never creates a digest itself.
        /// </summary>
        [DataProperty( "digest", DataSetType.Csv, DataSetType.Xml)]
        public ReceiveMoneyDigest Digest
        {
            get;
            set;
        }

        [DataAttribute( "question", DataSetType.Csv )]
        public string Question
        {
            get;
            set;
        }

        [DataAttribute( "answer", DataSetType.Csv )]
        public string Answer
        {
            get;
            set;
        }

        [DataAttribute( "mtcn", DataSetType.Csv )]
        public string MTCN
        {
            get;
            set;
        }

        [DataAttribute( "status", DataSetType.Csv )]
        public MoneyTransferStatus Status
        {
            get;
            set;
        }

        [DataAttribute( "completed", DataSetType.Csv )]
        public DateTime Completed
        {
            get;
            set;
        }
    }
}
