/*
 * Wraps one package version by holding the load context and the loader chosen for that version. It
 * loads the package's assembly on first use and turns type names found in it into dependency
 * types. Name and Version are set by whoever creates it, and both type lookups go through the
 * cached GetPackageAssembly; type names are matched without regard to case.
 */
using Foundation.Collections;
using Foundation.Configuration;
using Foundation.Discovery;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;

namespace Foundation.Packaging
{
    public class ServicePackage : IServicePackage
    {
        private Assembly _loaded;

        public ServicePackage(IAssemblyLoadContext context, IPackageAssemblyLoader loader)
        {
            AssemblyContext = context;
            PackageLoader = loader;
        }

        public string Name { get; set; }
        public string Version { get; set; }
        public IAssemblyLoadContext AssemblyContext { get; private set; }
        public IPackageAssemblyLoader PackageLoader { get; private set; }

        public Assembly GetPackageAssembly()
        {
            // Keeps the last non-null assembly the loader returns, so [A, null, B] gives B. The
            // cache is filled only when one is non-null; if all are null, the loader runs again on
            // the next call.
            if (_loaded == null)
            {
                foreach (var asm in PackageLoader.LoadAssemblies(AssemblyContext))
                    _loaded = asm ?? _loaded;
            }
            return _loaded;
        }
        
        public IEnumerable<Assembly> ListIncludedAssemblies()
        {
            yield return GetPackageAssembly();
        }

        public virtual IDependencyType GetType(string typeName, Action<object> setup = null)
        {
            var asm = GetPackageAssembly();
            var t = asm.GetType(typeName, true, true);

            if (t != null)
                return new DependencyType(t, setup);

            return null;
        }
        public virtual bool TryGetType(string typeName, out IDependencyType result, Action<object> setup = null)
        {
            var asm = GetPackageAssembly();
            var t = asm?.GetType(typeName, false, true);

            if (t != null)
            {
                result = new DependencyType(t, setup);
                return true;
            }

            result = null;
            return false;
        }
    }
}
