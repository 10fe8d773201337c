/*
 * Names a dependency by package, version and type name, and turns it into a loaded type. Both load
 * paths fetch the package asynchronously and then go through BuildDependency, which rejects a
 * missing package and resolves the type. The optional setup callback is passed to the package
 * along with the type name.
 */
using Foundation.Packaging;
using Foundation.Serialization;
using System;
using System.Threading.Tasks;

namespace Foundation.Discovery
{
    public class ServiceDependency : IServiceDependency
    {
        public string Package { get; set; }
        public string Version { get; set; }
        public string TypeName { get; set; }

        public async Task<IDependencyType> LoadPackagesAsync(IPackageLoadContext context, Action<object> setup = null)
        {
            // Loads through a package load context that is given the name and version directly.
            var package = await context.LoadPackageAsync(Package, Version);
            return BuildDependency(package, setup);
        }

        public async Task<IDependencyType> LoadPackagesAsync(IServicePackageManager packages, IAssemblyLoadContext context, Action<object> setup = null)
        {
            // Loads through a separate package manager into the given assembly load context.
            var package = await packages.LoadPackageAsync(context, Package, Version);
            return BuildDependency(package, setup);
        }

        private IDependencyType BuildDependency(IServicePackage package, Action<object> setup)
        {
            // A null package is turned into an ArgumentException that names the requested package
            // and version.
            if (package == null)
                throw new ArgumentException("Unable to load the package of name [" + Package + "] and version [" + Version + "]");

            // The setup callback, which may be null, goes to the package together with the type
            // name.
            return package.GetType(TypeName, setup);
        }

        public virtual IServiceDependency Copy()
        {
            // A shallow copy, since all three members are strings.
            return new ServiceDependency() { Package = Package, Version = Version, TypeName = TypeName };
        }
    }
}
