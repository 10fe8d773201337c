/*
 * List of DayOfWeek values, declared as a "weekdays" root of "day" entries, with an append
 * operator that creates the list when left is null.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using Enterprise.Serialization;

namespace Bank.Online.Payments
{
	[DataRoot("weekdays")]
	[DataEnumeration("day", DataSetType.InBound, DataSetType.None)]
	public class PaymentBlackoutWeekdays : List<DayOfWeek> {
		#region Constructors

		public PaymentBlackoutWeekdays() {}

		public PaymentBlackoutWeekdays(int capacity): base(capacity) {}

		public PaymentBlackoutWeekdays(IEnumerable<DayOfWeek> collection): base(collection){}

		#endregion

		#region Operators

		/// <summary>
		/// Adds in place and returns left; adding Monday twice keeps two entries, since List allows
		/// duplicates.
		/// </summary>
		public static PaymentBlackoutWeekdays operator +(PaymentBlackoutWeekdays left, DayOfWeek right) {
			left = left ?? new PaymentBlackoutWeekdays();
			left.Add(right);
			return left;
		}

		#endregion
	}
}
