/*
 * Discoverable service that resolves one IPAddress to a location, or several addresses at once
 * into a collection.
 */
using Foundation.Discovery;
using System.Net;
using System.Threading.Tasks;

namespace Foundation.Geography.Net {
    [ServiceDiscovery("Foundation.Geography.IP")]
    public interface IIPGeoLocationProvider
    {
        Task<IIPGeoLocation> GetLocation(IPAddress address);
        Task<IIPGeoLocationCollection> ListLocations(params IPAddress[] addresses);
    }
}
