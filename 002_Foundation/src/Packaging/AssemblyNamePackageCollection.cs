/*
 * Registers packages by assembly display name and loads them on demand. AssemblyNamePackageManager
 * owns a ServicePackageSource and hands it to an AssemblyNamePackageCollection. Names given to
 * Load are registered at once. Names that arrive through deserialization are queued and registered
 * only when the manager next looks up a package or type. Each registered name gets an
 * AssemblyNameLoader, which resolves the assembly through whichever load context asks and
 * remembers the result for each context.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using Foundation.Configuration;
using Foundation.Serialization;

namespace Foundation.Packaging
{
    public class AssemblyNameLoader : IPackageAssemblyLoader
    {
        /// <summary>
        /// Holds one assembly per load context. Because of GetOrAdd, a second request from the same
        /// context returns the first result instead of resolving the name again.
        /// </summary>
        ConcurrentDictionary<IAssemblyLoadContext, Assembly> _loaded = new ConcurrentDictionary<IAssemblyLoadContext, Assembly>();

        public AssemblyNameLoader(AssemblyName name)
        {
            Name = name;
        }

        public AssemblyName Name { get; private set; }

        public IReadOnlyList<Assembly> LoadAssemblies(IAssemblyLoadContext context)
        {
            var assembly = _loaded.GetOrAdd(context, LoadAssembly);
            return new Assembly[] { assembly };
        }

        private Assembly LoadAssembly(IAssemblyLoadContext context)
        {
            return context.LoadFromAssemblyName(Name);
        }
    }

    public class AssemblyNamePackageCollection : ICustomCollectionSerialization
    {
        private ServicePackageSource _manager;
        private HashSet<string> _names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Names queued by deserialization and not yet registered; LoadPending drains it.
        /// </summary>
        private HashSet<string> _pending = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private object _syncRoot = new object();


        public AssemblyNamePackageCollection()
        {
        }

        public AssemblyNamePackageCollection(ServicePackageSource manager)
        {
            ForPackageManager(manager);
        }

        internal void ForPackageManager(ServicePackageSource manager)
        {
            _manager = manager;
        }

        /// <summary>
        /// ForPackageManager must have run first, because _manager is dereferenced here and the
        /// parameterless constructor leaves it unset.
        /// </summary>
        public void Load(string name)
        {
            if (_manager.IsLocked)
                throw LockRemovalManager.BuildLockedException();

            LoadInternal(name);
        }

        private void LoadInternal(string name)
        {
            if (String.IsNullOrEmpty(name))
                return;

            if (_names.Contains(name))
                return;

            var assemblyName = new AssemblyName(name);
            var loader = new AssemblyNameLoader(assemblyName);
            _manager.Add(loader, assemblyName.Name, assemblyName.Version?.ToString());
            // The name is recorded only after Add returns, so if Add throws, the name can be tried
            // again.
            _names.Add(name);
        }

        /// <summary>
        /// Queued names are registered through LoadInternal rather than Load, so the lock check is
        /// skipped for them. The count is checked again inside the lock because another caller may
        /// have drained the queue in the meantime.
        /// </summary>
        internal void LoadPending()
        {
            if (_pending.Count == 0)
                return;

            lock (_syncRoot)
            {
                if (_pending.Count > 0)
                {
                    foreach (var item in _pending)
                        LoadInternal(item);

                    _pending.Clear();
                }
            }
        }

        void ICollectionDeserialization.AppendFromDeserialization(MapDeserializationOptions options, object item)
        {
            if (item is string value)
                _pending.Add(value);
        }

        /// <summary>
        /// Only registered names are written. Entries still in _pending are not written until a
        /// lookup flushes them.
        /// </summary>
        IEnumerable<object> ICollectionSerialization.GetSerializedElements(ISerializationTypeResolver typeResolver)
        {
            foreach (var item in _names)
                yield return item;
        }
    }

    [DataObject("assembly_name", TypeField = "type")]
    public class AssemblyNamePackageManager : IServicePackageManager
    {
        private ServicePackageSource _packages = new ServicePackageSource();
        private AssemblyNamePackageCollection _loader;

        public bool IsLocked
        {
            get { return _packages.IsLocked; }
        }

        public IConfigurationManager Configuration
        {
            get
            {
                return _packages.Configuration;
            }
            set
            {
                _packages.Configuration = value;
            }
        }

        [DataProperty("load")]
        public AssemblyNamePackageCollection AssemblyNames
        {
            // Created lazily and bound to _packages. Assigning null through the setter simply
            // leads to a fresh collection on the next read.
            get
            {
                if (_loader == null)
                    _loader = new AssemblyNamePackageCollection(_packages);
                return _loader;
            }
            set
            {
                // The manager is attached to the new value.
                value?.ForPackageManager(_packages);
                _loader = value;
            }
        }

        public void ManagedBy(IServicePackageManager parent)
        {
            _packages.ManagedBy(parent);
        }

        public virtual void AssignDefaultContext(IAssemblyLoadContext context)
        {
            _packages.AssignDefaultContext(context);
        }

        public virtual IServicePackage LoadPackage(IAssemblyLoadContext context, string name, string version = null)
        {
            // Each lookup first flushes the names queued by deserialization so that the source can
            // see them. HasPackageChanged, Lock and the other delegating members skip this step.
            AssemblyNames.LoadPending();
            return _packages.LoadPackage(context, name, version);
        }

        public virtual async Task<IServicePackage> LoadPackageAsync(IAssemblyLoadContext context, string name, string version = null)
        {
            AssemblyNames.LoadPending();
            return await _packages.LoadPackageAsync(context, name, version);
        }

        public virtual bool TryLoadPackage(IAssemblyLoadContext context, string name, out IServicePackage package)
        {
            AssemblyNames.LoadPending();
            return _packages.TryLoadPackage(context, name, out package);
        }

        public virtual bool TryLoadPackage(IAssemblyLoadContext context, string name, string version, out IServicePackage package)
        {
            AssemblyNames.LoadPending();
            return _packages.TryLoadPackage(context, name, version, out package);
        }

        public virtual async Task<Try<IServicePackage>> TryLoadPackageAsync(IAssemblyLoadContext context, string name, string version = null)
        {
            AssemblyNames.LoadPending();
            return await _packages.TryLoadPackageAsync(context, name, version);
        }

        public virtual ComponentUpdate HasPackageChanged(IServicePackage package, DateTime lastReviewed)
        {
            return _packages.HasPackageChanged(package, lastReviewed);
        }

        public IEnumerable<Type> GetTypes(IAssemblyLoadContext context, string typeName, string package = null, string version = null)
        {
            AssemblyNames.LoadPending();
            return _packages.GetTypes(context, typeName, package, version);
        }

        public virtual ILockRemovalToken Lock()
        {
            return _packages.Lock();
        }
    }
}
