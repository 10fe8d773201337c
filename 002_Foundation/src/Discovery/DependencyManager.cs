using System;
using System.Collections.Generic;
using System.Linq;

namespace Foundation.Discovery
{
    /// <summary>
    /// Basic implementation of a provider of programmatic dependency resolution
    /// </summary>
    public class DependencyManager : IDependencyManager
    {
        /// <summary>
        /// Plain dictionaries with no locking; concurrent writes while reading are not guarded
        /// here.
        /// </summary>
        private Dictionary<Type, Func<object>> _dependencies = new Dictionary<Type, Func<object>>();
        private Dictionary<Type, TryKeyedDependency> _indexedDependencies = new Dictionary<Type, TryKeyedDependency>();
        private IDependencySource _fallback;
        private LockRemovalManager _lockManager = new LockRemovalManager();

        /// <summary>
        /// The default instance of a DependeyManager used for internal dependency management
        /// </summary>
        public static IDependencyManager Default { get; private set; } = new DependencyManager();

        /// <summary>
        /// Failover dependency source if a requested dependency is not found within this instance
        /// </summary>
        public IDependencySource Fallback
        {
            get { return _fallback; }
            set
            {
                if (_lockManager.IsLocked)
                    throw LockRemovalManager.BuildLockedException();
                _fallback = value;
            }
        }

        /// <summary>
        /// Is the current dependency source locked from changes?
        /// </summary>
        public virtual bool IsLocked { get { return _lockManager.IsLocked; } }

        /// <summary>
        /// Lock the current dependency source to prevent any changes from occurring.
        /// This will issue a removal token that can be used to unlock the source if required.
        /// </summary>
        public virtual ILockRemovalToken Lock()
        {
            return _lockManager.IssueToken(true);
        }

        /// <summary>
        /// Attempt to lock the source, if it's not already locked
        /// </summary>
        /// <param name="token">The lock-removal token that can be used to reverse the lock.</param>
        /// <returns>True if the object is locked, otherwise false.</returns>
        public virtual bool TryLock(out ILockRemovalToken token)
        {
            return _lockManager.TryIssueToken(out token);
        }

        /// <summary>
        /// Create a new exact instance binding in the current source of truth
        /// </summary>
        public void SetValue(Type dependency, object value)
        {
            // The lambda captures the instance, so every resolution returns the same object.
            Set(dependency, () => value);
        }

        /// <summary>
        /// Set an binding for a specific dependency and its handler
        /// </summary>
        /// <param name="dependency">The dependency that should be resolved</param>
        /// <param name="fetch">The logic for resolving a new instance of the dependency</param>
        public virtual void Set(Type dependency, Func<object> fetch)
        {
            // Every mutating member checks the lock first and throws rather than silently ignoring
            // the change.
            if (_lockManager.IsLocked)
                throw LockRemovalManager.BuildLockedException();

            // Registering a type again replaces its handler; it does not throw.
            if (!_dependencies.ContainsKey(dependency))
                _dependencies.Add(dependency, fetch);
            else
                _dependencies[dependency] = fetch;
        }

        /// <summary>
        /// Create a new exact instance binding in the current source of truth
        /// </summary>
        public void SetValue<TDependency>(object value)
        {
            SetValue(typeof(TDependency), value);
        }

        /// <summary>
        /// Set an binding for the requested dependency type and its handler
        /// </summary>
        /// <param name="fetch">The logic for resolving a new instance of the dependency</param>
        public void Set<TDependency>(Func<object> fetch)
        {
            Set(typeof(TDependency), fetch);
        }

        /// <summary>
        /// Set an indexed binding for a specific dependency and its handler.
        /// Indexed dependency handlers can resolve a specific instance of the dependency type for the requested index
        /// </summary>
        /// <param name="dependency">The dependency that should be resolved</param>
        /// <param name="fetch">The logic for resolving a new instance of the dependency</param>
        public virtual void SetIndexed(Type dependency, TryKeyedDependency fetch)
        {
            if (_lockManager.IsLocked)
                throw LockRemovalManager.BuildLockedException();

            if (!_indexedDependencies.ContainsKey(dependency))
                _indexedDependencies.Add(dependency, fetch);
            else
                _indexedDependencies[dependency] = fetch;
        }

