/*
 * A list of location events with a comparison that orders them by From date.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Enterprise.Serialization;
namespace Bank.Online.Org
{
	[CollectionDataContract(Name = "LocationEventCollection", Namespace = "http://schemas.sample-bank.example/bank/online/org"),DataRoot("events")]
	public partial class LocationEventCollection : List<LocationEvent>
	{
		/// <summary>
		/// The earlier From sorts first. Thru is ignored, so two events with the same From compare
		/// equal.
		/// </summary>
		public static int Sort(LocationEvent left, LocationEvent right)
		{
			return left.From.CompareTo(right.From);
		}
	}
}
