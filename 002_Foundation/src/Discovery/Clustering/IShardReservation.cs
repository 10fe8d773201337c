/*
 * Serializable shard reservation pairing a numeric id with a URI.
 */
using System;
using Foundation.Serialization;

namespace Foundation.Discovery.Clustering {
    [DataObject("reservation")]
    public interface IShardReservation
    {
        uint Id { get; }
        string Uri { get; }
    }
}
