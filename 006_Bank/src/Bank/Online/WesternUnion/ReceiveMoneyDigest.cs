/*
 * Exchange figures and a message for a receive, nested in ReceiveMoneySetup.Digest.
 */
using Enterprise.Serialization;

using DataSetType = Enterprise.Serialization.DataSetType;

namespace Bank.Online.WesternUnion
{
    [DataRoot( "receive_digest" )]
    public class ReceiveMoneyDigest
    {
        /// <summary>
        /// ExchangeRate and PrincipalAmount are non-nullable and read 0 when absent, while
        /// GrossAmount is nullable; ReceiveMoneyTransfer keeps the same three values flat and makes
        /// all of them nullable.
        /// </summary>
        [DataAttribute( "exchange_rate", DataSetType.Csv )]
        public decimal ExchangeRate
        {
            get;
            set;
        }

        [DataAttribute( "principal_amount", DataSetType.Csv )]
        public decimal PrincipalAmount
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

        [DataAttribute( "message", DataSetType.Csv )]
        public string Message
        {
            get;
            set;
        }
    }
}
