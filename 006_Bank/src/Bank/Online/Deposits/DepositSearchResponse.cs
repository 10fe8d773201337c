/*
 * Search acknowledgement that returns a DepositCollection along with a nullable is_end flag, so an
 * absent flag differs from false.
 */
using Enterprise.ServiceModel;
using Enterprise.Serialization;

namespace Bank.Online.Deposits
{
    [DataRoot("response")]
    public class DepositSearchResponse : Ack
    {
        [DataProperty("is_end", DataSetType.Key)]
        public bool? IsEnd { get; protected internal set; }

        [DataProperty("deposits", DataSetType.Key)]
        public DepositCollection Deposits { get; protected internal set; }
    }
}
