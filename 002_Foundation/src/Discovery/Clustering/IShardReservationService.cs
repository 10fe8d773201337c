/*
 * Discoverable contract for shard reservations: one synchronous call returns only an id, and the
 * others return full reservations, new or found by id or URI.
 */
using System.Threading.Tasks;
using Foundation.Discovery;

namespace Foundation.Discovery.Clustering {
    [ServiceDiscovery("Foundation.Discovery.Shard")]
    public interface IShardReservationService
    {
        uint MakeReservation();
        Task<IShardReservation> MakeDetailedReservation();
        Task<IShardReservation> GetReservation(uint id);
        Task<IShardReservation> GetReservation(string uri);
    }
}
