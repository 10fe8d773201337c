/*
 * Registers packages from assembly files on disk and loads them on demand. FileBasedPackageManager
 * owns a ServicePackageSource and a FileBasedPackageCollection bound to it. Paths passed to Load
 * are resolved and registered at once, while paths from deserialization wait in a queue until the
 * manager's next package or type lookup. Each registered file gets a FileBasePackageLoader, which
 * loads it by path into whichever load context asks and keeps one result per context. The
 * manager's BasePath is stored on the collection and is used when paths are resolved.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using System.Threading.Tasks;
using Foundation.Configuration;
using Foundation.Serialization;

namespace Foundation.Packaging
{
    public class FileBasePackageLoader : IPackageAssemblyLoader
    {
        /// <summary>
        /// Keyed by load context, so the same file yields one Assembly per context. GetOrAdd avoids
        /// loading the file again on repeat calls from that context.
        /// </summary>
        ConcurrentDictionary<IAssemblyLoadContext, Assembly> _loaded = new ConcurrentDictionary<IAssemblyLoadContext, Assembly>();

        public FileBasePackageLoader(string path, AssemblyName name = null)
        {
            Path = path;
            // LoadAssembly uses only Path; Name is not consulted there.
            Name = name;
        }

        public AssemblyName Name { get; private set; }
        public string Path { get; private set; }

        public IReadOnlyList<Assembly> LoadAssemblies(IAssemblyLoadContext context)
        {
            var assembly = _loaded.GetOrAdd(context, LoadAssembly);
            return new Assembly[] { assembly };
        }

        private Assembly LoadAssembly(IAssemblyLoadContext context)
        {
            return context.LoadFromAssemblyPath(Path);
        }
    }

    public class FileBasedPackageCollection : ICustomCollectionSerialization
    {
        private ServicePackageSource _manager;
        /// <summary>
        /// Resolved paths already registered, compared case-insensitively, so two inputs that
        /// resolve to the same path are registered only once.
        /// </summary>
        private HashSet<string> _files = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private HashSet<string> _pending = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private object _syncRoot = new object();

        public FileBasedPackageCollection()
        {
        }

        public FileBasedPackageCollection(ServicePackageSource manager)
        {
            ForPackageManager(manager);
        }

        /// <summary>
        /// Read each time a path is resolved. For queued paths, the value in effect at the next
        /// lookup is the one that counts, not the value at deserialization time.
        /// </summary>
        public string BasePath { get; set; }

        internal void ForPackageManager(ServicePackageSource manager)
        {
            _manager = manager;
        }

        public void Load(string location)
        {
            if (_manager.IsLocked)
                throw LockRemovalManager.BuildLockedException();

            LoadInternal(location);
        }

        private void LoadInternal(string location)
        {
            // Without an environment the path is only trimmed, so a relative path is later read
            // relative to the process's current directory.
            var config = _manager.Configuration?.Environment;
            // If a home directory was configured we will resolve with it.
            if (config != null)
                location = config.ExpandFilePath(location?.Trim(), BasePath)?.Trim();
            else
                location = location?.Trim();

            // Emptiness is checked after resolution, so blank input is ignored, and so is a
            // resolution that yields null or an empty string.
            if (String.IsNullOrEmpty(location))
                return;

            if (_files.Contains(location))
                return;

            // Reads the assembly identity from the file's metadata. A missing file, or a file that
            // isn't a managed assembly, throws here and nothing is recorded.
            var assemblyName = AssemblyName.GetAssemblyName(location);
            var loader = new FileBasePackageLoader(location, assemblyName);
            _manager.Add(loader, assemblyName.Name, assemblyName.Version?.ToString());
            _files.Add(location);
        }

        internal void LoadPending()
        {
            if (_pending.Count == 0)
                return;

            // A caller that finds the queue empty skips the lock entirely. Inside the lock the
            // count is read again, because another thread may have drained the queue. Queued paths
            // bypass the IsLocked check in Load.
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

        IEnumerable<object> ICollectionSerialization.GetSerializedElements(ISerializationTypeResolver typeResolver)
        {
            // Writes the resolved paths, not the strings that were originally given.
            foreach (var item in _files)
                yield return item;
        }
    }

    [DataObject("file", TypeField = "type")]
    public class FileBasedPackageManager : IServicePackageManager
    {
        private ServicePackageSource _packages = new ServicePackageSource();
        private FileBasedPackageCollection _loader;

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

        /// <summary>
        /// Reading or writing this property goes through Files, so it creates the collection if
        /// needed. Replacing Files afterwards drops this value, since the value lives on the old
        /// collection.
        /// </summary>
        [DataProperty("base_path")]
        public string BasePath
        {
            get
            {
                return Files.BasePath;
            }
            set
            {
                Files.BasePath = value;
            }
        }

        [DataProperty("load")]
        public FileBasedPackageCollection Files
        {
            get
            {
                if (_loader == null)
                    _loader = new FileBasedPackageCollection(_packages);
                return _loader;
            }
            set
            {
                // The manager is attached to the new collection before it replaces the old one.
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
            // Queued paths are flushed before every lookup so that they are registered with the
            // source. The remaining delegating members, such as HasPackageChanged and Lock, don't
            // do this.
            Files.LoadPending();
            return _packages.LoadPackage(context, name, version);
        }

        public virtual async Task<IServicePackage> LoadPackageAsync(IAssemblyLoadContext context, string name, string version = null)
        {
            Files.LoadPending();
            return await _packages.LoadPackageAsync(context, name, version);
        }

        public virtual bool TryLoadPackage(IAssemblyLoadContext context, string name, out IServicePackage package)
        {
            Files.LoadPending();
            return _packages.TryLoadPackage(context, name, out package);
        }

        public virtual bool TryLoadPackage(IAssemblyLoadContext context, string name, string version, out IServicePackage package)
        {
            Files.LoadPending();
            return _packages.TryLoadPackage(context, name, version, out package);
        }

        public virtual async Task<Try<IServicePackage>> TryLoadPackageAsync(IAssemblyLoadContext context, string name, string version = null)
        {
            Files.LoadPending();
            return await _packages.TryLoadPackageAsync(context, name, version);
        }

        public virtual ComponentUpdate HasPackageChanged(IServicePackage package, DateTime lastReviewed)
        {
            return _packages.HasPackageChanged(package, lastReviewed);
        }

        public IEnumerable<Type> GetTypes(IAssemblyLoadContext context, string typeName, string package = null, string version = null)
        {
            Files.LoadPending();
            return _packages.GetTypes(context, typeName, package, version);
        }

        public virtual ILockRemovalToken Lock()
        {
            return _packages.Lock();
        }
    }
}
