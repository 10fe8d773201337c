/*
 * A service version linking back to its IService and carrying the dependency that loads its
 * packages, plus configuration and a replication policy.
 */
using System;

namespace Foundation.Discovery {
    public interface IServiceVersion
    {
        Guid? Id { get; }
        string Uri { get; }
        IService Service { get; }
        IServiceDependency Dependency { get; }
        IServiceConfiguration Configuration { get; }
        IReplicationPolicy ReplicationPolicy { get; }
        ComponentUpdate HasChanged();
        IServiceVersion Copy();
    }
}