        /// <summary>
        /// Set an indexed binding for the requested dependency type and its handler.
        ///  Indexed dependency handlers can resolve a specific instance of the dependency type for the requested index
        /// </summary>
        /// <param name="fetch">The logic for resolving a new instance of the dependency</param>
        public void SetIndexed<TDependency>(TryKeyedDependency fetch)
        {
            SetIndexed(typeof(TDependency), fetch);
        }

        /// <summary>
        /// Remove a binding for a directly inmplemented dependency resolver
        /// </summary>
        /// <param name="dependency">The type of dependency to be removed</param>
        /// <returns>True if the dependency is removed, otherwise false</returns>
        public virtual bool Remove(Type dependency)
        {
            if (_lockManager.IsLocked)
                throw LockRemovalManager.BuildLockedException();

            return _dependencies.Remove(dependency);
        }

        /// <summary>
        /// Remove a binding for a directly inmplemented dependency resolver
        /// </summary>
        /// <typeparam name="TDependency">The type of dependency to remove</typeparam>
        /// <returns>True if hte dependency is removed, otherwise false</returns>
        public bool Remove<TDependency>()
        {
            return Remove(typeof(TDependency));
        }

        /// <summary>
        /// Remove a binding for a indexed implemented dependency resolver
        /// </summary>
        /// <param name="dependency">The type of dependency to be removed</param>
        /// <returns>True if the dependency is removed, otherwise false</returns>
        public virtual bool RemoveIndexed(Type dependency)
        {
            if (_lockManager.IsLocked)
                throw LockRemovalManager.BuildLockedException();

            return _indexedDependencies.Remove(dependency);
        }

        /// <summary>
        /// Remove a binding for an indexed implemented dependency resolver
        /// </summary>
        /// <typeparam name="TDependency">The type of dependency to remove</typeparam>
        /// <returns>True if hte dependency is removed, otherwise false</returns>
        public bool RemoveIndexed<TDependency>()
        {
            return RemoveIndexed(typeof(TDependency));
        }

        /// <summary>
        /// Remove all directly implemented dependency resolvers
        /// </summary>
        public virtual void Clear()
        {
            if (_lockManager.IsLocked)
                throw LockRemovalManager.BuildLockedException();

            _dependencies.Clear();
        }

        /// <summary>
        /// Remove all indexed implemented dependency resolvers
        /// </summary>
        public virtual void ClearIndexed()
        {
            if (_lockManager.IsLocked)
                throw LockRemovalManager.BuildLockedException();

            _indexedDependencies.Clear();
        }

        /// <summary>
        /// Check if a specific dependency type is available from the current container
        /// </summary>
        /// <param name="dependency">The type of dependency to check for</param>
        /// <returns>True if the requested dependency type is available, otherwise false</returns>
        public virtual bool IsAvailable(Type dependency)
        {
            // Only unkeyed registrations count here; an indexed-only registration reports
            // unavailable.
            return _dependencies.ContainsKey(dependency) || (_fallback != null && _fallback.IsAvailable(dependency));
        }

        /// <summary>
        /// Check if a specific dependency type is available from the current container
        /// </summary>
        /// <param name="dependency">The type of dependency to check for</param>
        /// <param name="index">A specific index of dependency instance to check for</param>
        /// <param name="failover">If no instance of the requested dependency is found for the requested index, should the default dependency handler be checked</param>
        /// <returns>True if the requested dependency type is available, otherwise false</returns>
        public virtual bool IsAvailable(Type dependency, string index, bool failover)
        {
            bool exists;
            // The indexed handler is invoked just to probe, so checking availability may run
            // resolution logic.
            if (!(exists = _indexedDependencies.TryGetValue(dependency, out var indexed)) || !indexed(index, out _))
            {
                // When the key misses and failover is off, or no plain handler exists, the answer
                // comes wholly from the fallback chain.
                if (!failover || !(exists = _dependencies.ContainsKey(dependency)))
                    return _fallback != null && _fallback.IsAvailable(dependency, index, failover);
            }

            return exists;
        }

        /// <summary>
        /// Check if a specific dependency type is available from the current container
        /// </summary>
        public bool IsAvailable<T>()
        {
            return IsAvailable(typeof(T));
        }

