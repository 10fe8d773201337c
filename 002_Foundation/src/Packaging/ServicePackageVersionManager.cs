/*
 * Keeps the loaders registered for one package name, keyed by version string without regard to
 * case, plus a default loader. GetPackage and TryGetPackage turn a version request into a new
 * ServicePackage around the matching loader. GetTypes searches the assemblies that the loaders
 * produce for a type name.
 */
using System;
using System.Collections.Generic;

namespace Foundation.Packaging
{
    internal class ServicePackageVersionManager
    {
        private Dictionary<string, IPackageAssemblyLoader> _versions = new Dictionary<string, IPackageAssemblyLoader>(StringComparer.OrdinalIgnoreCase);

        internal IPackageAssemblyLoader Default { get; set; }

        public ServicePackage GetPackage(IAssemblyLoadContext context, string version)
        {
            IPackageAssemblyLoader loader;

            // A blank version falls back to Default; otherwise the trimmed version must be a key.
            // The package records the version as it was passed, untrimmed.
            if (String.IsNullOrWhiteSpace(version))
            {
                loader = Default;
                if (loader == null)
                    return null;
            }
            else if (!_versions.TryGetValue(version.Trim(), out loader))
            {
                return null;
            }
            return new ServicePackage(context, loader) { Version = version };
        }
        public bool TryGetPackage(IAssemblyLoadContext context, string version, out ServicePackage package)
        {
            IPackageAssemblyLoader loader;

            if (String.IsNullOrWhiteSpace(version))
            {
                loader = Default;
                if (loader == null)
                {
                    package = null;
                    return false;
                }
            }
            else if (!_versions.TryGetValue(version.Trim(), out loader))
            {
                package = null;
                return false;
            }

            package = new ServicePackage(context, loader) { Version = version };
            return true;
        }

        /// <summary>
        /// Replaces any loader already stored under the same version, so the version added last
        /// wins.
        /// </summary>
        public void Add(string version, IPackageAssemblyLoader loader)
        {
            if (!_versions.ContainsKey(version))
                _versions.Add(version, loader);
            else
                _versions[version] = loader;
        }

        public IEnumerable<Type> GetTypes(IAssemblyLoadContext context, string typeName, string version = null)
        {
            // A given version is matched exactly as passed, without trimming, and an unknown
            // version gives an empty list. With no version, every version's loader is searched.
            if (!string.IsNullOrWhiteSpace(version))
            {
                if (_versions.TryGetValue(version, out var loader))
                    return GetTypes(context, loader, typeName);

                return new List<Type>(0);
            }

            return GetTypesFromAny(context, typeName);
        }
        private IEnumerable<Type> GetTypesFromAny(IAssemblyLoadContext context, string typeName)
        {
            foreach (var item in _versions)
            {
                var types = GetTypes(context, item.Value, typeName);
                if (types != null)
                {
                    foreach (var type in types)
                        yield return type;
                }
            }
        }
        /// <summary>
        /// Each call runs the loader again and checks each returned assembly for the type. The
        /// match ignores case and returns nothing instead of throwing on a miss. A null or empty
        /// assembly list yields no types.
        /// </summary>
        private IEnumerable<Type> GetTypes(IAssemblyLoadContext context, IPackageAssemblyLoader version, string typeName)
        {
            var dependencies = version.LoadAssemblies(context);
            if (dependencies != null)
            {
                if (dependencies.Count == 0)
                    yield break;
                
                foreach (var dependency in dependencies)
                {
                    var type = dependency.GetType(typeName, false, true);
                    if (type != null)
                        yield return type;
                }
            }
        }
    }
}
