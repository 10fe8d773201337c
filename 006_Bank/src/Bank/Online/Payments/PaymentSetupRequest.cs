using Enterprise.Serialization;
using Bank.Online.Scheduling;

namespace Bank.Online.Payments
{
	/// <summary>
	/// Request to set up a payment. Payee and FundingAccount take ids as plain text, not objects.
	/// </summary>
	[DataRoot("request")]
	public class PaymentSetupRequest
	{
		#region Constructors

		/// <summary>
		/// Schedule starts filled so callers can set its fields without a null check first.
		/// </summary>
		public PaymentSetupRequest() {
			Schedule = new TaskScheduleRequest();
		}

		#endregion

		/// <summary>
		/// Carried as its own element, not an attribute.
		/// </summary>
		[DataProperty("nonce", DataSetType.InBound, DataSetType.None)]
		public string Nonce {
			get;
			set;
		}
		/// <summary>
		/// Gets or sets the from account.
		/// </summary>
		/// <value>The from account.</value>
		[DataAttribute("funding_account", DataSetType.InBound)]
		public string FundingAccount  {
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the payee.
		/// </summary>
		/// <value>The payee.</value>
		[DataAttribute("payee", DataSetType.InBound)]
		public string Payee {
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the amount.
		/// </summary>
		/// <value>The amount.</value>
		[DataAttribute("amount", DataSetType.InBound)]
		public decimal? Amount {
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the memo.
		/// </summary>
		/// <value>The memo.</value>
		[DataAttribute("memo", DataSetType.InBound)]
		public string Memo {
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the schedule.
		/// </summary>
		/// <value>The schedule for the payment.</value>
		[DataProperty("schedule", DataSetType.InBound, DataSetType.None)]
		public TaskScheduleRequest Schedule {
			get;
			set;
		}
	}
}
