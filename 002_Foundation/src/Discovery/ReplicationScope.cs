/*
 * Describes a replication scope with a stored list of endpoints, plus optional quorum size and
 * queue-to-remaining settings, which are left null when unset. Change checks are rate-limited by
 * the base review window and then passed to the discovery chain. Copy clones the endpoint list
 * entry by entry.
 */
using System;
using System.Collections.Generic;

namespace Foundation.Discovery
{
    public class ReplicationScope : ServiceComponentBase, IReplicationScope
    {
        private ReplicationScope() { }

        public ReplicationScope(IServiceDiscovery discovery, IServiceDiscovery providedBy) : base(discovery, providedBy)
        {
        }

        public Guid? Id { get; set; }
        public string Uri { get; set; }
        public int? QuorumSize { get; set; }
        public bool? QueueToRemaining { get; set; }
        public ServiceEndpointCollection Endpoints { get; set; }

        /// <summary>
        /// Returns the stored collection itself, or null when Endpoints is unset.
        /// </summary>
        public IEnumerable<IServiceEndpoint> ListEndpoints() => Endpoints;

        public ComponentUpdate HasChanged()
        {
            if (!CheckForUpdate())
                return ComponentUpdate.None;

            // Initialized, the creation time, is passed as the reference time, not the time of the
            // last review.
            return Discovery.HasReplicationScopeChanged(this, Initialized);
        }

        public IReplicationScope Copy()
        {
            // Endpoints is cloned through ServiceEndpointCollection.Copy, so each endpoint is
            // copied separately.
            var copy = new ReplicationScope() { Id = Id, Uri = Uri, QuorumSize = QuorumSize, QueueToRemaining = QueueToRemaining, Endpoints = Endpoints?.Copy() };
            CopyTo(copy);
            return copy;
        }
    }
}
