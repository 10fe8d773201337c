/*
 * One hours entry for a location. It holds a weekday and an availability status, optional Open and
 * Close times, flags for whether it came from an event or is unplanned, that day's events, and a
 * preformatted hours string.
 */
using System;
using Enterprise;
using Enterprise.Serialization;
using _Data = System.Runtime.Serialization;
namespace Bank.Online.Org
{
	[_Data.DataContract(Name = "LocationHours", Namespace = "http://schemas.sample-bank.example/bank/online/org"),DataRoot("hours")]
	public partial class LocationHours
	{
		[_Data.DataMember, DataAttribute("day", DataSet = DataSetType.All)]
		public Enum<DayOfWeek> DayOfWeek { get; set; }

		[_Data.DataMember, DataAttribute("status", DataSet = DataSetType.All)]
		public Enum<LocationAvailability> Status { get; set; }

		/// <summary>
		/// Open and Close are nullable, so either can be absent. Only this assembly or subclasses
		/// can set them.
		/// </summary>
		[_Data.DataMember, DataAttribute("open", DataSet = DataSetType.All)]
		public TimeSpan? Open { get; protected internal set; }

		[_Data.DataMember, DataAttribute("close", DataSet = DataSetType.All)]
		public TimeSpan? Close { get; protected internal set; }

		[_Data.DataMember, DataAttribute("from_event", DataSet = DataSetType.All)]
		public bool FromEvent { get; set; }

		[_Data.DataMember, DataAttribute("unplanned", DataSet = DataSetType.All)]
		public bool IsNotPlanned { get; set; }

		[_Data.DataMember, DataProperty("event", DataSet = DataSetType.All)]
		public LocationDayEventCollection Events { get; set; }

        /// <summary>
        /// FormattedHours is settable only inside this assembly, which is tighter than Open and
        /// Close, since subclasses may also set those.
        /// </summary>
        [_Data.DataMember, DataAttribute("formatted_hours", DataSet = DataSetType.All)]
        public string FormattedHours {
            get;
            internal set;
        }
    }
}
