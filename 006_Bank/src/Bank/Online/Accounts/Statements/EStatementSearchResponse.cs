/*
 * An acknowledgement returning one account and the e-statements found for it. Both are exposed
 * through public setters and named for the Enterprise serializer.
 */
using Enterprise.Serialization;
using Enterprise.ServiceModel;
using System.Runtime.Serialization;

namespace Bank.Online.Accounts.Statements
{
	[DataRoot("response")]
	[DataContract(Name="EStatementSearchResponse", Namespace="urn:bank:products:accounts:statements")]
    public class EStatementSearchResponse : Ack
    {
        [DataProperty("account")]
        public BankAccount Account { get; set; }

        [DataProperty("results")]
        public EStatementCollection Results { get; set; }
    }
}
