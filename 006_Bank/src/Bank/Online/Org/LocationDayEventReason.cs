/*
 * The reason attached to a LocationDayEvent, given by an optional Guid id, a uri and a name, each
 * marked for both serializers.
 */
using System;
using Enterprise.Serialization;
using _Data = System.Runtime.Serialization;
namespace Bank.Online.Org
{
	[_Data.DataContract(Name = "LocationDayEventReason", Namespace = "http://schemas.sample-bank.example/bank/online/org")]
	public partial class LocationDayEventReason
	{
		[_Data.DataMember, DataAttribute("id", DataSet = DataSetType.All)]
		public Guid? Id { get; set; }

		[_Data.DataMember, DataAttribute("uri", DataSet = DataSetType.All)]
		public string Uri { get; set; }

		[_Data.DataMember, DataAttribute("name", DataSet = DataSetType.All)]
		public string Name { get; set; }
	}
}
