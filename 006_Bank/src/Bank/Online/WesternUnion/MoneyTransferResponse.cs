/*
 * Ack response carrying one transfer through its abstract base type, so Transfer holds a derived
 * record.
 */
using Enterprise.Serialization;
using Enterprise.ServiceModel;

using DataSetType = Enterprise.Serialization.DataSetType;

namespace Bank.Online.WesternUnion
{
    [DataRoot( "response" )]
    public class MoneyTransferResponse : Ack
    {
        /// <summary>
        /// Nonce has no data attribute, unlike Transfer.
        /// </summary>
        public string Nonce
        {
            get;
            set;
        }

        [DataProperty( "money_transfer", DataSetType.Csv, DataSetType.Xml)]
        public MoneyTransfer Transfer
        {
            get;
            set;
        }
    }
}
