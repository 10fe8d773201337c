using Enterprise;
using _Data = System.Runtime.Serialization;
using Enterprise.Serialization;
using Enterprise.ServiceModel;
using Enterprise.Security;
namespace Bank.Online.Enrollment
{
	[_Data.DataContract(Name = "BillPayEnrollment", Namespace = "urn:bank:online:enrollment"), DataRoot("bill_pay")]
	public partial class BillPayEnrollment:ServiceEnrollment
	{}
}
