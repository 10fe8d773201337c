/*
 * Carries paging settings for payment data: after and before strings, plus optional offset and max
 * counts that stay null until set.
 */
using Enterprise.Serialization;

namespace Bank.Online.Payments
{
	[DataRoot("paging")]
	public class PaymentPaging {

		[DataAttribute("after", DataSetType.InBound)]
		public string After {
			get;
			set;
		}

		[DataAttribute("before", DataSetType.InBound)]
		public string Before {
			get;
			set;
		}

		[DataAttribute("offset", DataSetType.InBound)]
		public int? Offset {
			get;
			set;
		}

		[DataAttribute("max", DataSetType.InBound)]
		public int? Max {
			get;
			set;
		}
	}
}
