/*
 * Pairs a TransferSchedule with a TransferOccurrence as one search entry under the
 * detailed_transfer root.
 */
using Enterprise.Serialization;

namespace Bank.Online.Transfer
{
	[DataRoot("detailed_transfer")]
	public class TransferSearchResult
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
	}
}
