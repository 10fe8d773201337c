/*
 * Filters a transfer search by an optional from and thru date and a TaskOccurrenceState, each a
 * public message attribute under the request root.
 */
using System;
using Enterprise.Serialization;
using Bank.Online.Scheduling;

namespace Bank.Online.Transfer
{
	[DataRoot("request")]
	public class TransferSearchRequest
	{
		[DataAttribute("from", DataSetType.Message)]
		public DateTime? From
		{
			get;
			set;
		}

		[DataAttribute("thru", DataSetType.Message)]
		public DateTime? Thru
		{
			get;
			set;
		}

		[DataAttribute("state", DataSetType.Message)]
		public Enterprise.Enum<TaskOccurrenceState> State
		{
			get;
			set;
		}
	}
}
