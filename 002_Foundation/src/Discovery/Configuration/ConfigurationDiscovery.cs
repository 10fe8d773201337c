/*
 * Serves service discovery from the service map stored in configuration at Path, which is
 * discover.services unless set. GetConfiguration reads the map and keeps it until HasChanged
 * reports that the configuration manager changed after the last fetch. Endpoint requests go
 * through a lazily created ConfigurationLocalHostManager built on that map, and HasEndpointChanged
 * compares against the fetch time. Host, service, division and replication queries answer null or
 * ComponentUpdate.Missing. While IsLocked is true, the Configuration and Path setters and
 * ManagedBy throw.
 */
using Foundation.Configuration;
using Foundation.Packaging;
using Foundation.Serialization;
using System;
using System.Threading.Tasks;

namespace Foundation.Discovery.Configuration
{
    [DataObject("configuration")]
    public class ConfigurationDiscovery : IConfigurationDiscovery
    {
        private IConfigurationManager _manager;
        private LockRemovalManager _lockManager;
        private IServiceDiscovery _parent;
        private ConfigurationServiceMap _section;
        /// <summary>
        /// UTC time of the last read of the map; null until the first GetConfiguration.
        /// </summary>
        private DateTime? _lastFetched;
        private ConfigurationLocalHostManager _localManager;
        private string _path = "discover.services";

        public ConfigurationDiscovery()
        { }

        /// <summary>
        /// Falls back from the manager set here to the parent's. GetConfiguration and HasChanged
        /// use ConfigurationManager.Default when both are null.
        /// </summary>
        public IConfigurationManager Configuration
        {
            get { return this._manager ?? this._parent?.Configuration ?? null; }
            set
            {
                if (this.IsLocked) { throw LockRemovalManager.BuildLockedException(); }
                this._manager = value;
            }
        }

        [DataProperty("path")]
        public string Path
        {
            get { return this._path; }
            set
            {
                if (this.IsLocked) { throw LockRemovalManager.BuildLockedException(); }
                this._path = value;
            }
        }

        /// <summary>
        /// False until Lock creates the lock manager; afterwards the lock manager decides.
        /// </summary>
        public bool IsLocked => this._lockManager?.IsLocked ?? false;
        private object _syncRoot = new object();
        /// <summary>
        /// Creates the lock manager once, with a second check inside the lock so concurrent first
        /// calls share one manager, and issues each caller a token from it.
        /// </summary>
        public ILockRemovalToken Lock()
        {
            if (this._lockManager == null)
            {
                lock (this._syncRoot)
                {
                    if (this._lockManager == null)
                    {
                        this._lockManager = new LockRemovalManager();
                    }
                }
            }
            return this._lockManager.IssueToken();
        }

        public void ManagedBy(IServiceDiscovery parent)
        {
            if (this.IsLocked) { throw LockRemovalManager.BuildLockedException(); }
            this._parent = parent;
        }

        /// <summary>
        /// Because _lastFetched starts null, the first call always reads the map. Later calls
        /// return the kept map unless the manager has pending changes, has no LastModified time, or
        /// was modified after the last fetch.
        /// </summary>
        public virtual ConfigurationServiceMap GetConfiguration()
        {
            var manager = this.Configuration ?? ConfigurationManager.Default;
            if (this.HasChanged(manager, this._lastFetched) == false)
            {
                return this._section;
            }
            this._section = manager.GetConfigurationRoot()
                .Get<ConfigurationServiceMap>(this.Path);
            this._lastFetched = DateTime.UtcNow;
            return this._section;
        }

        public bool HasChanged(DateTime lastReviewed)
        {
            var manager = this.Configuration ?? ConfigurationManager.Default;
            return this.HasChanged(manager, lastReviewed);
        }

        /// <summary>
        /// Reports a change whenever it cannot prove otherwise: a null review time, pending changes
        /// or an unknown LastModified all return true.
        /// </summary>
        public bool HasChanged(IConfigurationManager manager, DateTime? lastReviewed)
        {
            if (lastReviewed.HasValue && manager.ChangesPending == false)
            {
                if (manager.LastModified.HasValue)
                {
                    // The cache is stale whenever the manager's LastModified is later than the
                    // review time.
                    return lastReviewed.Value < manager.LastModified.Value;
                }
            }
            return true;
        }

        /// <summary>
        /// Built on first use with the parent as it is at that moment. A later ManagedBy does not
        /// reach a local manager that is already built, because that manager keeps its own
        /// reference.
        /// </summary>
        private ConfigurationLocalHostManager GetLocalManager()
        {
            if (this._localManager == null)
            {
                this._localManager = new ConfigurationLocalHostManager(this, this._parent);
            }
            return this._localManager;
        }

        public Task<IServiceManager> GetServiceAsync(string uri)
        {
            return Task.FromResult<IServiceManager>(null);
        }

        public ComponentUpdate HasServiceChanged(IService instance, DateTime lastReviewed)
        {
            return ComponentUpdate.Missing;
        }

        public ComponentUpdate HasServiceVersionChanged(IServiceVersion instance, DateTime lastReviewed)
        {
            return ComponentUpdate.Missing;
        }

        /// <summary>
        /// Always returns the same local host manager instance, in an already completed task.
        /// </summary>
        public Task<IServiceHostManager> GetCurrentSystemAsync()
        {
            return Task.FromResult((IServiceHostManager)GetLocalManager());
        }

        public Task<IServiceHostManager> GetHostAsync(string uri)
        {
            return Task.FromResult<IServiceHostManager>(null);
        }

        public ComponentUpdate HasHostChanged(IServiceHost instance, DateTime lastReviewed)
        {
            return ComponentUpdate.Missing;
        }

        public Task<IServiceEndpointManager> GetEndpointAsync(string service, string version = null)
        {
            return GetLocalManager().GetEndpointAsync(service, version);
        }

        public Task<IServiceEndpointManager> GetHostEndpointAsync(string host, string service, string version = null)
        {
            return Task.FromResult<IServiceEndpointManager>(null);
        }

        /// <summary>
        /// Returns Missing when there is no map, or when the trimmed service URI of the endpoint's
        /// version is not a key in it. Returns Available when the map was fetched after
        /// lastReviewed, and None otherwise. GetConfiguration may refetch first, so a configuration
        /// change moves the fetch time forward: reviewed at 10:00 and refetched at 10:06 gives
        /// Available.
        /// </summary>
        public ComponentUpdate HasEndpointChanged(IServiceEndpoint instance, DateTime lastReviewed)
        {
            var all = this.GetConfiguration();
            var key = instance?.Version?.Service?.Uri?.Trim();
            if (all == null || all.TryGetValue(key, out _) == false)
            {
                return ComponentUpdate.Missing;
            }
            if (lastReviewed < this._lastFetched.Value)
            {
                return ComponentUpdate.Available;
            }
            return ComponentUpdate.None;
        }

        public Task<IServiceEndpointManager> GetDivisionAsync(string service, int division)
        {
            return Task.FromResult<IServiceEndpointManager>(null);
        }

        public Task<IServiceEndpointManager> GetDefaultDivisionAsync(string service, string host)
        {
            return Task.FromResult<IServiceEndpointManager>(null);
        }

        public ComponentUpdate HasReplicationPolicyChanged(IReplicationPolicy instance, DateTime lastReviewed)
        {
            return ComponentUpdate.Missing;
        }

        public ComponentUpdate HasReplicationScopeChanged(IReplicationScope instance, DateTime lastReviewed)
        {
            return ComponentUpdate.Missing;
        }
    }
}
