/*
 * A credit score enrollment that adds an enrollment timestamp and a locked flag to the shared
 * ServiceEnrollment fields.
 */
using System;
using Enterprise;
using _Data = System.Runtime.Serialization;
using Enterprise.Serialization;
using Enterprise.ServiceModel;
using Enterprise.Security;
namespace Bank.Online.Enrollment
{
	[_Data.DataContract(Name = "CreditScoreEnrollment", Namespace = "urn:bank:online:creditscore"), DataRoot("credit_score")]
	public partial class CreditScoreEnrollment:ServiceEnrollment
	{
		/// <summary>
		/// Derived, not stored: true exactly when EnrollmentUtc has a value, so setting
		/// EnrollmentUtc to null makes this false.
		/// </summary>
		public bool IsEnrolled
		{ get { return EnrollmentUtc.HasValue; } }

		[ DataAttribute("enrollment_date", DataSet = DataSetType.All)]
        public DateTime? EnrollmentUtc
        { get; set; }

		[ DataAttribute("is_locked", DataSet = DataSetType.All)]
        public bool IsLocked
        { get; set; }

    }
}
