/*
 * Location record for an IP address, serialized as "location": ISO code, description, optional
 * network type, coordinates, subdivisions and boundaries.
 */
using Foundation.Serialization;
using System.Net;

namespace Foundation.Geography.Net {
    [DataObject("location")]
    public interface IIPGeoLocation
    {
        IPAddress IP { get; }
        string ISOCode { get; }
        string Description { get; }
        NetworkType? NetworkType { get; }
        GeographicPoint Coordinates { get; }
        GeographicSubdivisionCollection Subdivisions { get; }
        GeographicBoundsCollection Boundaries { get; }
    }
}
