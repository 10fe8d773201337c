/*
 * Acknowledgement under a "response" root that carries one DepositProfile, which outside code
 * cannot assign.
 */
using Enterprise.ServiceModel;
using Enterprise.Serialization;

namespace Bank.Online.Deposits
{
    [DataRoot("response")]
    public class DepositProfileResponse : Ack
    {
        [DataProperty("profile", DataSetType.Key)]
        public DepositProfile Profile { get; protected internal set; }
    }
}
