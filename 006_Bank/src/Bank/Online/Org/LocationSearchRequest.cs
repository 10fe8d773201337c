/*
 * Location search input: a result page, geographic coordinates, an address and a distance, plus a
 * UseViewPortOnly flag marked as an attribute.
 */
using Enterprise.Collections;
using Enterprise.Geography;
using Enterprise.Serialization;
using Enterprise.ServiceModel;
using Bank.Online.Geography;
namespace Bank.Online.Org
{
	[DataRoot("request")]
	public partial class LocationSearchRequest
	{
		[ DataAttribute("useViewPortOnly", DataSet = DataSetType.All)]
		public bool UseViewPortOnly { get; set; }

		[ DataProperty("page", DataSet = DataSetType.All)]
		public ResultPage Page { get; set; }

		/// <summary>
		/// Coordinates and Address are separate properties, so a request can carry a point, an
		/// address or both.
		/// </summary>
		[ DataProperty("coordinates", DataSet = DataSetType.All)]
		public GeographicPoint Coordinates { get; set; }

		[ DataProperty("address", DataSet = DataSetType.All)]
		public MapAddress Address { get; set; }

		[ DataProperty("distance", DataSet = DataSetType.All)]
		public GeographicDistance Distance { get; set; }
	}
}
