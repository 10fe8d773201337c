/*
 * Holds packages registered in memory, keyed by name without regard to case. Each name owns a
 * version manager that maps version strings to assembly loaders. The Add methods register loaders,
 * either from an assembly name or directly, and decide which loader a name uses when no version is
 * asked for. Lookups read from that map and build a new package object on each call. Locking
 * blocks further changes, and Configuration falls back to the parent set through ManagedBy.
 */
using Foundation.Configuration;
using Foundation.Discovery;
using Foundation.Serialization;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace Foundation.Packaging
{
    [DataObject("package_source", TypeField = "type")]
    public class ServicePackageSource : IServicePackageManager
    {
        private Dictionary<string, ServicePackageVersionManager> _packages = new Dictionary<string, ServicePackageVersionManager>(StringComparer.OrdinalIgnoreCase);
        private IConfigurationManager _configuration;
        private IAssemblyLoadContext _loadContext;
        private LockRemovalManager _lockManager;
        private IServicePackageManager _parent;
        private readonly object _syncRoot = new object();

        /// <summary>
        /// False until Lock has created the lock manager and that manager reports itself locked.
        /// </summary>
        public bool IsLocked => _lockManager?.IsLocked == true;

        public IConfigurationManager Configuration
        {
            get => _configuration ?? _parent.Configuration;
            set
            {
                if (IsLocked)
                    throw LockRemovalManager.BuildLockedException();

                _configuration = value;
            }
        }
        public IAssemblyLoadContext AssemblyContext
        {
            get => _loadContext;
            protected set
            {
                if (IsLocked)
                    throw LockRemovalManager.BuildLockedException();

                _loadContext = value;
            }
        }

        /// <summary>
        /// Creates the lock manager once under _syncRoot, so concurrent first calls share one
        /// manager, then issues a token from it.
        /// </summary>
        public virtual ILockRemovalToken Lock()
        {
            lock (_syncRoot)
            {
                if (_lockManager == null)
                    _lockManager = new LockRemovalManager();
            }

            return _lockManager.IssueToken(false);
        }

        public virtual void ManagedBy(IServicePackageManager parent)
        {
            if (IsLocked)
                throw LockRemovalManager.BuildLockedException();

            _parent = parent;
        }


        public virtual void AssignDefaultContext(IAssemblyLoadContext context)
        {
            // Goes through the AssemblyContext setter, so this throws once the source is locked.
            AssemblyContext = context;
        }

        protected virtual IAssemblyLoadContext GetDefaultContext()
        {
            return _loadContext ?? AssemblyLoadContext.Default;
        }

        public virtual IServicePackage LoadPackage(IAssemblyLoadContext context, string name, string version = null)
        {
            if (!String.IsNullOrWhiteSpace(name)
                && _packages.TryGetValue(name, out var versionMgr))
            {
                // A null version picks the name's default loader. The returned package takes the
                // requested name, so its case matches the caller's, and it takes the requested
                // version string, which stays null when the default was used.
                var package = versionMgr.GetPackage(context, version);
                if (package != null)
                    package.Name = name;
                return package;
            }

            return null;
        }
        public virtual Task<IServicePackage> LoadPackageAsync(IAssemblyLoadContext context, string name, string version = null)
        {
            // Runs synchronously and wraps the result in a completed task.
            return Task.FromResult(LoadPackage(context, name, version));
        }

        public virtual bool TryLoadPackage(IAssemblyLoadContext context, string name, out IServicePackage package)
        {
            return TryLoadPackage(context, name, (string)null, out package);
        }
        public virtual bool TryLoadPackage(IAssemblyLoadContext context, string name, string version, out IServicePackage package)
        {
            if (!String.IsNullOrWhiteSpace(name)
                && _packages.TryGetValue(name, out var versionMgr)
                && versionMgr.TryGetPackage(context, version, out var package2))
            {
                package2.Name = name;
                package = package2;
                return true;
            }

            package = null;
            return false;
        }
        public virtual Task<Try<IServicePackage>> TryLoadPackageAsync(IAssemblyLoadContext context, string name, string version = null)
        {
            if (TryLoadPackage(context, name, version, out var package))
                return Task.FromResult(new Try<IServicePackage>(true, package));

            return Task.FromResult(Try<IServicePackage>.Failed);
        }

        public virtual ComponentUpdate HasPackageChanged(IServicePackage package, DateTime lastReviewed)
        {
            if (package == null)
                return ComponentUpdate.Missing;

            var name = package.Name;
            var version = package.Version;

            // Only checks that the package's name and version still resolve here. lastReviewed is
            // not used and no context is passed, so the answer is None or Missing, never Available
            // or Critical.
            if (!String.IsNullOrWhiteSpace(name)
                && _packages.TryGetValue(name, out var versionMgr)
                && versionMgr.TryGetPackage(null, version, out var localPack))
            {
                return ComponentUpdate.None;
            }

            return ComponentUpdate.Missing;
        }

        /// <summary>
        /// With a package name, only that package is searched, and an unknown name gives an empty
        /// list. With no name, every package is searched lazily.
        /// </summary>
        public IEnumerable<Type> GetTypes(IAssemblyLoadContext context, string typeName, string package = null, string version = null)
        {
            if (!String.IsNullOrWhiteSpace(package))
            {
                if (_packages.TryGetValue(package, out var versions))
                    return versions.GetTypes(context, typeName, version);

                return new List<Type>(0);
            }

            return GetTypesFromAny(context, typeName, version);
        }
        private IEnumerable<Type> GetTypesFromAny(IAssemblyLoadContext context, string typeName, string version)
        {
            foreach (var package in _packages)
            {
                var types = package.Value.GetTypes(context, typeName, version);
                if (types != null)
                {
                    foreach (var type in types)
                        yield return type;
                }
            }
        }

        public void AddCurrent(string name = null, string version = null, bool? isDefault = null)
        {
            // GetCallingAssembly gives the assembly that holds the method calling AddCurrent, so
            // the caller's own assembly is registered.
            this.Add(Assembly.GetCallingAssembly().GetName(), name, version, isDefault);
        }
        
        public void AddEntry(string name = null, string version = null, bool? isDefault = null)
        {
            this.Add(Assembly.GetEntryAssembly().GetName(), name, version, isDefault);
        }

        public void Add(AssemblyName assembly, string name = null, string version = null, bool? isDefault = null)
        {
            if (String.IsNullOrWhiteSpace(name))
                name = assembly.Name;
            if (String.IsNullOrWhiteSpace(version))
                version = assembly.Version.ToString();

            var loader = new AssemblyNameLoader(assembly);

            this.Add(loader, name, version, isDefault);
        }

        public void Add(IPackageAssemblyLoader loader, string name, string version, bool? isDefault = null)
        {
            if (IsLocked)
                throw LockRemovalManager.BuildLockedException();

            // Names and versions are trimmed before they are stored. A null name or version throws
            // at Trim.
            name = name.Trim();

            bool firstAdd;
            ServicePackageVersionManager pkgMgr;
            if (_packages.TryGetValue(name, out pkgMgr))
            {
                firstAdd = false;
            }
            else
            {
                firstAdd = true;
                pkgMgr = new ServicePackageVersionManager();
                _packages.Add(name, pkgMgr);
            }

            // The first loader added for a name becomes its default unless isDefault is false.
            // Later loaders replace the default only when isDefault is true. For example, adding
            // 1.0 and then 2.0 with isDefault unset keeps 1.0 as the default.
            if (isDefault.GetValueOrDefault(firstAdd))
                pkgMgr.Default = loader;

            pkgMgr.Add(version.Trim(), loader);
        }
    }
}
