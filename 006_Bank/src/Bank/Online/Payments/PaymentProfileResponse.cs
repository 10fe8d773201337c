using Enterprise.Serialization;
using Enterprise.ServiceModel;
using Bank.Online.Accounts;

namespace Bank.Online.Payments
{
	/// <summary>
	/// Reply carrying the bill-pay profile together with the accounts payments may be drawn from.
	/// </summary>
	[DataRoot("response")]
	public class PaymentProfileResponse : Ack
	{
		/// <summary>
		/// Gets the profile.
		/// </summary>
		/// <value>The profile.</value>
		[DataProperty("profile", DataSetType.InBound, DataSetType.None)]
		public PaymentProfile Profile {
			get;
			protected internal set;
		}

		/// <summary>
		/// Gets the funding accounts.
		/// </summary>
		/// <value>The funding accounts.</value>
		[DataProperty("funding_accounts", DataSetType.InBound, DataSetType.None)]
		public BankAccountReferenceCollection FundingAccounts {
			get;
			protected internal set;
		}
	}
}
