/*
 * Protected system response returning the receiver as a Person, the same type
 * SenderProfileResponse uses for recent receivers.
 */
using Enterprise.Serialization;
using Bank.Online.Security;

using DataSetType = Enterprise.Serialization.DataSetType;

namespace Bank.Online.WesternUnion
{
    [DataRoot( "response" )]
    public class ManageReceiverResponse : ProtectedSystemResponse
    {
        [DataProperty( "receiver", DataSetType.Csv, DataSetType.Xml)]
        public Person Receiver
        {
            get;
            set;
        }
    }
}
