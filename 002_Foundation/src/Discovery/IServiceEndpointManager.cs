/*
 * Wraps one endpoint: checks it for changes, returns a new manager from GetChangesAsync, loads the
 * endpoint's packages into an IDependencyType, and applies setup to a created instance through
 * SetupInstance.
 */
using System.Threading.Tasks;
using Foundation.Packaging;

namespace Foundation.Discovery {
    public interface IServiceEndpointManager
    {
        IServiceEndpoint Endpoint { get; }
        ComponentUpdate HasChanged();
        Task<IServiceEndpointManager> GetChangesAsync();
        Task<IDependencyType> LoadPackagesAsync(IPackageLoadContext context);
        Task<IDependencyType> LoadPackagesAsync(IServicePackageManager packages,IAssemblyLoadContext context);
        void SetupInstance(object instance);
    }
}
