/*
 * Queries a transfer schedule by id, with an optional from and thru date range, a future count and
 * a TaskOccurrenceState filter, all written as public message attributes under the request root.
 */
using System;
using Enterprise.Serialization;
using Enterprise.ServiceModel;
using Bank.Online.Scheduling;

namespace Bank.Online.Transfer
{
	[DataRoot("request")]
	public class TransferScheduleRequest
	{
		[DataAttribute("id", DataSetType.Message)]
		public string Id
		{
			get;
			set;
		}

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

		[DataAttribute("future", DataSetType.Message)]
		public int? Future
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
