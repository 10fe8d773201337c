/*
 * A composite discovery source that holds child discovery sources and asks them in order. Lookups
 * return the first non-null answer. Change queries combine every child's verdict through
 * UpdatePendingChange, except that Critical ends the scan at once. Children are told who manages
 * them (ManagedBy and Setup) so nested groups all point to the outermost one, and locking the
 * group locks each child and keeps the release tokens until Unlock.
 */
using Foundation.Collections;
using Foundation.Configuration;
using Foundation.Serialization;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Foundation.Discovery
{
    [DataObject("group")]
    public class ServiceDiscovery : LockableCollection<IServiceDiscovery>, IServiceDiscovery
    {
        /// <summary>
        /// Process-wide fallback read by ServiceEndpointManager when it has no discovery of its
        /// own.
        /// </summary>
        public static IServiceDiscovery Default { get; set; }

        /// <summary>
        /// Reads a ServiceDiscovery from the configuration root at the given path. When the path is
        /// absent or holds null, it starts with an empty group instead. Either way the
        /// configuration manager is attached to the result.
        /// </summary>
        public static ServiceDiscovery Init(IConfigurationManager configuration, string path = "discover.sources")
        {
            if (!configuration.GetConfigurationRoot().TryGet(path, out ServiceDiscovery result) || result == null)
                result = new ServiceDiscovery();
            result.Configuration = configuration;
            return result;
        }

        /// <summary>
        /// Merges one child's verdict into the running result, which starts as Missing. Available
        /// from any child sticks. A None turns the result into None unless it is already Available.
        /// Any other value leaves the result as it is. Example: children answering Missing, None,
        /// Missing give Missing, then None, then None; children all answering Missing leave
        /// Missing.
        /// </summary>
        private ComponentUpdate UpdatePendingChange(ComponentUpdate current, ComponentUpdate local)
        {
            if (local != ComponentUpdate.None)
            {
                if (local == ComponentUpdate.Available)
                    return ComponentUpdate.Available;
            }
            else if(current != ComponentUpdate.Available)
            {
                return ComponentUpdate.None;
            }

            return current;
        }

        private List<ILockRemovalToken> _locks = new List<ILockRemovalToken>();
        private IConfigurationManager _configuration;
        private IServiceDiscovery _parent;

        public IConfigurationManager Configuration
        {
            // Falls back to the parent's configuration when none is set locally, so nested groups
            // share the root's manager.
            get => _configuration ?? _parent?.Configuration;
            set
            {
                if (IsLocked)
                    throw LockRemovalManager.BuildLockedException();

                _configuration = value;
            }
        }

        /// <summary>
        /// Records the parent and passes the effective root (the parent, or this group when the
        /// parent is null) down to every child, so a nested group's children see the outermost
        /// group.
        /// </summary>
        public void ManagedBy(IServiceDiscovery parent)
        {
            if (IsLocked)
                throw LockRemovalManager.BuildLockedException();

            _parent = parent;
            var self = parent ?? this;
            for (int c = 0; c < Count; c++)
                this[c].ManagedBy(self);
        }

        protected override void LockEntries()
        {
            for (int c = 0; c < Count; c++)
            {
                // Children may return null when they have nothing to release; only real tokens are
                // kept.
                var lockRemoval = this[c].Lock();
                if (lockRemoval != null)
                    _locks.Add(lockRemoval);
            }
        }

        protected override void Unlock()
        {
            foreach (var item in _locks)
                item.Release();
            // Cleared after release so a later lock cycle does not release the same tokens twice.
            _locks.Clear();
        }

        /// <summary>
        /// Gives an entry the same manager ManagedBy would: the parent if set, otherwise this
        /// group.
        /// </summary>
        protected override void Setup(IServiceDiscovery entry)
        {
            entry.ManagedBy(_parent ?? this);
        }

        public async Task<IServiceManager> GetServiceAsync(string uri)
        {
            // Children are awaited one at a time in list order, so an earlier child's answer wins
            // and later children are not asked.
            for (int c = 0; c < Count; c++)
            {
                var result = await this[c].GetServiceAsync(uri);
                if (result != null)
                    return result;
            }
            return null;
        }

        public ComponentUpdate HasServiceChanged(IService instance, DateTime lastReviewed)
        {
            // Starts at Missing, so an empty group, or one where no child gives an answer that
            // changes it, reports the service as missing.
            var result = ComponentUpdate.Missing;
            for (int c = 0; c < Count; c++)
            {
                var local = this[c].HasServiceChanged(instance, lastReviewed);
                // Critical short-circuits: later children are not consulted and their verdicts
                // cannot lower it.
                if (local == ComponentUpdate.Critical)
                    return ComponentUpdate.Critical;

                result = UpdatePendingChange(result, local);
            }
            return result;
        }

        public ComponentUpdate HasServiceVersionChanged(IServiceVersion instance, DateTime lastReviewed)
        {
            var result = ComponentUpdate.Missing;
            for (int c = 0; c < Count; c++)
            {
                var local = this[c].HasServiceVersionChanged(instance, lastReviewed);
                if (local == ComponentUpdate.Critical)
                    return ComponentUpdate.Critical;

                result = UpdatePendingChange(result, local);
            }
            return result;
        }

        public async Task<IServiceHostManager> GetCurrentSystemAsync()
        {
            // The collection receives the root as its discovery but is filled from this group; a
            // null Uri means the current system rather than a named host.
            var result = new ServiceHostManagerCollection() { Discovery = _parent ?? this, Uri = null };
            await result.Setup(this);
            return result;
        }

        public async Task<IServiceHostManager> GetHostAsync(string uri)
        {
            // Same as GetCurrentSystemAsync, but limited to the host with the given uri.
            var result = new ServiceHostManagerCollection() { Discovery = _parent ?? this, Uri = uri };
            await result.Setup(this);
            return result;
        }
        
        public ComponentUpdate HasHostChanged(IServiceHost instance, DateTime lastReviewed)
        {
            var result = ComponentUpdate.Missing;
            for (int c = 0; c < Count; c++)
            {
                var local = this[c].HasHostChanged(instance, lastReviewed);
                if (local == ComponentUpdate.Critical)
                    return ComponentUpdate.Critical;

                result = UpdatePendingChange(result, local);
            }
            return result;
        }

        /// <summary>
        /// A null version is forwarded as is; each child decides what an unversioned lookup means.
        /// </summary>
        public async Task<IServiceEndpointManager> GetEndpointAsync(string service, string version = null)
        {
            for(int c = 0; c < Count; c++)
            {
                var result = await this[c].GetEndpointAsync(service, version);
                if (result != null)
                    return result;
            }
            return null;
        }

        public async Task<IServiceEndpointManager> GetHostEndpointAsync(string host, string service, string version = null)
        {
            for (int c = 0; c < Count; c++)
            {
                var result = await this[c].GetHostEndpointAsync(host, service, version);
                if (result != null)
                    return result;
            }
            return null;
        }

        public ComponentUpdate HasEndpointChanged(IServiceEndpoint instance, DateTime lastReviewed)
        {
            var result = ComponentUpdate.Missing;
            for (int c = 0; c < Count; c++)
            {
                var local = this[c].HasEndpointChanged(instance, lastReviewed);
                if (local == ComponentUpdate.Critical)
                    return ComponentUpdate.Critical;

                result = UpdatePendingChange(result, local);
            }
            return result;
        }

        /// <summary>
        /// Returns the first child's manager for this service and division number.
        /// </summary>
        public async Task<IServiceEndpointManager> GetDivisionAsync(string service, int division)
        {
            for (int c = 0; c < Count; c++)
            {
                var result = await this[c].GetDivisionAsync(service, division);
                if (result != null)
                    return result;
            }
            return null;
        }

        public async Task<IServiceEndpointManager> GetDefaultDivisionAsync(string service, string host)
        {
            for (int c = 0; c < Count; c++)
            {
                var result = await this[c].GetDefaultDivisionAsync(service, host);
                if (result != null)
                    return result;
            }
            return null;
        }

        public ComponentUpdate HasReplicationPolicyChanged(IReplicationPolicy instance, DateTime lastReviewed)
        {
            var result = ComponentUpdate.Missing;
            for (int c = 0; c < Count; c++)
            {
                var local = this[c].HasReplicationPolicyChanged(instance, lastReviewed);
                if (local == ComponentUpdate.Critical)
                    return ComponentUpdate.Critical;

                result = UpdatePendingChange(result, local);
            }
            return result;
        }

        /// <summary>
        /// Uses the same Missing-start and Critical-short-circuit merge as the other change
        /// queries.
        /// </summary>
        public ComponentUpdate HasReplicationScopeChanged(IReplicationScope instance, DateTime lastReviewed)
        {
            var result = ComponentUpdate.Missing;
            for (int c = 0; c < Count; c++)
            {
                var local = this[c].HasReplicationScopeChanged(instance, lastReviewed);
                if (local == ComponentUpdate.Critical)
                    return ComponentUpdate.Critical;

                result = UpdatePendingChange(result, local);
            }
            return result;
        }
    }
}