        /// <summary>
        /// Check if a specific dependency type is available from the current container
        /// </summary>
        public bool IsAvailable<T>(string index, bool failover)
        {
            return IsAvailable(typeof(T), index, failover);
        }

        /// <summary>
        /// Attempt to resolve a new instance of a requested dependency type
        /// </summary>
        /// <param name="dependency">The type of dependency to resolve</param>
        /// <param name="value">The new instance resolved from the registered handler</param>
        /// <returns>True id an instance was created, otherwise false</returns>
        public virtual bool TryGet(Type dependency, out object value)
        {
            // The handler runs on every call; whether it yields a new or shared object is up to
            // the registered delegate.
            if (_dependencies.TryGetValue(dependency, out var logic))
            {
                value = logic.Invoke();
                return true;
            }

            if (_fallback != null)
                return _fallback.TryGet(dependency, out value);

            value = null;
            return false;
        }

        /// <summary>
        /// Attempt to resolve a new instance of a requested dependency type
        /// </summary>
        /// <param name="dependency">The type of dependency to resolve</param>
        /// <param name="index">An index indicator for a specific instance of the dependency to resolve</param>
        /// <param name="failover">If an instance of the dependency for the requested index cannot be created, fall back to the default handler</param>
        /// <param name="value">The new instance resolved from the registered handler</param>
        /// <returns>True id an instance was created, otherwise false</returns>
        public virtual bool TryGet(Type dependency, string index, bool failover, out object value)
        {
            // Order: indexed handler for the key, then the plain handler if failover, then the
            // fallback with the same arguments.
            if (_indexedDependencies.TryGetValue(dependency, out var logic) && logic(index, out value))
                return true;

            if (failover && _dependencies.TryGetValue(dependency, out var simple))
            {
                value = simple();
                return true;
            }

            if (_fallback != null)
                return _fallback.TryGet(dependency, index, failover, out value);

            value = null;
            return false;
        }

        /// <summary>
        /// Attempt to resolve a new instance of a requested dependency type
        /// </summary>
        /// <typeparam name="T">The type of depndency to resolve</typeparam>
        /// <param name="value">The new instance resolved from the registered handler</param>
        /// <returns>True id an instance was created, otherwise false</returns>
        public virtual bool TryGet<T>(out T value)
        {
            if (_dependencies.TryGetValue(typeof(T), out var logic))
            {
                // The cast throws if the handler returns an incompatible object rather than
                // reporting a miss.
                value = (T)logic();
                return true;
            }

            if (_fallback != null)
                return _fallback.TryGet(out value);

            value = default(T);
            return false;
        }

        /// <summary>
        /// Attempt to resolve a new instance of a requested dependency type
        /// </summary>
        /// <typeparam name="T">The type of depndency to resolve</typeparam>
        /// <param name="index">An index indicator for a specific instance of the dependency to resolve</param>
        /// <param name="failover">If an instance of the dependency for the requested index cannot be created, fall back to the default handler</param>
        /// <param name="value">The new instance resolved from the registered handler</param>
        /// <returns>True id an instance was created, otherwise false</returns>
        public virtual bool TryGet<T>(string index, bool failover, out T value)
        {
            // Cast failures from the handler's result throw InvalidCastException rather than
            // returning false.
            if (_indexedDependencies.TryGetValue(typeof(T), out var logic) && logic(index, out var existing))
            {
                value = (T)existing;
                return true;
            }

            if (failover && _dependencies.TryGetValue(typeof(T), out var simple))
            {
                value = (T)simple();
                return true;
            }

            if (_fallback != null)
                return _fallback.TryGet(index, failover, out value);

            value = default(T);
            return false;
        }

