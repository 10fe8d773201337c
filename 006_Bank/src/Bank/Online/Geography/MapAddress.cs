/*
 * A postal address with any number of lines, a city, state, country and postal code, and optional
 * coordinates.
 */
using System.Collections.Generic;
using Enterprise.Serialization;
using Enterprise.Geography;
namespace Bank.Online.Geography
{
	[ DataRoot("address")]
    public partial class MapAddress
    {
        /// <summary>
        /// Lines starts as an empty list, so callers can add lines without a null check. Its
        /// private setter lets outside code change the contents but not swap in another list.
        /// </summary>
        public MapAddress()
        {
            this.Lines = new List<string>();
        }

		[ DataProperty("line", DataSet = DataSetType.All)]
        public List<string> Lines
        { get; private set; }

		[ DataProperty("city", DataSet = DataSetType.All)]
        public string City
        { get; set; }

		[ DataProperty("state", DataSet = DataSetType.All)]
        public string State
        { get; set; }

		[ DataProperty("country", DataSet = DataSetType.All)]
        public string Country
        { get; set; }

		[ DataProperty("postal_code", DataSet = DataSetType.All)]
        public string PostalCode
        { get; set; }

        [ DataProperty("coordinates", DataSet = DataSetType.All)]
        public GeographicPoint Coordinates { get; set; }

    }
}
