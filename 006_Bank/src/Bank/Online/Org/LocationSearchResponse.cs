/*
 * The result of a location search. It carries a result page, coordinates, viewport and distance, a
 * formatted address string, and the list of locations. Except for the formatted address, each part
 * is marked as a property, and every part is also a DataMember.
 */
using System.Collections.Generic;
using _Data = System.Runtime.Serialization;
using Enterprise.Collections;
using Enterprise.Geography;
using Enterprise.Serialization;
using Enterprise.ServiceModel;

namespace Bank.Online.Org
{
	[_Data.DataContract(Name = "LocationSearchResponse", Namespace = "http://schemas.sample-bank.example/bank/online/org"), DataRoot("response")]
	public partial class LocationSearchResponse : Ack
	{
		/// <summary>
		/// Locations starts as an empty list, so an empty result can be iterated or added to
		/// without a null check. Its setter is public, so a caller can replace it.
		/// </summary>
		public LocationSearchResponse()
		{
			Locations = new List<Location>();
		}

		[_Data.DataMember, DataProperty("page", DataSet = DataSetType.All)]
		public ResultPage Page
		{ get; set; }

		[_Data.DataMember, DataProperty("coordinates", DataSet = DataSetType.All)]
		public GeographicPoint Coordinates
        { get; set; }

		[_Data.DataMember, DataProperty("viewport", DataSet = DataSetType.All)]
		public GeographicViewPort ViewPort
		{ get; set; }
        [_Data.DataMember, DataProperty("distance", DataSet = DataSetType.All)]
		public GeographicDistance Distance
		{ get; set; }

		[_Data.DataMember, DataAttribute("formatted_address", DataSet = DataSetType.All)]
		public string FormattedAddress
        { get; set; }

        /// <summary>
        /// A plain List&lt;Location&gt; rather than a dedicated collection class.
        /// </summary>
        [_Data.DataMember, DataProperty("locations", DataSet = DataSetType.All)]
		public List<Location> Locations
        { get; set; }
    }

}
