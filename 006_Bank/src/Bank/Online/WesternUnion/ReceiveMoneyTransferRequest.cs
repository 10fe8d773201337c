/*
 * Receive request keyed by a nonce string instead of the SecurityToken that ReceiveMoneyRequest
 * uses, with the same MTCN, amount, account and address fields.
 */
using Enterprise.Serialization;

using DataSetType = Enterprise.Serialization.DataSetType;

namespace Bank.Online.WesternUnion
{
    [DataRoot( "request" )]
    public class ReceiveMoneyTransferRequest
    {
        [DataAttribute( "nonce", DataSetType.Csv )]
        public string Nonce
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

        /// <summary>
        /// Amount and ToAccount default to 0 when unset, because neither is nullable.
        /// </summary>
        [DataAttribute( "amount", DataSetType.Csv )]
        public decimal Amount
        {
            get;
            set;
        }

        [DataAttribute( "to_account", DataSetType.Csv )]
        public int ToAccount
        {
            get;
            set;
        }

        [DataAttribute( "to_address", DataSetType.Csv )]
        public string ToAddress
        {
            get;
            set;
        }
    }
}
