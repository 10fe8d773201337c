/*
 * Plain Ack response for a receive cancellation, with no extra fields.
 */
using Enterprise.Serialization;
using Enterprise.ServiceModel;

namespace Bank.Online.WesternUnion
{
    [DataRoot( "response" )]
    public class ReceiveCancelResponse : Ack
    {
    }
}
