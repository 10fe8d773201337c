/*
 * Wraps one endpoint to check it for changes, fetch a newer version of it, load its package and
 * configure instances created from it. GetChangesAsync goes through the endpoint's rate-limited
 * HasChanged and refetches only when that reports something. Package loading passes SetupInstance
 * as the callback, so each created instance receives the endpoint and its configuration.
 */
using Foundation.Packaging;
using System;
using System.Threading.Tasks;

namespace Foundation.Discovery
{
    public class ServiceEndpointManager : IServiceEndpointManager
    {
        private IServiceDiscovery _discovery;

        public ServiceEndpointManager(IServiceDiscovery discover, IServiceEndpoint endpoint)
        {
            _discovery = discover;
            Endpoint = endpoint;
        }

        /// <summary>
        /// Resolved on every read, so a manager built with null follows later changes to
        /// ServiceDiscovery.Default.
        /// </summary>
        public IServiceDiscovery Discovery => _discovery ?? ServiceDiscovery.Default;
        public IServiceEndpoint Endpoint { get; protected set; }

        public virtual ComponentUpdate HasChanged()
        {
            return Endpoint.HasChanged();
        }

        public virtual async Task<IServiceEndpointManager> GetChangesAsync()
        {

            // Each HasChanged call that passes the review window also restarts it, so calling
            // HasChanged just before this can make this call return None.
            if (Endpoint.HasChanged() == ComponentUpdate.None)
                return this;

            // May return null when the endpoint has no service uri, has a type that cannot be
            // refetched, or is no longer found.
            return await FetchLatest(Discovery, Endpoint);
        }

        public static async Task<IServiceEndpointManager> FetchLatest(IServiceDiscovery discovery, IServiceEndpoint endpoint)
        {
            // The service uri is required for both lookup routes, so a missing endpoint, version,
            // service or uri ends the fetch with null.
            if (string.IsNullOrWhiteSpace(endpoint?.Version?.Service?.Uri))
                return null;

            // Default endpoints are looked up by service and version, HostSpecific ones by host as
            // well; other types return null.
            if (endpoint.EndpointType == ServiceEndpointType.Default)
                return await discovery.GetEndpointAsync(endpoint.Version.Service.Uri, endpoint.Version?.Uri);
            else if (endpoint.EndpointType == ServiceEndpointType.HostSpecific)
                return await discovery.GetHostEndpointAsync(endpoint.Host.Uri, endpoint.Version.Service.Uri, endpoint.Version?.Uri);

            return null;
        }

        public virtual Task<IDependencyType> LoadPackagesAsync(IPackageLoadContext context)
        {
            // An endpoint without a version dependency loads nothing and completes with null.
            if (Endpoint.Version?.Dependency != null)
                return Endpoint.Version.Dependency.LoadPackagesAsync(context, SetupInstance);
            return Task.FromResult<IDependencyType>(null);
        }

        public virtual Task<IDependencyType> LoadPackagesAsync(IServicePackageManager packages, IAssemblyLoadContext context)
        {
            if (Endpoint.Version?.Dependency != null)
                return Endpoint.Version.Dependency.LoadPackagesAsync(packages, context , SetupInstance);
            return Task.FromResult<IDependencyType>(null);
        }


        public virtual void SetupInstance(object instance)
        {
            // Null instances are ignored, since the package's type may not have produced one.
            if (instance == null)
                return;

            SetupInstance(instance, Endpoint);
        }

        public static void SetupInstance(object instance, IServiceEndpoint endpoint)
        {
            if (endpoint == null)
                return;

            // The endpoint is applied before the configuration, so an instance that implements
            // both has its endpoint set first.
            if (instance is IWantServiceEndpoint wantsEndpoint)
                wantsEndpoint.ForServiceEndpoint(endpoint);

            // The configuration is applied only when the endpoint has one.
            if (endpoint.Configuration != null)
            {
                if (instance is IWantServiceConfiguration wantsConfig)
                    wantsConfig.ApplyServiceConfiguration(endpoint.Configuration);
            }
        }
    }
}
