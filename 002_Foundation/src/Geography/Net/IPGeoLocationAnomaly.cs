/*
 * Lets an Anomaly stand in wherever an IIPGeoLocation is expected. Every interface property is
 * implemented explicitly and throws the exception that Responses.BuildException builds from this
 * anomaly. Reading location data through the interface therefore surfaces the failure instead of
 * returning empty values.
 */
using System.Net;
using Foundation.Serialization;
using Foundation.ServiceModel;

namespace Foundation.Geography.Net
{
    [DataObject]
    public class IPGeoLocationAnomaly : Anomaly, IIPGeoLocation
    {
        IPAddress IIPGeoLocation.IP { get { throw Responses.BuildException(this); } }
        string IIPGeoLocation.ISOCode { get { throw Responses.BuildException(this); } }
        string IIPGeoLocation.Description { get { throw Responses.BuildException(this); } }
        NetworkType? IIPGeoLocation.NetworkType { get { throw Responses.BuildException(this); } }
        GeographicPoint IIPGeoLocation.Coordinates { get { throw Responses.BuildException(this); } }
        GeographicSubdivisionCollection IIPGeoLocation.Subdivisions { get { throw Responses.BuildException(this); } }
        GeographicBoundsCollection IIPGeoLocation.Boundaries { get { throw Responses.BuildException(this); } }
    }
}
