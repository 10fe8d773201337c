/*
 * Receive request keyed by a SecurityToken in Sequence, naming the MTCN, the amount, the target
 * account and an address.
 */
using Enterprise.Security;
using Enterprise.Serialization;

using DataSetType = Enterprise.Serialization.DataSetType;

namespace Bank.Online.WesternUnion
{
    [DataRoot( "request" )]
    public class ReceiveMoneyRequest
    {
        [DataProperty( "sequence", DataSetType.Csv, DataSetType.Xml )]
        public SecurityToken Sequence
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
        /// Amount and ToAccount are non-nullable, so unset values arrive as 0.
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

        /// <summary>
        /// ToAddress is tagged "address" here, while ReceiveMoneyTransferRequest tags its ToAddress
        /// as "to_address".
        /// </summary>
        [DataAttribute( "address", DataSetType.Csv )]
        public string ToAddress
        {
            get;
            set;
        }
    }
}
