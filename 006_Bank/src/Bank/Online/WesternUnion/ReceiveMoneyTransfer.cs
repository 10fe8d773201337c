/*
 * Transfer record for money received. To the MoneyTransfer base it adds the MTCN, the sending
 * Person, the receiving User, the account, the currency, the amount and flat exchange figures. It
 * carries no DataRoot attribute of its own, unlike its abstract base, and is what
 * ReceiveMoneyTransferResponse.Transfer holds.
 */
using Bank.Online.Accounts;
using Enterprise.Serialization;

using DataSetType = Enterprise.Serialization.DataSetType;

namespace Bank.Online.WesternUnion
{
    public class ReceiveMoneyTransfer : MoneyTransfer
    {
        [DataAttribute( "mtcn", DataSetType.Csv )]
        public string MTCN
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

        [DataProperty( "receiver", DataSetType.Csv, DataSetType.Xml)]
        public User Receiver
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

        [DataProperty( "currency", DataSetType.Csv, DataSetType.Xml)]
        public CurrencyDetail Currency
        {
            get;
            set;
        }

        [DataAttribute( "amount", DataSetType.Csv )]
        public decimal? Amount
        {
            get;
            set;
        }

        /// <summary>
        /// ExchangeRate, PrincipalAmount and GrossAmount are all nullable here, whereas
        /// ReceiveMoneyDigest makes the first two non-nullable.
        /// </summary>
        [DataAttribute( "exchange_rate", DataSetType.Csv )]
        public decimal? ExchangeRate
        {
            get;
            set;
        }

        [DataAttribute( "principal_amount", DataSetType.Csv )]
        public decimal? PrincipalAmount
        {
            get;
            set;
        }

        [DataAttribute( "gross_amount", DataSetType.Csv )]
        public decimal? GrossAmount
        {
            get;
            set;
        }

        /// <summary>
        /// Uses the same "message" tag as ReceiveMoneyDigest.Message.
        /// </summary>
        [DataAttribute( "message", DataSetType.Csv )]
        public string Message
        {
            get;
            set;
        }
    }
}
