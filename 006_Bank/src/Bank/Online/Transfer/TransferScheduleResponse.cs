/*
 * An Ack subtype under the response root that holds a schedule, a single occurrence, and lists of
 * future and history occurrences, each written as a message property.
 */
using Enterprise.Serialization;
using Enterprise.ServiceModel;

namespace Bank.Online.Transfer
{
	[DataRoot("response")]
	public class TransferScheduleResponse : Ack
	{
		[DataProperty("schedule", DataSetType.Message, DataSetType.None)]
		public TransferSchedule Schedule
		{
			get;
			protected internal set;
		}

		[DataProperty("occurrence", DataSetType.Message, DataSetType.None)]
		public TransferOccurrence Occurrence
		{
			get;
			protected internal set;
		}

		/// <summary>
		/// Future and History are the lists that the implicit conversions on
		/// FutureTransferCollection and TransferHistoryCollection return.
		/// </summary>
		[DataProperty("future", DataSetType.Message, DataSetType.None)]
		public FutureTransferCollection Future
		{
			get;
			protected internal set;
		}

		[DataProperty("history", DataSetType.Message, DataSetType.None)]
		public TransferHistoryCollection History
		{
			get;
			protected internal set;
		}
	}
}
