/*
 * Defines the credit-score enrollment exchange: the request sends an SSN, a nonce and an opt-in
 * decision, and the response returns the nonce together with SSN-check, lock, enrollment and code
 * results. Both types carry a data contract and an Enterprise.Serialization root.
 */
using System.Runtime.Serialization;
using Enterprise;
using Enterprise.Serialization;
using Enterprise.ServiceModel;
using Bank.Online.Enrollment;
using Bank.Online.Security;

namespace Bank.Vendors.CSID.Enrollment
{

	[DataRoot("enroll")]
	[DataContract(Name = "CreditScoreEnrollmentRequest", Namespace = "urn:bank:online:creditscore")]
	public class CreditScoreEnrollmentRequest
	{

		// PROPERTIES

		[DataAttribute("ssn", DataSetType.Out)]
		public string SSN { get; set; }

		[DataAttribute("nonce", DataSetType.Out)]
		public string Nonce { get; set; }

		[DataAttribute("decision", DataSetType.Out)]
		public Enum<OptInDecision> Decision { get; set; }

	}

	[DataRoot("response")]
	[DataContract(Name = "CreditScoreEnrollmentResponse", Namespace = "urn:bank:online:creditscore")]
	public class CreditScoreEnrollmentResponse : ProtectedSystemResponse
	{

		// PROPERTIES

		[DataMember]
		[DataAttribute("nonce", DataSetType.Out)]
		public string Nonce { get; set; }

		/// <summary>
		/// Indicates the last 4 SSN is invalid (wrong)
		/// </summary>
		[DataAttribute("invalid_ssn", DataSetType.Out)]
		public bool? InvalidLast4Ssn { get; set; }

		/// <summary>
		/// Of the response's own properties, only Nonce carries DataMember, so it alone takes part
		/// in data-contract serialization; the rest are mapped only by the Enterprise.Serialization
		/// attributes.
		/// </summary>
		[DataAttribute("is_locked", DataSetType.Out)]
		public bool IsLocked { get; set; }

		/// <summary>
		/// The actual enrollment if it has been completed (optin decided and data retrieved)
		/// </summary>
		[DataProperty("enrollment", DataSetType.Out, DataSetType.In)]
		public CreditScoreEnrollment Enrollment { get; set; }

		[DataAttribute("code", DataSetType.Out)]
		public string Code { get; set; }

	}

}
