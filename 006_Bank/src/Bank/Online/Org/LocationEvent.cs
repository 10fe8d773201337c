/*
 * A named event at a location that spans the From to Thru dates and carries its own Lobby and
 * DriveThru hours lists. Its DataContract name is LocationEventHours, not the class name.
 */
using System;
using Enterprise.Serialization;
using _Data = System.Runtime.Serialization;
namespace Bank.Online.Org
{
	[_Data.DataContract(Name = "LocationEventHours", Namespace = "http://schemas.sample-bank.example/bank/online/org"),DataRoot("event")]
	public partial class LocationEvent
	{
		/// <summary>
		/// Both hours lists start empty, so entries can be added without null checks. The setters
		/// are public, so a caller can still replace them.
		/// </summary>
		public LocationEvent()
		{
			Lobby = new LocationHoursCollection();
			DriveThru = new LocationHoursCollection();
		}

		[_Data.DataMember, DataAttribute("uri", DataSet = DataSetType.All)]
		public string Uri { get; set; }

		[_Data.DataMember, DataAttribute("name", DataSet = DataSetType.All)]
		public string Name { get; set; }

		/// <summary>
		/// From and Thru are non-nullable, so an unset value reads as DateTime.MinValue; both are
		/// marked with the "date" format.
		/// </summary>
		[_Data.DataMember, DataAttribute("from", Format = "date", DataSet = DataSetType.All)]
		public DateTime From { get; set; }

		[_Data.DataMember, DataAttribute("thru", Format = "date", DataSet = DataSetType.All)]
		public DateTime Thru { get; set; }

		[_Data.DataMember, DataProperty("lobby", DataSet = DataSetType.All)]
		public LocationHoursCollection Lobby { get; set; }

		[_Data.DataMember, DataProperty("drivethru", DataSet = DataSetType.All)]
		public LocationHoursCollection DriveThru { get; set; }
	}
}
