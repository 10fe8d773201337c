using Enterprise;
using _Data = System.Runtime.Serialization;
using Enterprise.Serialization;
using Enterprise.ServiceModel;
using Enterprise.Security;
namespace Bank.Online.Enrollment
{
	[_Data.DataContract(Name = "EStatementEnrollment", Namespace = "urn:bank:online:enrollment"), DataRoot("estatement")]
	public partial class EStatementEnrollment:ServiceEnrollment
	{}
}
