using System;
using Enterprise;
using Enterprise.Serialization;

namespace Bank.Online.Payments
{
	/// <summary>
	/// Change to an existing payment; Scope picks how much of it the change reaches. Null fields
	/// are left out.
	/// </summary>
	[DataRoot("request")]
	public class PaymentUpdateRequest
	{
		/// <summary>
		/// Gets or sets the id.
		/// </summary>
		/// <value>The id.</value>
		[DataAttribute("id", DataSetType.InBound)]
		public string Id {
			get;
			set;
		}

		[DataProperty("nonce", DataSetType.InBound, DataSetType.None)]
		public string Nonce {
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the scope.
		/// </summary>
		/// <value>The scope.</value>
		[DataAttribute("scope", DataSetType.InBound)]
		public Enum<PaymentMaintenanceScope> Scope {
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the start.
		/// </summary>
		/// <value>The start.</value>
		[DataProperty("scheduled_for", DataSetType.InBound, DataSetType.None)]
		public DateTime? ScheduledFor {
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the amount.
		/// </summary>
		/// <value>The amount.</value>
		[DataProperty("amount", DataSetType.InBound, DataSetType.None)]
		public decimal? Amount {
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the memo.
		/// </summary>
		/// <value>The memo.</value>
		[DataProperty("memo", DataSetType.InBound, DataSetType.None)]
		public string Memo {
			get;
			set;
		}
	}
}
