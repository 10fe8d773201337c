/*
 * An acknowledgement carrying an e-statement enrollment profile and a nonce, both settable only
 * within this assembly or by subclasses.
 */
using Enterprise.Serialization;
using Enterprise.ServiceModel;

namespace Bank.Online.Accounts.Statements
{
	[DataRoot("response")]
    public class EStatementProfileResponse : Ack
    {
        [DataProperty("nonce")]
        public string Nonce { get; protected internal set; }

        [DataProperty("profile")]
        public EStatementEnrollmentProfile Profile { get; protected internal set; }
    }
}
