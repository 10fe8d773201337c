/*
 * Protected response returning the receive state as a ReceiveMoneySetup plus a lock flag;
 * ReceiveProfileResponse carries both under the same tags.
 */
using Bank.Online.Security;
using Enterprise.Serialization;

using DataSetType = Enterprise.Serialization.DataSetType;

namespace Bank.Online.WesternUnion
{
    [DataRoot( "response" )]
    public class ReceiveMoneyResponse : ProtectedSystemResponse
    {
        [DataProperty( "transfer_state", DataSetType.Csv, DataSetType.Xml )]
        public ReceiveMoneySetup State
        {
            get;
            set;
        }

        /// <summary>
        /// Plain bool, so it is false when not set.
        /// </summary>
        [DataAttribute( "is_receive_locked", DataSetType.Csv )]
        public bool IsReceiveLocked
        {
            get;
            set;
        }
    }
}
