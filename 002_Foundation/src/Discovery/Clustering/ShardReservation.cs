/*
 * A data object pairing a node ID with its URI, serialized under the names id and uri.
 */
using Foundation.Serialization;
using System;
namespace Foundation.Discovery.Clustering
{
    [DataObject]
    public class ShardReservation : IShardReservation
    {
        [DataProperty("id")]
        public uint Id { get; set; }

        [DataProperty("uri")]
        public string Uri { get; set; }
    }
}
