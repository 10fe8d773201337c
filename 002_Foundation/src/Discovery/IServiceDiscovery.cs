/*
 * Root contract for locating services, hosts, endpoints and divisions asynchronously, each
 * returned as a manager object, plus HasXChanged checks that compare a component against a
 * last-reviewed time and return a ComponentUpdate. Deserialization chooses the implementation from
 * the "type" field, defaulting to UnknownServiceDiscovery. Lock returns an ILockRemovalToken and
 * IsLocked reports the lock state; ManagedBy attaches a parent discovery.
 */
using Foundation.Configuration;
using Foundation.Serialization;
using System;
using System.Threading.Tasks;

namespace Foundation.Discovery {
    [DataObject(DefaultType = typeof(UnknownServiceDiscovery),TypeField = "type")]
    public interface IServiceDiscovery
    {
        bool IsLocked { get; }
        ILockRemovalToken Lock();
        void ManagedBy(IServiceDiscovery parent);
        IConfigurationManager Configuration { get; set; }
        Task<IServiceManager> GetServiceAsync(string uri);
        ComponentUpdate HasServiceChanged(IService instance,DateTime lastReviewed);
        ComponentUpdate HasServiceVersionChanged(IServiceVersion instance,DateTime lastReviewed);
        Task<IServiceHostManager> GetCurrentSystemAsync();
        Task<IServiceHostManager> GetHostAsync(string uri);
        ComponentUpdate HasHostChanged(IServiceHost instance,DateTime lastReviewed);
        Task<IServiceEndpointManager> GetEndpointAsync(string service,string version=null);
        Task<IServiceEndpointManager> GetHostEndpointAsync(string host,string service,string version=null);
        ComponentUpdate HasEndpointChanged(IServiceEndpoint instance,DateTime lastReviewed);
        /// <summary>
        /// A division is addressed either by its number for a service or as the default division of
        /// a service on a named host.
        /// </summary>
        Task<IServiceEndpointManager> GetDivisionAsync(string service,int division);
        Task<IServiceEndpointManager> GetDefaultDivisionAsync(string service,string host);
        ComponentUpdate HasReplicationPolicyChanged(IReplicationPolicy instance,DateTime lastReviewed);
        ComponentUpdate HasReplicationScopeChanged(IReplicationScope instance,DateTime lastReviewed);
    }
}
