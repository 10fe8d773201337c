using System;
using Enterprise;
using Enterprise.Serialization;
using Bank.Online.Scheduling;

namespace Bank.Online.Payments
{
	/// <summary>
	/// Query for one payment by id, bounded by the dates in From and Thru, with Future limiting how
	/// many later runs come back and State filtering by run state.
	/// </summary>
	[DataRoot("request")]
	public class PaymentRequest {
		#region Declarations

		/// <summary>
		/// Gets or sets the id.
		/// </summary>
		/// <value>The id.</value>
		[DataAttribute("id", DataSetType.InBound)]
		public string Id {
			get;
			set;
		}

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
		/// Gets or sets the future.
		/// </summary>
		/// <value>The future.</value>
		[DataAttribute("future", DataSetType.InBound)]
		public int? Future {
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
