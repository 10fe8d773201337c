using Enterprise.Serialization;
using Enterprise.ServiceModel;

namespace Bank.Online.Payments
{
	/// <summary>
	/// Reply to an update: the schedule and occurrence as they stand after the change.
	/// </summary>
	[DataRoot("response")]
	public class PaymentUpdateResponse : Ack
	{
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
	}
}
