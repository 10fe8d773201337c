/*
 * Describes a service by id, uri and name, with an optional configuration. Change checks wait for
 * the base review window and then ask the discovery chain. Copy clones the configuration as well.
 */
using System;

namespace Foundation.Discovery
{
    public class Service : ServiceComponentBase, IService
    {
        private Service() { }

        public Service(IServiceDiscovery discovery, IServiceDiscovery providedBy) : base(discovery, providedBy)
        {
        }

        public Guid? Id { get; set; }
        public string Uri { get; set; }
        public string Name { get; set; }

        public IServiceConfiguration Configuration { get; set; }

        public ComponentUpdate HasChanged()
        {
            if (!CheckForUpdate())
                return ComponentUpdate.None;

            // Initialized, the creation time, is passed as the reference time for the discovery
            // sources.
            return Discovery.HasServiceChanged(this, Initialized);
        }

        public IService Copy()
        {
            // Configuration is copied only when present; the copy's review state comes from CopyTo
            // and field defaults.
            var copy = new Service() { Id = Id, Uri = Uri, Name = Name, Configuration = Configuration?.Copy() };
            CopyTo(copy);
            return copy;
        }

    }
}
