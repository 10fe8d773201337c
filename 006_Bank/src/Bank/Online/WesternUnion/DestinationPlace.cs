/*
 * Defines serializable shapes for money-transfer destinations: a list type for places, a response
 * carrying destination countries, and a place that adds transfer constraints to PlaceDetail.
 */
using Enterprise.Serialization;
using System;
using System.Collections.Generic;
using Bank.Online.Geography;


namespace Bank.Online.WesternUnion
{
	[DataRoot("places")]
	public class DestinationPlaceCollection : List<DestinationPlace>
	{

		// CONSTRUCTION

		public DestinationPlaceCollection() { }

		public DestinationPlaceCollection(Int32 capacity) : base(capacity) { }

		public DestinationPlaceCollection(IEnumerable<DestinationPlace> collection) : base(collection) { }

	}

	/// <summary>
	/// Derives from Ack and adds only the countries list, which is a DestinationRegionCollection
	/// rather than the DestinationPlaceCollection declared above.
	/// </summary>
	[DataRoot("response")]
	public class DestinationCountriesResponse : Enterprise.ServiceModel.Ack
	{

		// CONSTRUCTION		

		public DestinationCountriesResponse() { }

		// PROPERTIES

		[DataProperty("countries", DataSetType.Out, DataSetType.In)]
		public DestinationRegionCollection Countries { get; set; }

	}

	[DataRoot("place")]
	public class DestinationPlace : PlaceDetail
	{

		// CONSTRUCTION

		public DestinationPlace() { }

		// PROPERTIES

		[DataProperty("constraints", DataSetType.Out, DataSetType.In)]
		public MoneyTransferConstraints Constraints { get; set; }

	}
}
