/*
 * Response holding only the transfer setup state, under the same transfer_state element that
 * SendOptionsResponse uses.
 */
using Enterprise.Serialization;

namespace Bank.Online.WesternUnion
{
    [DataRoot("response")]
    public class SendStateResponse : Bank.Online.Security.ProtectedSystemResponse
    {
        [DataProperty("transfer_state")]
        public MoneyTransferSetup State { get; set; }
    }
}
