/*
 * Protected system response with no fields of its own.
 */
using Enterprise.Serialization;
using Bank.Online.Security;

namespace Bank.Online.WesternUnion
{
    [DataRoot( "response" )]
    public class NotificationSetupResponse : ProtectedSystemResponse
    {
    }
}
