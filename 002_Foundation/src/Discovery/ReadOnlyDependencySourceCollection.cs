/*
 * Combines several dependency sources into one read-only source by asking each in list order and
 * taking the first positive answer. An empty collection reports every dependency as unavailable.
 * For TryGet, it returns the value from the first source that succeeds, so earlier entries shadow
 * later ones that could also supply the same type.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Foundation.Discovery
{
    public class ReadOnlyDependencySourceCollection : ReadOnlyCollection<IDependencySource>, IDependencySource
    {
        public ReadOnlyDependencySourceCollection(IList<IDependencySource> list) : base(list) { }

        public bool IsAvailable(Type dependency)
        {
            // Returns on the first hit, so later sources are never queried once one reports the
            // dependency.
            for (int c = 0; c < Count; c++)
            {
                if (this[c].IsAvailable(dependency))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The index and failover arguments are forwarded unchanged to each source, which decides
        /// how to interpret them.
        /// </summary>
        public bool IsAvailable(Type dependency, string index, bool failover)
        {
            for (int c = 0; c < Count; c++)
            {
                if (this[c].IsAvailable(dependency, index, failover))
                    return true;
            }
            return false;
        }

        public bool IsAvailable<T>()
        {
            for (int c = 0; c < Count; c++)
            {
                if (this[c].IsAvailable<T>())
                    return true;
            }
            return false;
        }

        public bool IsAvailable<T>(string index, bool failover)
        {
            for (int c = 0; c < Count; c++)
            {
                if (this[c].IsAvailable<T>(index, failover))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Each inner TryGet writes value even on failure, so the out value is reset explicitly
        /// below when no source succeeds.
        /// </summary>
        public bool TryGet(Type dependency, out object value)
        {
            for (int c = 0; c < Count; c++)
            {
                if (this[c].TryGet(dependency, out value))
                    return true;
            }
            // Reached only when no source succeeded, including when the collection is empty.
            value = null;
            return false;
        }

        public bool TryGet(Type dependency, string index, bool failover, out object value)
        {
            for (int c = 0; c < Count; c++)
            {
                if (this[c].TryGet(dependency, index, failover, out value))
                    return true;
            }
            value = null;
            return false;
        }

        /// <summary>
        /// The generic form asks each source for T itself and does not go through the Type
        /// overload.
        /// </summary>
        public bool TryGet<T>(out T value)
        {
            for (int c = 0; c < Count; c++)
            {
                if (this[c].TryGet<T>(out value))
                    return true;
            }
            // Failure yields default(T), which is null for reference types and zero or empty for
            // value types.
            value = default(T);
            return false;
        }

        public bool TryGet<T>(string index, bool failover, out T value)
        {
            for (int c = 0; c < Count; c++)
            {
                if (this[c].TryGet<T>(index, failover, out value))
                    return true;
            }
            value = default(T);
            return false;
        }
    }
}
