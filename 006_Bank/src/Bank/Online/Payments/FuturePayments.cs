/*
 * Models a scheduled payment and a list of them, filled in through the Enterprise serialization
 * attributes; every FuturePayment setter is limited to the assembly and subclasses.
 * FuturePaymentCollection adds an append operator. It can also be taken straight from a
 * PaymentResponse: the response's Future list comes back if Responses.CanCast accepts the
 * response, and Responses.BuildException supplies the exception otherwise.
 */
using System;
using System.Collections.Generic;
using Enterprise;
using Enterprise.Serialization;
using Enterprise.ServiceModel;

namespace Bank.Online.Payments
{
	[DataRoot("future_payment")]
	public class FuturePayment
	{
		[DataAttribute("id", type: DataSetType.Read)]
		public String Id { get; protected internal set; }

		[DataProperty("nonce", type: DataSetType.Read, include: DataSetType.None)]
		public String Nonce { get; protected internal set; }

		[DataAttribute("amount", type: DataSetType.Read)]
		public Decimal? Amount { get; protected internal set; }

		[DataProperty("memo", type: DataSetType.Read, include: DataSetType.None)]
		public String Memo { get; protected internal set; }

		[DataAttribute("scheduled_for", type: DataSetType.Read, Format = "date")]
		public DateTime? ScheduledFor { get; protected internal set; }

		[DataAttribute("originally_for", type: DataSetType.Read)]
		public DateTime? OriginallyFor { get; protected internal set; }
	}

	[DataRoot("upcoming")]
	public class FuturePaymentCollection : List<FuturePayment>
    {
		public FuturePaymentCollection() : base() { }
		public FuturePaymentCollection(Int32 capacity) : base(capacity) { }
		public FuturePaymentCollection(IEnumerable<FuturePayment> collection) : base(collection) { }

		/// <summary>
		/// Changes and returns the left list itself rather than a copy. A null left gets a new
		/// list, and a null right returns left unchanged, even when left is null.
		/// </summary>
		public static FuturePaymentCollection operator +(FuturePaymentCollection left, FuturePayment right)
		{
			if (right == null)
				return (left);

			if (left == null)
				left = new FuturePaymentCollection();

			left.Add(right);

			return (left);
		}

		/// <summary>
		/// Never yields null for a rejected response. Assigning a PaymentResponse that CanCast
		/// rejects to this type throws instead.
		/// </summary>
		public static implicit operator FuturePaymentCollection(PaymentResponse right)
		{
			if (Responses.CanCast(right, true))
				return (right.Future);

			throw Responses.BuildException(right);
		}
    }
}
