using System;
using Enterprise.Serialization;
using Bank.Online.Accounts;
using Bank.Online.Security;

namespace Bank.Online.Payments
{
	/// <summary>
	/// The user's bill-pay enrolment; all members are set within this assembly from the reply.
	/// </summary>
	[DataRoot("profile")]
	public class PaymentProfile
	{
		/// <summary>
		/// Gets the identifier.
		/// </summary>
		/// <value>The identifier.</value>
		[DataAttribute("id", DataSetType.InBound)]
		public string Id  {
			get;
			protected internal set;
		}

		/// <summary>
		/// Gets a value indicating whether this instance is enrolled.
		/// </summary>
		/// <value><c>true</c> if this instance is enrolled; otherwise, <c>false</c>.</value>
		[DataAttribute("is_enrolled", DataSetType.InBound)]
		public bool IsEnrolled {
			get;
			protected internal set;
		}

		/// <summary>
		/// Gets the enrolled on.
		/// </summary>
		/// <value>The enrolled on.</value>
		[DataAttribute("enrolled_on", DataSetType.InBound)]
		public DateTime? EnrolledOn {
			get;
			protected internal set;
		}

		/// <summary>
		/// Gets the system protection.
		/// </summary>
		/// <value>The system protection.</value>
		[DataProperty("protected_system", DataSetType.InBound, DataSetType.None)]
		public ProtectedSystemInformation SystemProtection {
			// Setter is internal only, tighter than the other members.
			get;
			internal set;
		}
	}
}
