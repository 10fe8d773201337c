/*
 * Replication scope with an optional quorum size and queue-to-remaining flag that lists its
 * endpoints; like the other discovery components, it reports changes and copies itself.
 */
using System;
using System.Collections.Generic;

namespace Foundation.Discovery {
    public interface IReplicationScope
    {
        Guid? Id { get; }
        string Uri { get; }
        int? QuorumSize { get; }
        bool? QueueToRemaining { get; }
        IEnumerable<IServiceEndpoint> ListEndpoints();
        ComponentUpdate HasChanged();
        IReplicationScope Copy();
    }
}
