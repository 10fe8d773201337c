/*
 * A list of day events with a comparison that orders them by their Start value.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Enterprise.Serialization;
namespace Bank.Online.Org
{
	[CollectionDataContract(Name = "LocationDayEventCollection", Namespace = "http://schemas.sample-bank.example/bank/online/org"), DataRoot("day_events")]
	public partial class LocationDayEventCollection : List<LocationDayEvent>
	{
		/// <summary>
		/// A comparison for List.Sort. It returns 0 (equal) when either event has no Start;
		/// otherwise the earlier Start sorts first.
		/// </summary>
		public static int Sort(LocationDayEvent left, LocationDayEvent right)
		{
			if (!left.Start.HasValue || !right.Start.HasValue)
				return 0;

			return left.Start.Value.CompareTo(right.Start.Value);
		}
	}
}
