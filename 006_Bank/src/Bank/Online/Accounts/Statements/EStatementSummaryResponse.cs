/*
 * An acknowledgement pairing the e-statement enrollment profile with a collection of accounts.
 * Both are named for the Enterprise serializer and marked as data contract members.
 */
using Enterprise.Serialization;
using Enterprise.ServiceModel;
using System.Runtime.Serialization;

namespace Bank.Online.Accounts.Statements
{
	[DataRoot("response")]
	[DataContract(Name="EStatementSummaryResponse", Namespace="urn:bank:products:accounts:statements")]
    public class EStatementSummaryResponse : Ack
    {
        [DataProperty("enrollment")]
        [DataMember]
        public EStatementEnrollmentProfile EStatementsProfile { get; set; }

        [DataProperty("accounts")]
        [DataMember]
        public BankAccountCollection Accounts { get; set; }
    }
}
