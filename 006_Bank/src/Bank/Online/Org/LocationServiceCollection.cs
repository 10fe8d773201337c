/*
 * A list of LocationService entries with an internal shortcut for adding one.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Enterprise.Serialization;
namespace Bank.Online.Org
{
	[CollectionDataContract(Name = "LocationServiceCollection", Namespace = "http://schemas.sample-bank.example/bank/online/org"),DataRoot("services")]
	public partial class LocationServiceCollection : List<LocationService>
	{
		/// <summary>
		/// Wraps the uri and name in a new LocationService and appends it. Duplicates are not
		/// checked, so adding the same pair twice gives two entries.
		/// </summary>
		internal void Add(string uri, string name)
		{
			LocationService service = new LocationService
			{
				Uri = uri,Name = name
			};
			Add(service);
		}
	}
}