        /// <summary>
        /// Check if the request dependency type is available in any of the requested containers
        /// </summary>
        /// <param name="managers">The managers to be checked</param>
        /// <param name="dependency">The requested dependency type</param>
        /// <returns>True if the dependency type is available from any of the requested managers, otherwise false</returns>
        public static bool IsAvailable(IEnumerable<IDependencySource> managers, Type dependency)
        {
            // Sources are tried in enumeration order and null entries are skipped; the first hit
            // wins.
            foreach (var source in managers)
            {
                if (source != null && source.IsAvailable(dependency))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Check if the request dependency type is available in any of the requested containers
        /// </summary>
        /// <param name="managers">The managers to be checked</param>
        /// <param name="dependency">The requested dependency type</param>
        /// <param name="index">An index indicator for a specific instance of the dependency to check for</param>
        /// <param name="failover">If an instance of the dependency for the requested index cannot be created, fall back to the default handler</param>
        /// <returns>True if the dependency type is available from any of the requested managers, otherwise false</returns>
        public static bool IsAvailable(IEnumerable<IDependencySource> managers, Type dependency, string index, bool failover)
        {
            foreach (var source in managers)
            {
                if (source != null && source.IsAvailable(dependency, index, failover))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Attempt to resolve a new instance of the requested dependency type from any of the requested dependency containers
        /// </summary>
        /// <param name="managers">The dependency containers to resolve the requested dependency from</param>
        /// <param name="dependency">The type of dependency to resolve</param>
        /// <param name="value">The new instance resolved from the registered handler</param>
        /// <returns>True if an instance was resolved, otherwise false</returns>
        public static bool TryGet(IEnumerable<IDependencySource> managers, Type dependency, out object value)
        {
            // Only the first source that succeeds is used; later sources are never asked.
            foreach (var source in managers)
            {
                if (source != null && source.TryGet(dependency, out value))
                    return true;
            }

            value = null;
            return false;
        }

        /// <summary>
        /// Attempt to resolve a new instance of the requested dependency type from any of the requested dependency containers
        /// </summary>
        /// <param name="managers">The dependency containers to resolve the requested dependency from</param>
        /// <param name="dependency">The type of dependency to resolve</param>
        /// <param name="index">An index indicator for a specific instance of the dependency to resolve</param>
        /// <param name="failover">If an instance of the dependency for the requested index cannot be created, fall back to the default handler</param>
        /// <param name="value">The new instance resolved from the registered handler</param>
        /// <returns>True if an instance was resolved, otherwise false</returns>
        public static bool TryGet(IEnumerable<IDependencySource> managers, Type dependency, string index, bool failover, out object value)
        {
            foreach (var source in managers)
            {
                if (source != null && source.TryGet(dependency, index, failover, out value))
                    return true;
            }

            value = null;
            return false;
        }

        /// <summary>
        /// Attempt to resolve a new instance of the requested dependency type from any of the requested dependency containers
        /// </summary>
        /// <typeparam name="T">The type of dependency to resolve</typeparam>
        /// <param name="managers">The dependency containers to resolve the requested dependency from</param>
        /// <param name="value">The new instance resolved from the registered handler</param>
        /// <returns>True if an instance was resolved, otherwise false</returns>
        public static bool TryGet<T>(IEnumerable<IDependencySource> managers, out T value)
        {
            foreach (var source in managers)
            {
                if (source != null && source.TryGet(out value))
                    return true;
            }

            value = default(T);
            return false;
        }

        /// <summary>
        /// Attempt to resolve a new instance of the requested dependency type from any of the requested dependency containers
        /// </summary>
        /// <typeparam name="T">The type of dependency to resolve</typeparam>
        /// <param name="managers">The dependency containers to resolve the requested dependency from</param>
        /// <param name="index">An index indicator for a specific instance of the dependency to resolve</param>
        /// <param name="failover">If an instance of the dependency for the requested index cannot be created, fall back to the default handler</param>
        /// <param name="value">The new instance resolved from the registered handler</param>
        /// <returns>True if an instance was resolved, otherwise false</returns>
        public static bool TryGet<T>(IEnumerable<IDependencySource> managers, string index, bool failover, out T value)
        {
            foreach (var source in managers)
            {
                if (source != null && source.TryGet(index, failover, out value))
                    return true;
            }

            value = default(T);
            return false;
        }

        /// <summary>
        /// Check if the request dependency type is available in any of the requested containers
        /// </summary>
        /// <param name="dependency">The requested dependency type</param>
        /// <param name="managers">The managers to be checked</param>
        /// <returns>True if the dependency type is available from any of the requested managers, otherwise false</returns>
        public static bool IsAvailable(Type dependency, params IDependencySource[] managers)
        {
            // The params overloads mirror the enumerable ones, skipping nulls in array order.
            for (var i = 0; i < managers.Length; i++)
            {
                var source = managers[i];
                if (source != null && source.IsAvailable(dependency))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Check if the request dependency type is available in any of the requested containers
        /// </summary>
        /// <param name="dependency">The requested dependency type</param>
        /// <param name="index">An index indicator for a specific instance of the dependency to check for</param>
        /// <param name="failover">If an instance of the dependency for the requested index cannot be created, fall back to the default handler</param>
        /// <param name="managers">The managers to be checked</param>
        /// <returns>True if the dependency type is available from any of the requested managers, otherwise false</returns>
        public static bool IsAvailable(Type dependency, string index, bool failover, params IDependencySource[] managers)
        {
            for (var i = 0; i < managers.Length; i++)
            {
                var source = managers[i];
                if (source != null && source.IsAvailable(dependency, index, failover))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Attempt to resolve a new instance of the requested dependency type from any of the requested dependency containers
        /// </summary>
        /// <param name="dependency">The type of dependency to resolve</param>
        /// <param name="value">The new instance resolved from the registered handler</param>
        /// <param name="managers">The dependency containers to resolve the requested dependency from</param>
        /// <returns>True if an instance was resolved, otherwise false</returns>
        public static bool TryGet(Type dependency, out object value, params IDependencySource[] managers)
        {
            // An empty array returns false with a null value.
            for (var i = 0; i < managers.Length; i++)
            {
                var source = managers[i];
                if (source != null && source.TryGet(dependency, out value))
                    return true;
            }

            value = null;
            return false;
        }

        /// <summary>
        /// Attempt to resolve a new instance of the requested dependency type from any of the requested dependency containers
        /// </summary>
        /// <param name="dependency">The type of dependency to resolve</param>
        /// <param name="index">An index indicator for a specific instance of the dependency to resolve</param>
        /// <param name="failover">If an instance of the dependency for the requested index cannot be created, fall back to the default handler</param>
        /// <param name="value">The new instance resolved from the registered handler</param>
        /// <param name="managers">The dependency containers to resolve the requested dependency from</param>
        /// <returns>True if an instance was resolved, otherwise false</returns>
        public static bool TryGet(Type dependency, string index, bool failover, out object value, params IDependencySource[] managers)
        {
            for (var i = 0; i < managers.Length; i++)
            {
                var source = managers[i];
                if (source != null && source.TryGet(dependency, index, failover, out value))
                    return true;
            }

            value = null;
            return false;
        }

        /// <summary>
        /// Attempt to resolve a new instance of the requested dependency type from any of the requested dependency containers
        /// </summary>
        /// <typeparam name="T">The type of dependency to resolve</typeparam>
        /// <param name="value">The new instance resolved from the registered handler</param>
        /// <param name="managers">The dependency containers to resolve the requested dependency from</param>
        /// <returns>True if an instance was resolved, otherwise false</returns>
        public static bool TryGet<T>(out T value, params IDependencySource[] managers)
        {
            for (var i = 0; i < managers.Length; i++)
            {
                var source = managers[i];
                if (source != null && source.TryGet(out value))
                    return true;
            }

            value = default(T);
            return false;
        }

        /// <summary>
        /// Attempt to resolve a new instance of the requested dependency type from any of the requested dependency containers
        /// </summary>
        /// <typeparam name="T">The type of dependency to resolve</typeparam>
        /// <param name="index">An index indicator for a specific instance of the dependency to resolve</param>
        /// <param name="failover">If an instance of the dependency for the requested index cannot be created, fall back to the default handler</param>
        /// <param name="value">The new instance resolved from the registered handler</param>
        /// <param name="managers">The dependency containers to resolve the requested dependency from</param>
        /// <returns>True if an instance was resolved, otherwise false</returns>
        public static bool TryGet<T>(string index, bool failover, out T value, params IDependencySource[] managers)
        {
            for (var i = 0; i < managers.Length; i++)
            {
                var source = managers[i];
                if (source != null && source.TryGet(index, failover, out value))
                    return true;
            }

            value = default(T);
            return false;
        }
    }
}
