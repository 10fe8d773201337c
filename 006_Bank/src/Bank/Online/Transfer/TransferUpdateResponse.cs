/*
 * An Ack subtype under the response root that carries a TransferSchedule and a TransferOccurrence
 * as publicly settable message properties.
 */
using Enterprise.Serialization;
using Enterprise.ServiceModel;

namespace Bank.Online.Transfer
{
	[DataRoot("response")]
	public class TransferUpdateResponse : Ack
	{
		[DataProperty("schedule", DataSetType.Message, DataSetType.None)]
		public TransferSchedule Schedule
		{
			get;
			set;
		}

		[DataProperty("occurrence", DataSetType.Message, DataSetType.None)]
		public TransferOccurrence Occurrence
		{
			get;
			set;
		}
	}
}
