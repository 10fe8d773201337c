/*
 * List of payment occurrences with an append operator and an implicit conversion that returns a
 * PaymentResponse's History when Responses.CanCast accepts it, and otherwise throws the exception
 * Responses.BuildException makes from it.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Enterprise.Serialization;
using Enterprise.ServiceModel;

namespace Bank.Online.Payments
{
	[DataRoot("upcoming")]
	public class PaymentHistoryCollection : List<PaymentOccurrence> {
		#region Constructors

		public PaymentHistoryCollection() {
		}

		public PaymentHistoryCollection(int capacity) : base(capacity) {
		}

		public PaymentHistoryCollection(IEnumerable<PaymentOccurrence> collection) : base(collection) {
		}

		#endregion

		#region Operators

		/// <summary>
		/// A null occurrence returns left untouched, even when left is null; otherwise left is
		/// created if needed, appended to in place and returned.
		/// </summary>
		public static PaymentHistoryCollection operator +(PaymentHistoryCollection left, PaymentOccurrence right) {
			if (right == null) {
				return left;
			}

			if (left == null) {
				left = new PaymentHistoryCollection();
			}

			left.Add(right);

			return left;
		}

		public static implicit operator PaymentHistoryCollection(PaymentResponse right) {
			if (Responses.CanCast((IAck)right, true)) {
				return right.History;
			} else {
				throw Responses.BuildException((IAck)right);
			}
		}

		#endregion
	}
}
