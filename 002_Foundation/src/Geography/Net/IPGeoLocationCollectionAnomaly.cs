/*
 * Adds no members. It joins AnomalyCollection<IIPGeoLocation> with IIPGeoLocationCollection so
 * that either can be returned for that interface.
 */
using Foundation.Serialization;
using Foundation.ServiceModel;
using Foundation.Collections;

namespace Foundation.Geography.Net
{
    [DataObject]
    public class IPGeoLocationCollectionAnomaly : AnomalyCollection<IIPGeoLocation>, IIPGeoLocationCollection
    {
    }
}
