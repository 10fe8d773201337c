/*
 * An acknowledgement carrying a paperless enrollment profile, which can be set only within this
 * assembly or by subclasses.
 */
using Enterprise.Serialization;
using Enterprise.ServiceModel;
using System.Runtime.Serialization;

namespace Bank.Online.Accounts.Statements
{
	[DataRoot("response")]
	[DataContract(Name="PaperlessEnrollmentResponse", Namespace="urn:bank:online:enrollment")]
    public class PaperlessEnrollmentResponse : Ack
    {
        [DataProperty("profile")]
        public PaperlessEnrollmentProfile Profile { get; protected internal set; }
    }
}
