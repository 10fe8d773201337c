/*
 * Data holder for one IP address: its ISO code, description, network type, coordinates,
 * subdivisions and boundaries, with serialization names. It is the IIPGeoLocation that carries
 * values, beside IPGeoLocationAnomaly, which carries none.
 */
using Foundation.Serialization;
using System.Net;

namespace Foundation.Geography.Net
{
    [DataObject]
    public class IPGeoLocation : IIPGeoLocation
    {
        [DataProperty("ip")]
        public IPAddress IP { get; set; }

        [DataProperty("iso_code")]
        public string ISOCode { get; set; }

        [DataProperty("description")]
        public string Description { get; set; }

        [DataProperty("network_type")]
        public NetworkType? NetworkType { get; set; }

        [DataProperty("coordinates")]
        public GeographicPoint Coordinates { get; set; }

        [DataProperty("subdivisions")]
        public GeographicSubdivisionCollection Subdivisions { get; set; }

        [DataProperty("boundaries")]
        public GeographicBoundsCollection Boundaries { get; set; }
    }
}
