using Enterprise.Serialization;
using Enterprise.ServiceModel;

namespace Bank.Online.Payments
{
	/// <summary>
	/// Days closed to payments: a weekly pattern in Weekdays plus single dates in Dates. Either may
	/// be null if the reply omits it.
	/// </summary>
	[DataRoot("response")]
	public class PaymentBlackoutResponse : Ack {
		#region Declarations

		/// <summary>
		/// Gets or sets the weekdays.
		/// </summary>
		/// <value>The weekdays.</value>
		[DataProperty("weekdays", DataSetType.InBound, DataSetType.None)]
		public PaymentBlackoutWeekdays Weekdays {
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the dates.
		/// </summary>
		/// <value>The dates.</value>
		[DataProperty("dates", DataSetType.InBound, DataSetType.None)]
		public PaymentBlackoutDates Dates {
			get;
			set;
		}

		#endregion
	}
}
