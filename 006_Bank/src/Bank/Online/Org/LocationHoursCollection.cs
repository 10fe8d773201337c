using System.Collections.Generic;
using System.Runtime.Serialization;
using Enterprise.Serialization;
namespace Bank.Online.Org
{
	[CollectionDataContract(Name = "LocationHoursCollection", Namespace = "http://schemas.sample-bank.example/bank/online/org"),DataRoot("hours")]
	public partial class LocationHoursCollection : List<LocationHours>
	{ }
}
