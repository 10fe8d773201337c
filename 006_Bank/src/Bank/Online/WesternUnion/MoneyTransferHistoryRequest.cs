/*
 * Criteria for a transfer history query, echoed back in MoneyTransferHistoryResponse.Criteria.
 */
using System;
using Enterprise.Serialization;

namespace Bank.Online.WesternUnion
{
    [DataRoot( "request" )]
    public class MoneyTransferHistoryRequest
    {
        [DataAttribute( "start", DataSetType.Csv )]
        public int Start
        {
            get;
            set;
        }

        /// <summary>
        /// Show, From and Thru are nullable, so each can be left out, while Start always has a
        /// value and is 0 when unset.
        /// </summary>
        [DataAttribute( "show", DataSetType.Csv )]
        public int? Show
        {
            get;
            set;
        }

        [DataAttribute( "from", DataSetType.Csv )]
        public DateTime? From
        {
            get;
            set;
        }

        [DataAttribute( "thru", DataSetType.Csv )]
        public DateTime? Thru
        {
            get;
            set;
        }
    }
}
