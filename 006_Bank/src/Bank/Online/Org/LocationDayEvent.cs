/*
 * An event within a location's day: an optional start and duration as TimeSpan values, a reason,
 * whether it was unexpected, and a description.
 */
using System;
using Enterprise.Serialization;
using _Data = System.Runtime.Serialization;
namespace Bank.Online.Org
{
	[_Data.DataContract(Name = "LocationDayEvent", Namespace = "http://schemas.sample-bank.example/bank/online/org"), DataRoot("day_event")]
	public partial class LocationDayEvent
	{
		[_Data.DataMember, DataAttribute("start", DataSet = DataSetType.All)]
		public TimeSpan? Start { get; protected internal set; }

		[_Data.DataMember, DataAttribute("duration", DataSet = DataSetType.All)]
		public TimeSpan? Duration { get; protected internal set; }

		[_Data.DataMember, DataAttribute("reason", DataSet = DataSetType.All)]
		public LocationDayEventReason Reason { get; set; }

		/// <summary>
		/// This is a nullable bool, so unknown stays distinct from false. Start, Duration and
		/// Unexpected can only be set inside this assembly or by subclasses.
		/// </summary>
		[_Data.DataMember, DataAttribute("unexpected", DataSet = DataSetType.All)]
		public bool? Unexpected { get; protected internal set; }

		[_Data.DataMember, DataText]
		public string Description { get; set; }
	}
}
