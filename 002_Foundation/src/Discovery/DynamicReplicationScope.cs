/*
 * Describes a replication scope whose endpoint list comes from a delegate, produced again on each
 * ListEndpoints call instead of being stored. Change checks are first held back by the base
 * class's review window and then passed to the owning discovery.
 */
using System;
using System.Collections.Generic;

namespace Foundation.Discovery
{
    public class DynamicReplicationScope : ServiceComponentBase, IReplicationScope
    {
        private DynamicReplicationScope() { }

        public DynamicReplicationScope(IServiceDiscovery discovery, IServiceDiscovery providedBy) : base(discovery, providedBy)
        {
        }

        public Guid? Id { get; set; }
        public string Uri { get; set; }
        public int? QuorumSize { get; set; }
        public bool? QueueToRemaining { get; set; }
        public Func<IEnumerable<IServiceEndpoint>> Endpoints { get; set; }

        /// <summary>
        /// If Endpoints was never assigned, invoking it throws NullReferenceException.
        /// </summary>
        public IEnumerable<IServiceEndpoint> ListEndpoints() => Endpoints();

        public ComponentUpdate HasChanged()
        {
            if (!CheckForUpdate())
                return ComponentUpdate.None;

            return Discovery.HasReplicationScopeChanged(this, Initialized);
        }

        public IReplicationScope Copy()
        {
            // The delegate is shared, not cloned, so the copy and the original draw endpoints from
            // the same source.
            var copy = new DynamicReplicationScope() { Id = Id, Uri = Uri, QuorumSize = QuorumSize, QueueToRemaining = QueueToRemaining, Endpoints = Endpoints };
            CopyTo(copy);
            return copy;
        }
    }
}
