/*
 * Holds a replication policy as an id, a uri and its replication scopes. Change detection first
 * waits for the base review window and then asks the discovery chain about this policy. Copy
 * clones every scope, so changing a copy's scopes leaves the original unaffected.
 */
using System;
using System.Collections.Generic;

namespace Foundation.Discovery
{
    public class ReplicationPolicy : ServiceComponentBase, IReplicationPolicy
    {
        private ReplicationPolicy() { }

        public ReplicationPolicy(IServiceDiscovery discovery, IServiceDiscovery providedBy) : base(discovery, providedBy)
        {
        }

        public Guid? Id { get; set; }
        public string Uri { get; set; }
        public ReplicationScopeCollection Scopes { get; set; }

        /// <summary>
        /// Returns the live Scopes list itself, not a copy, or null when Scopes is unset.
        /// </summary>
        public IEnumerable<IReplicationScope> ListScopes() => Scopes;

        public ComponentUpdate HasChanged()
        {
            if (!CheckForUpdate())
                return ComponentUpdate.None;

            return Discovery.HasReplicationPolicyChanged(this, Initialized);
        }

        public IReplicationPolicy Copy()
        {
            // Scopes is cloned through ReplicationScopeCollection.Copy, which calls each scope's
            // own Copy.
            var copy = new ReplicationPolicy() { Id = Id, Uri = Uri, Scopes = Scopes?.Copy() };
            CopyTo(copy);
            return copy;
        }
    }
}
