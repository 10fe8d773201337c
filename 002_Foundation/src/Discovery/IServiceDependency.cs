/*
 * Loads a service's packages into an IDependencyType, either from a package load context or from a
 * package manager plus an assembly load context; each form takes an optional Action<object> setup
 * callback.
 */
using System;
using System.Threading.Tasks;
using Foundation.Packaging;

namespace Foundation.Discovery {
    public interface IServiceDependency
    {
        Task<IDependencyType> LoadPackagesAsync(IPackageLoadContext context,Action<object> setup=null);
        Task<IDependencyType> LoadPackagesAsync(IServicePackageManager packages,IAssemblyLoadContext context,Action<object> setup=null);
        IServiceDependency Copy();
    }
}
