/*
 * Merges several child package managers into one. Package loads ask the children in order and
 * return the first hit, while type searches and change checks combine every child's answer.
 * ManagedBy and AssignDefaultContext push the parent and default load context down to existing
 * children, and Setup gives an entry the same values. Locking also locks each child and keeps
 * their tokens until Unlock releases them.
 */
using System.Collections.Concurrent;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using Foundation.Collections;
using Foundation.Configuration;

namespace Foundation.Packaging
{
    public class ServicePackageManager : LockableCollection<IServicePackageManager>, IServicePackageManager
    {
        private IConfigurationManager _configuration;
        private IServicePackageManager _parent;
        private IAssemblyLoadContext _loadContext;
        public static IServicePackageManager Default { get; set; }

        /// <summary>
        /// Reads a manager from the configuration root at the given path, and uses an empty manager
        /// when none is stored or the value is null. Either way the configuration manager is
        /// attached through the setter, which throws if that manager is already locked.
        /// </summary>
        public static ServicePackageManager Init(IConfigurationManager configuration, string path = "discover.packages")
        {
            if (!configuration.GetConfigurationRoot().TryGet<ServicePackageManager>(path, out var mgr) || mgr == null)
            {
                mgr = new ServicePackageManager();
            }
            mgr.Configuration = configuration;
            return mgr;
        }

        public IConfigurationManager Configuration
        {
            // Falls back to the parent's configuration when none was set on this manager.
            get => _configuration ?? _parent.Configuration;
            set
            {
                if (IsLocked)
                    throw LockRemovalManager.BuildLockedException();

                _configuration = value;
            }
        }

        public void ManagedBy(IServicePackageManager parent)
        {
            if (IsLocked)
                throw LockRemovalManager.BuildLockedException();

            _parent = parent;

            // Children get the top parent instead of this manager when one exists, so nested
            // managers all refer to the same root. With a null parent they refer to this manager.
            for (var i = 0; i < Count; i++)
                this[i].ManagedBy(_parent ?? this);
        }

        public void AssignDefaultContext(IAssemblyLoadContext context)
        {
            if (IsLocked)
                throw LockRemovalManager.BuildLockedException();

            _loadContext = context;

            for (var i = 0; i < Count; i++)
                this[i].AssignDefaultContext(_loadContext);
        }

        public virtual IServicePackage LoadPackage(IAssemblyLoadContext context, string name, string version = null)
        {
            // Child order sets priority: the first child to return non-null wins and later
            // children are not asked. With no children the result is null.
            for (var i = 0; i < Count; i++)
            {
                var package = this[i].LoadPackage(context, name, version);
                if (package != null)
                    return package;
            }
            return null;
        }
        public virtual async Task<IServicePackage> LoadPackageAsync(IAssemblyLoadContext context, string name, string version = null)
        {
            for (var i = 0; i < Count; i++)
            {
                var package = await this[i].LoadPackageAsync(context, name, version);
                if (package != null)
                    return package;
            }
            return null;
        }

        public virtual bool TryLoadPackage(IAssemblyLoadContext context, string name, out IServicePackage package)
        {
            for (var i = 0; i < Count; i++)
            {
                if (this[i].TryLoadPackage(context, name, out package))
                    return true;
            }

            package = null;
            return false;
        }
        public virtual bool TryLoadPackage(IAssemblyLoadContext context, string name, string version, out IServicePackage package)
        {
            for (var i = 0; i < Count; i++)
            {
                if (this[i].TryLoadPackage(context, name, version, out package))
                    return true;
            }

            package = null;
            return false;
        }
        public virtual async Task<Try<IServicePackage>> TryLoadPackageAsync(IAssemblyLoadContext context, string name, string version = null)
        {
            for (var i = 0; i < Count; i++)
            {
                var result = await this[i].TryLoadPackageAsync(context, name, version);
                // A null result from a child counts as a miss, the same as a failed one.
                if (result != null && result.Success)
                    return result;
            }

            return Try<IServicePackage>.Failed;
        }

        /// <summary>
        /// Combines the children's answers with the ranking Critical &gt; Available &gt; None &gt;
        /// Missing. Critical returns at once; otherwise the strongest answer seen wins. For
        /// example, None, Missing, Available gives Available, and no children gives Missing.
        /// </summary>
        public virtual ComponentUpdate HasPackageChanged(IServicePackage package, DateTime lastReviewed)
        {
            var currentResult = ComponentUpdate.Missing;
            for (var i = 0; i < Count; i++)
            {
                var result = this[i].HasPackageChanged(package, lastReviewed);
                if (result == ComponentUpdate.Critical)
                    return ComponentUpdate.Critical;
                if (result == ComponentUpdate.Available)
                    currentResult = ComponentUpdate.Available;
                else if (result == ComponentUpdate.None && currentResult != ComponentUpdate.Available)
                    currentResult = ComponentUpdate.None;
            }
            return currentResult;
        }

        /// <summary>
        /// Lazy: children are queried only as the sequence is enumerated. Types from every child
        /// are concatenated, and null results are skipped.
        /// </summary>
        public IEnumerable<Type> GetTypes(IAssemblyLoadContext context, string typeName, string package = null, string version = null)
        {
            for (var i = 0; i < Count; i++)
            {
                var types = this[i].GetTypes(context, typeName, package, version);
                if (types != null)
                {
                    foreach (var type in types)
                        yield return type;
                }
            }
        }

        /// <summary>
        /// Tokens taken from children when this collection locks, kept so that Unlock can release
        /// each one.
        /// </summary>
        private List<ILockRemovalToken> _locks = new List<ILockRemovalToken>();
        protected override void LockEntries()
        {
            for (var i = 0; i < Count; i++)
            {
                var token = this[i].Lock();
                if (token != null)
                    _locks.Add(token);
            }
        }

        protected override void Unlock()
        {
            foreach (var token in _locks)
                token.Release();
            _locks.Clear();
        }

        protected override void Setup(IServicePackageManager entry)
        {
            entry.ManagedBy(_parent ?? this);
            entry.AssignDefaultContext(_loadContext);
        }
    }
}
