/*
 * Manager for one host: change checks, a new manager from GetChangesAsync, and endpoint lookups
 * scoped to this host by service and version or by division.
 */
using System.Threading.Tasks;

namespace Foundation.Discovery {
    public interface IServiceHostManager
    {
        IServiceHost Host { get; }
        ComponentUpdate HasChanged();
        Task<IServiceHostManager> GetChangesAsync();
        Task<IServiceEndpointManager> GetEndpointAsync(string service,string version=null);
        Task<IServiceEndpointManager> GetDefaultDivisionAsync(string service);
        Task<IServiceEndpointManager> GetDivisionAsync(string service,int division);
    }
}
