/*
 * A host manager that stands for the current system when Uri is null, and for a named host
 * otherwise. Setup asks each discovery provider for that host. Later requests forward to
 * Discovery, which falls back to ServiceDiscovery.Default when none is set, and they pass Uri
 * wherever the call takes a host.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Foundation.Discovery
{
    public class ServiceHostManagerCollection : IServiceHostManager
    {
        private IServiceDiscovery _discovery;

        public IServiceDiscovery Discovery
        {
            get
            {
                return this._discovery ?? ServiceDiscovery.Default;
            }
            set
            {
                this._discovery = value;
            }
        }

        public IServiceHost Host { get; private set; }

        public string Uri { get; set; }

        /// <summary>
        /// Walks the providers from last to first and overwrites Host with each non-null result, so
        /// the earliest provider that answers wins. With providers A, B and C where A and B answer,
        /// Host ends as A's. Host stays null if none answers.
        /// </summary>
        public async Task Setup(IList<IServiceDiscovery> providers)
        {
            for (int i = providers.Count - 1; i >= 0; i--)
            {
                var provider = providers[i];
                IServiceHostManager result;
                if (this.Uri == null)
                {
                    result = await provider.GetCurrentSystemAsync();
                }
                else
                {
                    result = await provider.GetHostAsync(this.Uri);
                }
                if (result != null)
                {
                    this.Host = result.Host;
                }
            }
        }

        public ComponentUpdate HasChanged()
        {
            return this.Discovery.HasHostChanged(Host, Initialized);
        }

        /// <summary>
        /// Host's own change check decides. On None this manager is reused; otherwise a fresh one
        /// comes from the discovery, for the current system or for the named host.
        /// </summary>
        public async Task<IServiceHostManager> GetChangesAsync()
        {
            if (Host.HasChanged() == ComponentUpdate.None)
            {
                return this;
            }
            if (this.Uri == null)
            {
                return await this.Discovery.GetCurrentSystemAsync();
            }
            return await this.Discovery.GetHostAsync(this.Uri);
        }

        public async Task<IServiceEndpointManager> GetEndpointAsync(string service, string version = null)
        {
            if (this.Uri == null)
            {
                return await this.Discovery.GetEndpointAsync(service, version);
            }
            return await this.Discovery.GetHostEndpointAsync(this.Uri, service, version);
        }

        public async Task<IServiceEndpointManager> GetDefaultDivisionAsync(string service)
        {
            return await this.Discovery.GetDefaultDivisionAsync(service, this.Uri);
        }

        public async Task<IServiceEndpointManager> GetDivisionAsync(string service, int division)
        {
            // The division lookup takes no host, so Uri plays no part here.
            return await this.Discovery.GetDivisionAsync(service, division);
        }

        /// <summary>
        /// Set at construction; HasChanged passes it as the review time.
        /// </summary>
        public DateTime Initialized { get; protected set; } = DateTime.UtcNow;
    }
}
