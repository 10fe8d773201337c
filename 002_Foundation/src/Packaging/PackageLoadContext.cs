/*
 * Gives callers a package-loading entry point with a fixed load context and package manager, so
 * each call needs only a name, version or type name. Every method forwards to Packages and adds
 * AssemblyContext. The shared Default instance and the per-async-flow Local slot let code pick a
 * context without passing one around.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Foundation.Packaging
{
    public class PackageLoadContext : IPackageLoadContext
    {
        /// <summary>
        /// Built by the private constructor, so both fields stay null. Every call then falls back
        /// to the global defaults, read when the call is made rather than when this instance is
        /// built.
        /// </summary>
        public static readonly IPackageLoadContext Default = new PackageLoadContext();
        private readonly IAssemblyLoadContext _loadContext;
        private readonly IServicePackageManager _packages;
        /// <summary>
        /// AsyncLocal keeps a separate value for each async flow. A value set inside an awaited
        /// method is seen by that flow's continuations but does not flow back to the caller.
        /// </summary>
        private static AsyncLocal<IPackageLoadContext> _asyncLocal = new AsyncLocal<IPackageLoadContext>();
        public static IPackageLoadContext Local
        {
            get => _asyncLocal.Value;
            set => _asyncLocal.Value = value;
        }

        private PackageLoadContext() { }
        public PackageLoadContext(IServicePackageManager packages, IAssemblyLoadContext loadContext)
        {
            _loadContext = loadContext;
            _packages = packages;
        }

        public IAssemblyLoadContext AssemblyContext => _loadContext ?? AssemblyLoadContext.Default;

        public IServicePackageManager Packages => _packages ?? ServicePackageManager.Default;

        public IServicePackage LoadPackage(string name, string version = null) => Packages.LoadPackage(AssemblyContext, name, version);
        public Task<IServicePackage> LoadPackageAsync(string name, string version = null) => Packages.LoadPackageAsync(AssemblyContext, name, version);

        public bool TryLoadPackage(string name, out IServicePackage package) => Packages.TryLoadPackage(AssemblyContext, name, out package);
        public bool TryLoadPackage(string name, string version, out IServicePackage package) => Packages.TryLoadPackage(AssemblyContext, name, version, out package);
        public Task<Try<IServicePackage>> TryLoadPackageAsync(string name, string version = null) => Packages.TryLoadPackageAsync(AssemblyContext, name, version);

        public IEnumerable<Type> GetTypes(string typeName, string package = null, string version = null) => Packages.GetTypes(AssemblyContext, typeName, package, version);
    }
}
