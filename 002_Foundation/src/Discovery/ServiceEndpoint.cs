/*
 * Describes a service endpoint: its host, service version, optional division, replication policy
 * and configuration, plus a type fixed at construction. Change checks wait for the base review
 * window and then ask the discovery chain. EndpointType decides how ServiceEndpointManager fetches
 * a fresh copy.
 */
using System;

namespace Foundation.Discovery
{
    public class ServiceEndpoint : ServiceComponentBase, IServiceEndpoint
    {
        private ServiceEndpoint() { }

        public ServiceEndpoint(IServiceDiscovery discovery, IServiceDiscovery providedBy, ServiceEndpointType type) : base(discovery, providedBy)
        {
            EndpointType = type;
        }

        /// <summary>
        /// Set only by the constructor or Copy; ServiceEndpointManager.FetchLatest only refetches
        /// Default and HostSpecific endpoints.
        /// </summary>
        public ServiceEndpointType EndpointType { get; protected set; }
        public IServiceHost Host { get; set; }
        public IServiceVersion Version { get; set; }
        public uint? Division { get; set; }
        public IReplicationPolicy ReplicationPolicy { get; set; }
        public IServiceConfiguration Configuration { get; set; }

        public ComponentUpdate HasChanged()
        {
            if (!CheckForUpdate())
                return ComponentUpdate.None;

            return Discovery.HasEndpointChanged(this, Initialized);
        }

        public IServiceEndpoint Copy()
        {
            // Every nested part is cloned through its own Copy, and Division is copied as a value;
            // missing parts stay null.
            var copy = new ServiceEndpoint() { EndpointType = EndpointType, Host = Host?.Copy(), Version = Version?.Copy(), Division = Division, ReplicationPolicy = ReplicationPolicy?.Copy(), Configuration = Configuration?.Copy() };
            CopyTo(copy);
            return copy;
        }
    }
}
