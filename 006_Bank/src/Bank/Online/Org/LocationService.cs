/*
 * A service at a location, identified by a uri attribute, with its name carried as the element's
 * text.
 */
using Enterprise.Serialization;
using _Data = System.Runtime.Serialization;
namespace Bank.Online.Org
{
	[_Data.DataContract(Name = "LocationService", Namespace = "http://schemas.sample-bank.example/bank/online/org"),DataRoot("service")]
	public partial class LocationService
	{
		[_Data.DataMember, DataAttribute("uri", DataSet = DataSetType.All)]
		public string Uri { get; set; }

		[_Data.DataMember, DataText]
		public string Name { get; set; }
	}
}
