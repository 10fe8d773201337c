/*
 * Holds paging bounds for transfer lists as message attributes: after and before strings, an
 * offset and a maximum count, all optional and publicly settable.
 */
using Enterprise.Serialization;

namespace Bank.Online.Transfer
{
	[DataRoot("paging")]
	public class TransferPaging
	{
		[DataAttribute("after", DataSetType.Message)]
		public string After
		{
			get;
			set;
		}

		[DataAttribute("before", DataSetType.Message)]
		public string Before
		{
			get;
			set;
		}

		[DataAttribute("offset", DataSetType.Message)]
		public int? Offset
		{
			get;
			set;
		}

		[DataAttribute("max", DataSetType.Message)]
		public int? Max
		{
			get;
			set;
		}
	}
}
