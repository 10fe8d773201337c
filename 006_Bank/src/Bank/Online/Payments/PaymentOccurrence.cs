using System;

using Enterprise.Serialization;
using Bank.Online.Scheduling;

namespace Bank.Online.Payments
{
	/// <summary>
	/// One dated run of a payment schedule, with its own id, amount, memo and result.
	/// </summary>
	[DataRoot("payment")]
	public class PaymentOccurrence : TaskOccurrence {
		#region Declarations

		/// <summary>
		/// Gets the id.
		/// </summary>
		/// <value>The id.</value>
		[DataAttribute("id", DataSetType.InBound)]
		public string Id {
			get;
			protected internal set;
		}

		/// <summary>
		/// Carried as an element, not an attribute, unlike Id.
		/// </summary>
		[DataProperty("nonce", DataSetType.InBound, DataSetType.None)]
		public string Nonce {
			get;
			protected internal set;
		}
		/// <summary>
		/// Gets the amount.
		/// </summary>
		/// <value>The amount.</value>
		[DataAttribute("amount", DataSetType.InBound)]
		public decimal Amount {
			get;
			protected internal set;
		}

		/// <summary>
		/// Gets the memo.
		/// </summary>
		/// <value>The memo.</value>
		[DataProperty("memo", DataSetType.InBound, DataSetType.None)]
		public string Memo {
			get;
			protected internal set;
		}

		/// <summary>
		/// Gets the type of the schedule.
		/// </summary>
		/// <value>The type of the schedule.</value>
		[DataProperty("schedule_type", DataSetType.InBound, DataSetType.None)]
		public PaymentScheduleType ScheduleType {
			get;
			protected internal set;
		}

		/// <summary>
		/// Gets the deliver by.
		/// </summary>
		/// <value>The deliver by.</value>
		[DataAttribute("deliver_by", DataSetType.InBound)]
		public DateTime? DeliverBy {
			get;
			protected internal set;
		}

		/// <summary>
		/// Gets the created.
		/// </summary>
		/// <value>The created.</value>
		[DataAttribute("created", DataSetType.InBound)]
		public DateTime? Created {
			get;
			protected internal set;
		}

		/// <summary>
		/// Gets the modified.
		/// </summary>
		/// <value>The modified.</value>
		[DataAttribute("modified", DataSetType.InBound)]
		public DateTime? Modified {
			get;
			protected internal set;
		}

		/// <summary>
		/// Gets the state modified.
		/// </summary>
		/// <value>The state modified.</value>
		[DataProperty("state_modified", DataSetType.InBound, DataSetType.None)]
		public DateTime? StateModified {
			get;
			protected internal set;
		}

		/// <summary>
		/// Null until the reply includes an outcome.
		/// </summary>
		[DataProperty("outcome", DataSetType.InBound, DataSetType.None)]
		public PaymentOutcome Outcome {
			get;
			protected internal set;
		}
		#endregion
	}
}
