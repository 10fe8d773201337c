/*
 * A list of IIPGeoLocation items that also satisfies IIPGeoLocationCollection, so located entries
 * and anomaly entries can sit side by side. It adds only the usual List constructors.
 */
using System.Collections;
using System.Collections.Generic;
using Foundation.Serialization;

namespace Foundation.Geography.Net
{
    [DataObject]
    public class IPGeoLocationCollection : List<IIPGeoLocation>, IIPGeoLocationCollection
    {
        public IPGeoLocationCollection()
        {
        }

        public IPGeoLocationCollection(int capacity)
            : base(capacity)
        {
        }

        public IPGeoLocationCollection(IEnumerable<IIPGeoLocation> collection)
            : base(collection)
        {
        }
    }
}
