/*
 * Request for cancelling a receive, carrying only a SecurityToken in Sequence.
 */
using Enterprise.Security;
using Enterprise.Serialization;

using DataSetType = Enterprise.Serialization.DataSetType;

namespace Bank.Online.WesternUnion
{
    [DataRoot( "request" )]
    public class ReceiveCancelRequest
    {
        [DataProperty( "sequence", DataSetType.Csv, DataSetType.Xml)]
        public SecurityToken Sequence
        {
            get;
            set;
        }
    }
}
