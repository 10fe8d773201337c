/*
 * An Ack subtype under the response root whose single message property holds the matched
 * transfers.
 */
using Enterprise.ServiceModel;
using Enterprise.Serialization;
using Bank.Online.Transfer;

namespace Bank.Online.Transfer
{
	[DataRoot("response")]
	public class TransferSearchResponse : Ack
	{
		[DataProperty("transfers", DataSetType.Message, DataSetType.None)]
		public TransferSearchCollection Transfers
		{
			get;
			protected internal set;
		}
	}
}
