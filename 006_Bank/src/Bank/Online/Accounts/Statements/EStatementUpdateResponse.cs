/*
 * An acknowledgement for an e-statement update, returning the account concerned through a public
 * setter.
 */
using Enterprise.Serialization;
using Enterprise.ServiceModel;
using System.Runtime.Serialization;

namespace Bank.Online.Accounts.Statements
{
	[DataRoot("response")]
	[DataContract(Name="EStatementUpdateResponse", Namespace="urn:bank:online:enrollment")]
    public class EStatementUpdateResponse : Ack
    {
        [DataProperty("account")]
        public BankAccount Account { get; set; }
    }
}
