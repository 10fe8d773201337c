/*
 * An Ack subtype under the response root that returns a TransferSchedule and a TransferOccurrence
 * as message properties, both with public setters.
 */
using Enterprise.Serialization;
using Enterprise.ServiceModel;
using Bank.Online.Transfer;

namespace Bank.Online.Transfer
{
	[DataRoot("response")]
	public class TransferSetupResponse : Ack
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
