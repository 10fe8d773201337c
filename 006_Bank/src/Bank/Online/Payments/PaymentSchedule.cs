using System;

using Enterprise.Serialization;
using Bank.Online.Accounts;
using Bank.Online.Scheduling;

namespace Bank.Online.Payments
{
	/// <summary>
	/// A payment plan: who is paid, from which account, how much and with what memo, on top of the
	/// shared task schedule.
	/// </summary>
	[DataRoot("schedule")]
	public class PaymentSchedule : TaskSchedule {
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
		/// Gets the payee.
		/// </summary>
		/// <value>The payee.</value>
		[DataProperty("payee", DataSetType.InBound, DataSetType.None)]
		public Payee Payee {
			get;
			protected internal set;
		}

		/// <summary>
		/// Gets the from account.
		/// </summary>
		/// <value>The from account.</value>
		[DataProperty("funding_account", DataSetType.InBound, DataSetType.None)]
		public BankAccountReference FromAccount {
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
		#endregion
	}
}
