/*
 * List of payees with an append operator and a conversion that unwraps a search response's payees
 * or throws an exception built from it.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Enterprise.Serialization;
using Enterprise.ServiceModel;

namespace Bank.Online.Payments
{
	[DataRoot("payees")]
	public class PayeeCollection: List<Payee> {
		#region Constructors

		public PayeeCollection() {}

		public PayeeCollection(int capacity): base(capacity) {}

		public PayeeCollection(IEnumerable<Payee> collection): base(collection) {}

		#endregion

		/// <summary>
		/// Appends to left in place and returns it; a null payee returns left unchanged, even if
		/// left is null.
		/// </summary>
		public static PayeeCollection operator +(PayeeCollection left, Payee right) {
			if (right == null) {
				return left;
			}
			left = left ?? new PayeeCollection();
			left.Add(right);
			return left;
		}

		public static implicit operator PayeeCollection(PayeeSearchResponse right) {
			if (Responses.CanCast((IAck)right, true)) {
				return right.Payees;
			} else {
				throw Responses.BuildException((IAck)right);
			}
		}
	}
}
