using Enterprise;
using Enterprise.Serialization;

namespace Bank.Online.Payments
{
	/// <summary>
	/// Asks to cancel the payment with this id; Scope picks how much of it is cancelled.
	/// </summary>
	[DataRoot("request")]
	public class PaymentCancelRequest {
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
		/// Sent as its own element rather than an attribute, like the nonce on the setup and update
		/// requests.
		/// </summary>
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
		#endregion
	}
}
