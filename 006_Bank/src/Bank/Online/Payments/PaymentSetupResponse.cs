using Enterprise.Serialization;
using Enterprise.ServiceModel;

namespace Bank.Online.Payments
{
	/// <summary>
	/// Reply to a setup: a confirmation string, the schedule created and its first occurrence.
	/// </summary>
	[DataRoot("response")]
	public class PaymentSetupResponse : Ack
	{
		/// <summary>
		/// Gets the confirmation.
		/// </summary>
		/// <value>The confirmation.</value>
		[DataAttribute("confirmation", DataSetType.InBound)]
		public string Confirmation {
			get;
			protected internal set;
		}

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
		/// Gets the occurrence.
		/// </summary>
		/// <value>The occurrence.</value>
		[DataProperty("occurrence", DataSetType.InBound, DataSetType.None)]
		public PaymentOccurrence Occurrence {
			get;
			protected internal set;
		}
	}
}
