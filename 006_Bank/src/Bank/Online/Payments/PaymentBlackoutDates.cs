/*
 * List of dates, declared as a "dates" root of "day" entries, with an append operator that creates
 * the list when it is null.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using Enterprise.Serialization;

namespace Bank.Online.Payments
{
	[DataRoot("dates")]
	[DataEnumeration("day", DataSetType.InBound, DataSetType.None)]
	public class PaymentBlackoutDates : List<DateTime> {
		#region Constructors

		public PaymentBlackoutDates() {}

		public PaymentBlackoutDates(int capacity): base(capacity) {}

		public PaymentBlackoutDates(IEnumerable<DateTime> collection): base(collection) {}

		#endregion

		#region Operators

		/// <summary>
		/// There is no null check on right because DateTime is a value type, and a date already in
		/// the list is added again.
		/// </summary>
		public static PaymentBlackoutDates operator +(PaymentBlackoutDates left, DateTime right) {
			left = left ?? new PaymentBlackoutDates();
			left.Add(right);
			return left;
		}

		#endregion
	}
}
