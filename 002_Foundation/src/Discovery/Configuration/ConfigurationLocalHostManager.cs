/*
 * Presents the local machine as a service host whose endpoints come from the configured service
 * map. The constructor builds a ServiceHost marked local. Each endpoint request looks the service
 * up in the map and assembles a default-type endpoint from the entry: a copy of the host, a
 * service and version built from the entry, its configuration and its division. Change checks and
 * refreshes go to the parent discovery when one is given, and otherwise to the mapping itself.
 * Division lookups throw NotSupportedException.
 */
using Foundation.Configuration;
using Foundation.Packaging;
using Foundation.Serialization;
using System;
using System.Threading.Tasks;

namespace Foundation.Discovery.Configuration
{
    public class ConfigurationLocalHostManager : IServiceHostManager
    {
        private IServiceDiscovery _parent;
        private IConfigurationDiscovery _mapping;
        /// <summary>
        /// Construction time, which HasChanged passes as the review time.
        /// </summary>
        private DateTime _initialized = DateTime.UtcNow;

        public ConfigurationLocalHostManager(IConfigurationDiscovery mapping, IServiceDiscovery parent)
        {
            this._mapping = mapping;
            this._parent = parent;
            this.Host = new ServiceHost(this.Discovery, this._mapping)
            {
                IsLocal = true
            };
        }

        public IServiceHost Host { get; protected set; }

        private IServiceDiscovery Discovery
        {
            get { return this._parent ?? (IServiceDiscovery)this._mapping; }
        }

        public ComponentUpdate HasChanged()
        {
            return this.Discovery.HasHostChanged(Host, this._initialized);
        }

        /// <summary>
        /// Returns itself only on None; any other answer asks the discovery for the current system
        /// again. With a ConfigurationDiscovery as discovery, HasHostChanged answers Missing, so
        /// this always asks again and receives the cached local manager.
        /// </summary>
        public async Task<IServiceHostManager> GetChangesAsync()
        {
            if (this.HasChanged() == ComponentUpdate.None)
            {
                return this;
            }
            return await this.Discovery.GetCurrentSystemAsync();
        }

        public IServiceEndpointManager GetEndpoint(string service, string version = null)
        {
            var result = GetEndpointSetup(service, version);
            if (result == null)
            {
                return null;
            }
            return new ServiceEndpointManager(this.Discovery, result);
        }

        /// <summary>
        /// Blank service names and a missing map return null. The name is trimmed and matched
        /// without regard to case, so " Billing " finds an entry keyed billing. The trimmed name,
        /// as given, becomes the service URI.
        /// </summary>
        private IServiceEndpoint GetEndpointSetup(string service, string version)
        {
            if (string.IsNullOrWhiteSpace(service))
            {
                return null;
            }
            var all = this._mapping?.GetConfiguration();
            if (all == null)
            {
                return null;
            }
            service = service?.Trim();
            if (all.TryGetValue(service, out var required) == false)
            {
                return null;
            }
            var svc = required.ToService(service, this.Discovery, this._mapping);
            return new ServiceEndpoint(this.Discovery, this._mapping, ServiceEndpointType.Default)
            {
                Host = this.Host?.Copy(),
                Version = required.ToServiceVersion(svc, this.Discovery, this._mapping),
                Configuration = required.ToConfiguration(),
                Division = required.Division
            };
        }

        public Task<IServiceEndpointManager> GetEndpointAsync(string service, string version = null)
        {
            return Task.FromResult(this.GetEndpoint(service, version));
        }

        public Task<IServiceEndpointManager> GetDefaultDivisionAsync(string service)
        {
            throw new NotSupportedException();
        }

        public Task<IServiceEndpointManager> GetDivisionAsync(string service, int division)
        {
            throw new NotSupportedException();
        }
    }
}
