/*
 * Abstract base for transfer records holding id, status and completion time; ReceiveMoneyTransfer
 * derives from it, and MoneyTransferCollection and MoneyTransferResponse refer to transfers by
 * this base type.
 */
using System;
using Enterprise.Serialization;

using DataSetType = Enterprise.Serialization.DataSetType;

namespace Bank.Online.WesternUnion
{
    [DataRoot( "money_transfer" )]
    public abstract class MoneyTransfer
    {
        [DataAttribute( "id", DataSetType.Csv )]
        public string Id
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

        /// <summary>
        /// Non-nullable, so it reads as DateTime.MinValue when never set.
        /// </summary>
        [DataAttribute( "completed", DataSetType.Csv )]
        public DateTime Completed
        {
            get;
            set;
        }
    }
}
