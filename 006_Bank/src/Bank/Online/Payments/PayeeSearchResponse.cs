/*
 * Response acknowledgement carrying the payee list; PayeeCollection's implicit conversion reads
 * Payees from it once Responses.CanCast accepts the response.
 */
using Enterprise.Serialization;
using Enterprise.ServiceModel;

namespace Bank.Online.Payments
{
	[DataRoot("response")]
	public class PayeeSearchResponse: Ack {
		
		/// <summary>
		/// Gets the payees.
		/// </summary>
		/// <value>The payees.</value>
		[DataProperty("payees", DataSetType.InBound, DataSetType.None)]
		public PayeeCollection Payees {
			get;
			protected internal set;
		}
	}
}
