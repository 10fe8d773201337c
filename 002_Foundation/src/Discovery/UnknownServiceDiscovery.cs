/*
 * A discovery provider registered under the data name unknown, which can be loaded but not used.
 * Change queries answer ComponentUpdate.Missing and the property getters answer null. Every
 * lookup, every property setter and ManagedBy throw a NotImplementedException saying an unknown
 * provider was met while loading the configuration.
 */
using Foundation.Configuration;
using Foundation.Packaging;
using Foundation.Serialization;
using System;
using System.Threading.Tasks;

namespace Foundation.Discovery
{
    [DataObject("unknown")]
    public class UnknownServiceDiscovery : IServiceDiscovery
    {
        private static Exception BuildUnknownException()
        {
            return new NotImplementedException("A unknown service discovery provider was encountered while loading the configuration.");
        }

        /// <summary>
        /// Never locked. Lock hands out no token, so callers that lock it receive null and have
        /// nothing to release.
        /// </summary>
        public bool IsLocked => false;

        public ILockRemovalToken Lock()
        {
            return null;
        }

        public void ManagedBy(IServiceDiscovery parent)
        {
            throw BuildUnknownException();
        }

        /// <summary>
        /// Reading Packages or Configuration gives null; assigning either one throws.
        /// </summary>
        public IServicePackageManager Packages { get => null; set { throw BuildUnknownException(); } }
        public IConfigurationManager Configuration { get => null; set { throw BuildUnknownException(); } }

        public Task<IServiceManager> GetServiceAsync(string uri)
        {
            throw BuildUnknownException();
        }

        /// <summary>
        /// Answers Missing without throwing, as every change check here does.
        /// </summary>
        public ComponentUpdate HasServiceChanged(IService instance, DateTime lastReviewed)
        {
            return ComponentUpdate.Missing;
        }

        public ComponentUpdate HasServiceVersionChanged(IServiceVersion instance, DateTime lastReviewed)
        {
            return ComponentUpdate.Missing;
        }

        /// <summary>
        /// Lookups throw instead of returning null, so a caller fails at its first request.
        /// </summary>
        public Task<IServiceHostManager> GetCurrentSystemAsync()
        {
            throw BuildUnknownException();
        }

        public Task<IServiceHostManager> GetHostAsync(string uri)
        {
            throw BuildUnknownException();
        }

        public ComponentUpdate HasHostChanged(IServiceHost instance, DateTime lastReviewed)
        {
            return ComponentUpdate.Missing;
        }

        public Task<IServiceEndpointManager> GetEndpointAsync(string service, string version = null)
        {
            throw BuildUnknownException();
        }

        public Task<IServiceEndpointManager> GetHostEndpointAsync(string host, string service, string version = null)
        {
            throw BuildUnknownException();
        }

        public ComponentUpdate HasEndpointChanged(IServiceEndpoint instance, DateTime lastReviewed)
        {
            return ComponentUpdate.Missing;
        }

        public Task<IServiceEndpointManager> GetDivisionAsync(string service, int division)
        {
            throw BuildUnknownException();
        }

        public Task<IServiceEndpointManager> GetDefaultDivisionAsync(string service, string host)
        {
            throw BuildUnknownException();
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
