/*
 * An Ack subtype under the response root with a nullable is_end attribute and a publicly settable
 * list of money transfers.
 */
using Enterprise.Serialization;
using Enterprise.ServiceModel;

namespace Bank.Online.WesternUnion
{
	[DataRoot("response")]
	public class WesternUnionSearchResponse : Ack
	{
		[DataAttribute("is_end", DataSetType.Message)]
		public bool? IsEnd
		{
			get;
			protected internal set;
		}

		[DataProperty("money_transfers", DataSetType.Message, DataSetType.None)]
		public MoneyTransferCollection MoneyTransfers
		{
			get;
			set;
		}
	}
}
