/*
 * Response acknowledgement carrying the payment search results, which PaymentSearchCollection's
 * implicit conversion unwraps; Payments can only be set inside this assembly or by subclasses.
 */
using Enterprise.Serialization;
using Enterprise.ServiceModel;

namespace Bank.Online.Payments
{
	[DataRoot("response")]
	public class PaymentSearchResponse : Ack {
		#region Declarations

		/// <summary>
		/// Gets the payments.
		/// </summary>
		/// <value>The payments.</value>
		[DataProperty("payments", DataSetType.InBound, DataSetType.None)]
		public PaymentSearchCollection Payments {
			get;
			protected internal set;
		}

		#endregion
	}
}
