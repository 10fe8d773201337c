/*
 * Exposes a service discovery and loads a service's packages into an IDependencyType,
 * synchronously or asynchronously, with an optional version.
 */
using System.Threading.Tasks;

namespace Foundation.Discovery {
    public interface IDiscoveryLoadContext
    {
        IServiceDiscovery Discovery { get; }
        IDependencyType LoadPackages(string service,string version=null);
        Task<IDependencyType> LoadPackagesAsync(string service,string version=null);
    }
}
