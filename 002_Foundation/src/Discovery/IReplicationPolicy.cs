/*
 * Replication policy with an optional id and a URI that lists its scopes, reports changes as a
 * ComponentUpdate and produces copies.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Foundation.Discovery {
    public interface IReplicationPolicy
    {
        Guid? Id { get; }
        string Uri { get; }
        IEnumerable<IReplicationScope> ListScopes();
        ComponentUpdate HasChanged();
        IReplicationPolicy Copy();
    }
}
