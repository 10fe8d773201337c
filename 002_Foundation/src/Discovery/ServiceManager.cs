/*
 * Wraps one service and answers endpoint queries by forwarding them to the discovery with the
 * service's URI. It uses ServiceDiscovery.Default when no discovery was given.
 */
using System;
using System.Threading.Tasks;

namespace Foundation.Discovery
{
    public class ServiceManager : IServiceManager
    {
        private IServiceDiscovery _discovery;
        public ServiceManager(IServiceDiscovery discovery, IService service)
        {
            this._discovery = discovery;
            this.Service = service;
        }

        public IServiceDiscovery Discovery
        {
            get
            {
                return this._discovery ?? ServiceDiscovery.Default;
            }
        }
        public IService Service { get; private set; }

        public ComponentUpdate HasChanged()
        {
            return this.Service.HasChanged();
        }

        /// <summary>
        /// Reuses itself while the service reports None; otherwise asks the discovery for a fresh
        /// manager for the same URI. ConfigurationDiscovery answers that request with null.
        /// </summary>
        public async Task<IServiceManager> GetChangesAsync()
        {
            if (this.HasChanged() == ComponentUpdate.None)
            {
                return this;
            }
            return await this.Discovery.GetServiceAsync(this.Service.Uri);
        }

        public async Task<IServiceEndpointManager> GetDefaultEndpointAsync(string version = null)
        {
            return await this.Discovery.GetEndpointAsync(this.Service.Uri, version);
        }

        /// <summary>
        /// Here the first argument is a host name; the service URI comes from the wrapped service.
        /// </summary>
        public async Task<IServiceEndpointManager> GetEndpointAsync(string host, string version = null)
        {
            return await this.Discovery.GetHostEndpointAsync(host, this.Service.Uri, version);
        }

        public async Task<IServiceEndpointManager> GetDivisionAsync(int division)
        {
            return await this.Discovery.GetDivisionAsync(this.Service.Uri, division);
        }

        public async Task<IServiceEndpointManager> GetDefaultDivisionAsync(string host)
        {
            return await this.Discovery.GetDefaultDivisionAsync(this.Service.Uri, host);
        }
    }
}
