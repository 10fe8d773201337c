using Enterprise;
using _Data = System.Runtime.Serialization;
using Enterprise.Serialization;
using Enterprise.ServiceModel;
using Enterprise.Security;
namespace Bank.Online.Enrollment
{
	[_Data.DataContract(Name = "RemoteDepositEnrollment", Namespace = "urn:bank:online:enrollment"), DataRoot("remote_deposit")]
	public partial class RemoteDepositEnrollment:ServiceEnrollment
	{}
}
