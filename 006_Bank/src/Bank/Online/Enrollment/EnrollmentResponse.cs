using System.Runtime.Serialization;
using Enterprise;
using Enterprise.Serialization;
using Enterprise.ServiceModel;
namespace Bank.Online.Enrollment
{
	[DataContract(Name = "EnrollmentResponse", Namespace = "urn:bank:online:enrollment"), DataRoot("response")]
	public partial class EnrollmentResponse:Ack
	{ }
}
