/*
 * An Ack subtype under the response root that holds a TransferSchedule together with the cancelled
 * and the next TransferOccurrence, each written as a message property.
 */
using Enterprise.Serialization;
using Enterprise.ServiceModel;

namespace Bank.Online.Transfer
{
	[DataRoot("response")]
	public class TransferCancelResponse : Ack
	{
		[DataProperty("schedule", DataSetType.Message, DataSetType.None)]
		public TransferSchedule Schedule
		{
			get;
			protected internal set;
		}

		[DataProperty("cancelled", DataSetType.Message, DataSetType.None)]
		public TransferOccurrence Cancelled
		{
			get;
			protected internal set;
		}

		[DataProperty("next", DataSetType.Message, DataSetType.None)]
		public TransferOccurrence Next
		{
			get;
			protected internal set;
		}
	}
}
