/*
 * Endpoint binding a host to a service version, optionally with a numeric division, a replication
 * policy and its own configuration; EndpointType tells default from host-specific.
 */
using System.Diagnostics.CodeAnalysis;

namespace Foundation.Discovery {
    public interface IServiceEndpoint
    {
        ServiceEndpointType EndpointType { get; }
        IServiceHost Host { get; }
        IServiceVersion Version { get; }
        uint? Division { get; }
        IReplicationPolicy ReplicationPolicy { get; }
        IServiceConfiguration Configuration { get; }
        ComponentUpdate HasChanged();
        IServiceEndpoint Copy();
    }
}
