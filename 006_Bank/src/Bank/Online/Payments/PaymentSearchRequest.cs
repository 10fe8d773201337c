using System;
using Enterprise;
using Enterprise.Serialization;
using Bank.Online.Scheduling;

namespace Bank.Online.Payments
{
	/// <summary>
	/// Search for payments between From and Thru, filtered by State; null values are left out of
	/// the request.
	/// </summary>
	[DataRoot("request")]
	public class PaymentSearchRequest {
		#region Declarations

		/// <summary>
		/// Gets or sets the start.
		/// </summary>
		/// <value>The start.</value>
		[DataAttribute("from", DataSetType.InBound)]
		public DateTime? From {
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the stop.
		/// </summary>
		/// <value>The stop.</value>
		[DataAttribute("thru", DataSetType.InBound)]
		public DateTime? Thru {
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the state.
		/// </summary>
		/// <value>The state.</value>
		[DataAttribute("state", DataSetType.InBound)]
		public Enum<TaskOccurrenceState> State {
			get;
			set;
		}
		#endregion
	}
}
