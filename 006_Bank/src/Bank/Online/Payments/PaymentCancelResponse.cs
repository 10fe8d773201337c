using System.Xml.Serialization;

using Enterprise.Serialization;
using Enterprise.Geography;
using Enterprise.ServiceModel;

using Bank.Online.Accounts;
using Bank.Online.Contacts;

namespace Bank.Online.Payments
{
	/// <summary>
	/// Reply to a cancel: the schedule afterwards, the occurrence that was cancelled and the next
	/// one still due.
	/// </summary>
	[DataRoot("response")]
	public class PaymentCancelResponse : Ack {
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
		/// Gets the cancelled occurrence.
		/// </summary>
		/// <value>The cancelled occurrence.</value>
		[DataProperty("cancelled", DataSetType.InBound, DataSetType.None)]
		public PaymentOccurrence Cancelled {
			get;
			protected internal set;
		}

		/// <summary>
		/// Gets the next occurrence.
		/// </summary>
		/// <value>The next occurrence.</value>
		[DataProperty("next", DataSetType.InBound, DataSetType.None)]
		public PaymentOccurrence Next {
			// May be null when the reply omits it, so check before showing it.
			get;
			protected internal set;
		}
				
		#endregion
	}
}
