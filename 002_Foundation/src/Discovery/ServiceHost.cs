/*
 * Describes a service host by id, uri, a local flag and an optional configuration. Change checks
 * wait for the base review window and then ask the discovery chain. Copy clones the configuration.
 */
using System;

namespace Foundation.Discovery
{
    public class ServiceHost : ServiceComponentBase, IServiceHost
    {
        private ServiceHost() { }

        public ServiceHost(IServiceDiscovery discovery, IServiceDiscovery providedBy) : base(discovery, providedBy)
        {
        }

        public Guid? Id { get; set; }
        public string Uri { get; set; }
        public bool IsLocal { get; set; }
        public IServiceConfiguration Configuration { get; set; }

        public ComponentUpdate HasChanged()
        {
            if (!CheckForUpdate())
                return ComponentUpdate.None;

            // Initialized, the creation time, is passed as the reference time for the discovery
            // sources.
            return Discovery.HasHostChanged(this, Initialized);
        }

        public IServiceHost Copy()
        {
            // The review window is not copied, so the copy's first HasChanged goes straight to
            // discovery.
            var copy = new ServiceHost() { Id = Id, Uri = Uri, IsLocal = IsLocal, Configuration = Configuration?.Copy() };
            CopyTo(copy);
            return copy;
        }
    }
}
