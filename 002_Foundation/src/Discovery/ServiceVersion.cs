/*
 * A versioned release of a service that carries its dependency, configuration and replication
 * policy on top of the shared component base.
 */
using System;
using System.Collections.Generic;
namespace Foundation.Discovery
{
    public class ServiceVersion : ServiceComponentBase, IServiceVersion
    {
        /// <summary>
        /// Used by Copy, which builds the instance without discovery arguments and then passes it
        /// to the base CopyTo.
        /// </summary>
        private ServiceVersion() : base() { }
        public ServiceVersion(IServiceDiscovery discovery, IServiceDiscovery providedBy) : base(discovery, providedBy)
        {
        }

        public Guid? Id { get; set; }
        public string Uri { get; set; }
        public IService Service { get; set; }
        public IServiceDependency Dependency { get; set; }
        public IServiceConfiguration Configuration { get; set; }
        public IReplicationPolicy ReplicationPolicy { get; set; }

        /// <summary>
        /// Reports None without asking the discovery when the base CheckForUpdate returns false.
        /// Otherwise the discovery compares against Initialized.
        /// </summary>
        public ComponentUpdate HasChanged()
        {
            if (CheckForUpdate() == false)
            {
                return ComponentUpdate.None;
            }
            return this.Discovery.HasServiceVersionChanged(this, Initialized);
        }

        /// <summary>
        /// Each member that has its own Copy is copied through it when not null, while Id and Uri
        /// carry over as they are.
        /// </summary>
        public IServiceVersion Copy()
        {
            var result = new ServiceVersion()
            {
                Id = Id,
                Uri = this.Uri,
                Service = this.Service?.Copy(),
                Dependency = this.Dependency?.Copy(),
                Configuration = this.Configuration?.Copy(),
                ReplicationPolicy = this.ReplicationPolicy?.Copy()
            };
            this.CopyTo(result);
            return result;
        }
    }
}
