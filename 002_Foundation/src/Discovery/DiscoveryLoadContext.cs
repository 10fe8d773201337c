using Foundation.Packaging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Foundation.Discovery
{
    /// <summary>
    /// Context for discovering and loading serialization binding dependencies from regitered services
    /// </summary>
    public class DiscoveryLoadContext : IDiscoveryLoadContext
    {
        /// <summary>
        /// Per async flow, like DependencyLoadContext.Local.
        /// </summary>
        private static AsyncLocal<IDiscoveryLoadContext> _asyncLocal = new AsyncLocal<IDiscoveryLoadContext>();
        private readonly IServiceDiscovery _discovery;
        private readonly IPackageLoadContext _packages;

        /// <summary>
        /// Default service discovery load context to be used with service and developer configured settings
        /// </summary>
        public static readonly IDiscoveryLoadContext Default = new DiscoveryLoadContext();

        /// <summary>
        /// Local context used by the application
        /// </summary>
        public static IDiscoveryLoadContext Local { get { return _asyncLocal.Value; } set { _asyncLocal.Value = value; } }

        /// <summary>
        /// Timeout for waiting for the next lock to free when attempting to load new discovery information/type
        /// </summary>
        public TimeSpan LockWaitTimeout { get; set; } = TimeSpan.FromSeconds(60);

        /// <summary>
        /// SIngle item lock gate
        /// </summary>
        private readonly AutoResetEvent _gate = new AutoResetEvent(true);

        /// <summary>
        /// Collection of loaded service information providers
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, DiscoveryLoadContextEntry>> _entries = new Dictionary<string, Dictionary<string, DiscoveryLoadContextEntry>>();

        /// <summary>
        /// Guards reads and writes of the entry dictionaries
        /// </summary>
        private readonly object _entriesLock = new object();

        /// <summary>
        /// Default constructor
        /// </summary>
        private DiscoveryLoadContext() { }

        /// <summary>
        /// Create a new instance of a serialization load context using the specifi service discovery handler
        /// </summary>
        public DiscoveryLoadContext(IServiceDiscovery discovery, IPackageLoadContext packages)
        {
            _discovery = discovery;
            _packages = packages;
        }

        /// <summary>
        /// Discovery handler for this serialization context
        /// </summary>
        public IServiceDiscovery Discovery { get { return _discovery ?? ServiceDiscovery.Default; } }

        /// <summary>
        /// Attach an assembly load context for resolving types from packages
        /// </summary>
        public IPackageLoadContext Packages { get { return _packages ?? PackageLoadContext.Default; } }

        /// <summary>
        /// Load the automapper configuration for the specified service
        /// </summary>
        /// <param name="service">The name of the service to receive load information from</param>
        /// <param name="version">The version of the sevice required</param>
        /// <returns>Availability information about the requested service</returns>
        public IDependencyType LoadPackages(string service, string version = null)
        {
            // Reads the cache without the gate; the dictionary can be written by SetupEntry at the
            // same time.
            if (TryGet(service, version, out var existing))
            {
                // A hit may start a background refresh but returns the current loader at once,
                // which can be stale or set to null by an earlier refresh.
                existing.ReviewImplementation(Packages);
                return existing.Loader;
            }

            var task = FetchEndpoint(service, version);
            // Blocks the caller on the async fetch.
            return task.GetAwaiter().GetResult();
        }

        /// <summary>
        /// Load the automapper configuration for the specified service
        /// </summary>
        /// <param name="service">The name of the service to receive load information from</param>
        /// <param name="version">The version of the sevice required</param>
        /// <returns>Availability information about the requested service</returns>
        public Task<IDependencyType> LoadPackagesAsync(string service, string version = null)
        {
            if (TryGet(service, version, out var existing))
            {
                existing.ReviewImplementation(Packages);
                return Task.FromResult(existing.Loader);
            }

            return FetchEndpoint(service, version);
        }

        /// <summary>
        /// Attempt to obtain a service information provider from the local cache
        /// </summary>
        /// <param name="service">The service name to pull latest information for</param>
        /// <param name="version">The service version to retrieve information for</param>
        /// <returns>The requested information if found, otherwise false</returns>
        private bool TryGet(string service, string version, out DiscoveryLoadContextEntry entry)
        {
            lock (_entriesLock)
            {
                // Throws on a null service name because of Trim.
                if (!_entries.TryGetValue(service.Trim(), out var versions))
                {
                    entry = null;
                    return false;
                }

                return versions.TryGetValue((version ?? string.Empty).Trim(), out entry);
            }
        }

        /// <summary>
        /// Fetch an implementation for the requested service
        /// </summary>
        /// <param name="service">The service name to pull latest information for</param>
        /// <param name="version">The service version to retrieve information for</param>
        /// <returns>The requested information if found, otherwise false</returns>
        public async Task<IDependencyType> FetchEndpoint(string service, string version)
        {
            // A service the discovery cannot find yields null and is not cached, so every later
            // call queries discovery again.
            var endpoint = await DiscoverImplementation(service, version);
            if (endpoint == null)
                return null;

            return (await SetupEntry(service, version, endpoint)).Loader;
        }

        /// <summary>
        /// Get the implementation information for the requested service
        /// </summary>
        /// <param name="service">The name of the service to retrieve information on</param>
        /// <param name="version">The requested version of the service</param>
        /// <returns>The information if found, otherwise null</returns>
        protected virtual async Task<IServiceEndpointManager> DiscoverImplementation(string service, string version)
        {
            var discovery = Discovery ?? ServiceDiscovery.Default;

            // The current system is asked first; the discovery service as a whole is queried only
            // if it has no endpoint.
            var current = await discovery.GetCurrentSystemAsync();
            var endpoint = await current.GetEndpointAsync(service, version);

            return endpoint ?? (await discovery.GetEndpointAsync(service, version));
        }

        /// <summary>
        /// Load information about a specific service implementation from the configured discovery endpoint
        /// </summary>
        /// <param name="service">The service to resolve information about</param>
        /// <param name="version">The version requested</param>
        private async Task<DiscoveryLoadContextEntry> SetupEntry(string service, string version, IServiceEndpointManager endpoint)
        {
            // An AutoResetEvent, not a lock, so the gate can be released from another thread after
            // the await below.
            if (!_gate.WaitOne(LockWaitTimeout))
                throw new SynchronizationLockException("Timeout occurred while attempting to load serialization type resolver");

            try
            {
                if (!_entries.TryGetValue(service.Trim(), out var versions))
                {
                    versions = new Dictionary<string, DiscoveryLoadContextEntry>();
                    lock (_entriesLock)
                        _entries.Add(service.Trim(), versions);
                }

                // Double-check for concurrent access issues
                version = (version ?? string.Empty).Trim();
                // Another caller may have added this version while this one waited, so the stored
                // entry is returned and the endpoint just discovered is dropped.
                if (versions.TryGetValue(version, out var existing))
                    return existing;

                // Package loading happens while the gate is held, so other services also wait up
                // to LockWaitTimeout behind it.
                var loader = await endpoint.LoadPackagesAsync(Packages);

                existing = new DiscoveryLoadContextEntry()
                {
                    Endpoint = endpoint,
                    Loader = loader
                };

                lock (_entriesLock)
                    versions.Add(version, existing);

                return existing;
            }
            finally
            {
                // Released on every path, including exceptions from package loading.
                _gate.Set();
            }
        }
    }

    internal class DiscoveryLoadContextEntry
    {
        /// <summary>
        /// Zero when idle, one while a background refresh runs.
        /// </summary>
        private int _updateEntered = 0;

        /// <summary>
        /// Last retrieved endpoint information
        /// </summary>
        public IServiceEndpointManager Endpoint { get; internal set; }

        /// <summary>
        /// Last retrieved type loader
        /// </summary>
        public IDependencyType Loader { get; internal set; }

        internal virtual void ReviewImplementation(IPackageLoadContext packages)
        {
            // The cheap read skips HasChanged when a refresh is already running; the
            // CompareExchange makes sure only one caller starts a refresh.
            if (_updateEntered != 0 || Endpoint.HasChanged() == ComponentUpdate.None ||
                Interlocked.CompareExchange(ref _updateEntered, 1, 0) != 0)
                return;

            // Not awaited; errors are caught and traced inside UpdateImplementation.
            Task.Run(() => UpdateImplementation(packages));
        }

        internal virtual async Task UpdateImplementation(IPackageLoadContext packages)
        {
            try
            {
                // Checked again because the endpoint may have changed back or been refreshed since
                // ReviewImplementation looked.
                if (Endpoint.HasChanged() != ComponentUpdate.None)
                {
                    var updated = await Endpoint.GetChangesAsync();
                    if (updated == null)
                    {
                        // A vanished endpoint clears the loader but keeps the cache entry, so
                        // later lookups return null without rediscovering.
                        Loader = null;
                        return;
                    }

                    var loader = await updated.LoadPackagesAsync(packages);

                    // Endpoint and loader are replaced only after the new packages load, so a
                    // failed load keeps the previous pair.
                    Endpoint = updated;
                    Loader = loader;
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex, null, true);
            }
            finally
            {
                // Reset in finally so a failed refresh lets the next lookup try again.
                Interlocked.Exchange(ref _updateEntered, 0);
            }
        }
    }
}
