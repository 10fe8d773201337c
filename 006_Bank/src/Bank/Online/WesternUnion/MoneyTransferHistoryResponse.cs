/*
 * History query result holding the criteria used, an optional available count and the matching
 * transfer records.
 */
using Enterprise.Serialization;
using Enterprise.ServiceModel;

namespace Bank.Online.WesternUnion
{
    [DataRoot( "response" )]
    public class MoneyTransferHistoryResponse : Ack
    {
        /// <summary>
        /// Criteria and Available have internal setters, so only code in this assembly can fill
        /// them, while MoneyTransfers is publicly settable.
        /// </summary>
        [DataProperty( "criteria", DataSetType.Csv, DataSetType.Xml)]
        public MoneyTransferHistoryRequest Criteria
        {
            get;
            internal set;
        }

        [DataAttribute( "available", DataSetType.Csv )]
        public int? Available
        {
            get;
            internal set;
        }

        [DataProperty( "money_transfers", DataSetType.Csv, DataSetType.Xml)]
        public MoneyTransferCollection MoneyTransfers
        {
            get;
            set;
        }
    }
}
