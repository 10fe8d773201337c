using Enterprise.Serialization;
using Enterprise.Geography;
using Enterprise.ServiceModel;

using Bank.Online.Accounts;
using Bank.Online.Contacts;

namespace Bank.Online.Payments
{
	/// <summary>
	/// Reply to a payment query: the schedule, one occurrence, future runs and past runs.
	/// Converting it to PaymentHistoryCollection yields History or throws.
	/// </summary>
	[DataRoot("response")]
	public class PaymentResponse : Ack {
		#region Declarations

		/// <summary>
		/// Gets the schedule.
		/// </summary>
		/// <value>The schedule.</value>
		[DataProperty("schedule", DataSetType.InBound, DataSetType.None)]
		public PaymentSchedule Schedule {
			get;
			protected internal set;
		}

		/// <summary>
		/// Gets the event info.
		/// </summary>
		/// <value>The event info.</value>
		[DataProperty("occurrence", DataSetType.InBound, DataSetType.None)]
		public PaymentOccurrence Occurrence {
			get;
			protected internal set;
		}

		/// <summary>
		/// Gets the future payments.
		/// </summary>
		/// <value>The future payments.</value>
		[DataProperty("future", DataSetType.InBound, DataSetType.None)]
		public FuturePaymentCollection Future {
			get;
			protected internal set;
		}

		/// <summary>
		/// Gets the payment history.
		/// </summary>
		/// <value>The payment history.</value>
		[DataProperty("history", DataSetType.InBound, DataSetType.None)]
		public PaymentHistoryCollection History {
			get;
			protected internal set;
		}
		#endregion
	}
}
