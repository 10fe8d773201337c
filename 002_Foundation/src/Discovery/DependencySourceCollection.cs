using Foundation.Collections;
using System;
using System.Collections.Generic;

namespace Foundation.Discovery
{
    /// <summary>
    /// LockableCollection type of dependency sources
    /// </summary>
    public class DependencySourceCollection : LockableCollection<IDependencySource>, IDependencySource
    {
        /// <summary>
        /// Sources are consulted in list order, and the first to answer wins.
        /// </summary>
        public DependencySourceCollection() { }
        public DependencySourceCollection(int capacity) : base(capacity) { }
        public DependencySourceCollection(IEnumerable<IDependencySource> collection) : base(collection) { }

        /// <summary>
        /// Check if the request dependency type is available in any of the piped containers
        /// </summary>
        /// <returns>True if the dependency type is available, otherwise false</returns>
        public bool IsAvailable(Type dependency)
        {
            // Unlike the static DependencyManager helpers, entries are not null-checked, so a null
            // source throws.
            for (var i = 0; i < Count; i++)
            {
                if (this[i].IsAvailable(dependency))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Check if the request dependency type is available in any of the piped containers
        /// </summary>
        /// <param name="dependency">The type of dependency to check for</param>
        /// <param name="index">An index indicator for a specific instance of the dependency to check for</param>
        /// <param name="failover">If an instance of the dependency for the requested index cannot be created, fall back to the default handler</param>
        /// <returns>True if the dependency type is available, otherwise false</returns>
        public bool IsAvailable(Type dependency, string index, bool failover)
        {
            for (var i = 0; i < Count; i++)
            {
                if (this[i].IsAvailable(dependency, index, failover))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Check if the request dependency type is available in any of the piped containers
        /// </summary>
        public bool IsAvailable<T>()
        {
            for (var i = 0; i < Count; i++)
            {
                if (this[i].IsAvailable<T>())
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Check if the request dependency type is available in any of the piped containers
        /// </summary>
        /// <typeparam name="T">The type of dependency to check for></typeparam>
        /// <param name="index">An index indicator for a specific instance of the dependency to check for</param>
        /// <param name="failover">If an instance of the dependency for the requested index cannot be created, fall back to the default handler</param>
        /// <returns>True if the dependency type is available, otherwise false</returns>
        public bool IsAvailable<T>(string index, bool failover)
        {
            for (var i = 0; i < Count; i++)
            {
                if (this[i].IsAvailable<T>(index, failover))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Attempt to resolve a new instance of a requested dependency type
        /// </summary>
        /// <param name="dependency">The type of dependency to resolve</param>
        /// <param name="value">The new instance resolved from the registered handler</param>
        /// <returns>True id an instance was created, otherwise false</returns>
        public bool TryGet(Type dependency, out object value)
        {
            // Count is reread each pass, so the loop follows changes made to the list between
            // iterations.
            for (var i = 0; i < Count; i++)
            {
                if (this[i].TryGet(dependency, out value))
                    return true;
            }

            value = null;
            return false;
        }

        /// <summary>
        /// Attempt to resolve a new instance of a requested dependency type
        /// </summary>
        /// <param name="dependency">The type of dependency to resolve</param>
        /// <param name="index">An index indicator for a specific instance of the dependency to resovle</param>
        /// <param name="failover">If an instance of the dependency for the requested index cannot be created, fall back to the default handler</param>
        /// <param name="value">The new instance resolved from the registered handler</param>
        /// <returns>True id an instance was created, otherwise false</returns>
        public bool TryGet(Type dependency, string index, bool failover, out object value)
        {
            for (var i = 0; i < Count; i++)
            {
                if (this[i].TryGet(dependency, index, failover, out value))
                    return true;
            }

            value = null;
            return false;
        }

        /// <summary>
        /// Attempt to resolve a new instance of a requested dependency type
        /// </summary>
        /// <typeparam name="T">The type of depndency to resolve</typeparam>
        /// <param name="value">The new instance resolved from the registered handler</param>
        /// <returns>True id an instance was created, otherwise false</returns>
        public bool TryGet<T>(out T value)
        {
            // A source that throws on a bad cast stops the search rather than falling through to
            // the next source.
            for (var i = 0; i < Count; i++)
            {
                if (this[i].TryGet<T>(out value))
                    return true;
            }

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
        public bool TryGet<T>(string index, bool failover, out T value)
        {
            for (var i = 0; i < Count; i++)
            {
                if (this[i].TryGet<T>(index, failover, out value))
                    return true;
            }

            value = default(T);
            return false;
        }
    }
}
