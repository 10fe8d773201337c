using Enterprise.Serialization;
using Bank.Online.Accounts;
using Bank.Online.Contacts;

namespace Bank.Online.Payments
{
	/// <summary>
	/// One hit: the schedule and the occurrence that matched.
	/// </summary>
	[DataRoot("detailed_payment")]
	public class PaymentSearchResult {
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

		#endregion
	}
}
