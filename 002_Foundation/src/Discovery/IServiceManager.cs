/*
 * Manager for one service: besides change checks, it resolves that service's endpoints as the
 * default endpoint, the endpoint on a given host, a numbered division, or a host's default
 * division; the version is optional.
 */
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;

namespace Foundation.Discovery {
    public interface IServiceManager
    {
        IService Service { get; }
        ComponentUpdate HasChanged();
        Task<IServiceManager> GetChangesAsync();
        Task<IServiceEndpointManager> GetDefaultEndpointAsync(string version=null);
        Task<IServiceEndpointManager> GetEndpointAsync(string host,string version=null);
        Task<IServiceEndpointManager> GetDivisionAsync(int id);
        Task<IServiceEndpointManager> GetDefaultDivisionAsync(string host);
    }
}
