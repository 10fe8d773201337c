/*
 * List of payment search results with an append operator and an implicit conversion that returns a
 * PaymentSearchResponse's Payments when Responses.CanCast accepts it, and otherwise throws what
 * Responses.BuildException builds.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Enterprise.Serialization;
using Enterprise.ServiceModel;

namespace Bank.Online.Payments
{
	[DataRoot("payments")]
	public class PaymentSearchCollection : List<PaymentSearchResult> {
		#region Constructors

		public PaymentSearchCollection() {
		}

		public PaymentSearchCollection(int capacity) : base(capacity) {
		}

		public PaymentSearchCollection(IEnumerable<PaymentSearchResult> collection) : base(collection) {
		}

		#endregion

		#region Operators

		/// <summary>
		/// Skips null results without creating a list, so null + null stays null, while null + r
		/// yields a new collection holding r.
		/// </summary>
		public static PaymentSearchCollection operator +(PaymentSearchCollection left, PaymentSearchResult right) {
			if (right == null) {
				return left;
			}

			if (left == null) {
				left = new PaymentSearchCollection();
			}

			left.Add(right);

			return left;
		}

		public static implicit operator PaymentSearchCollection(PaymentSearchResponse right) {
			if (Responses.CanCast((IAck)right, true)) {
				return right.Payments;
			} else {
				throw Responses.BuildException((IAck)right);
			}
		}

		#endregion
	}
}
