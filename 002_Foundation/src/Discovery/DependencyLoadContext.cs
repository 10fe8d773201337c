using System;
using System.Threading;

namespace Foundation.Discovery
{
    /// <summary>
    /// Configurable context for loading dependencies
    /// </summary>
    public class DependencyLoadContext : ISharedDependencyLoadContext
    {
        /// <summary>
        /// AsyncLocal keeps Local per async flow: a value set inside an awaited call flows down to
        /// its continuations but not back to the caller.
        /// </summary>
        private static AsyncLocal<IDependencyLoadContext> _asyncLocal = new AsyncLocal<IDependencyLoadContext>();

        /// <summary>
        /// Local context used by the application
        /// </summary>
        public static IDependencyLoadContext Local { get { return _asyncLocal.Value; } set { _asyncLocal.Value = value; } }

        /// <summary>
        /// The parent dependency container for external dependencies
        /// </summary>
        public IDependencySource Container { get; set; }

        /// <summary>
        /// Context used for discovering external packages
        /// </summary>
        public IDiscoveryLoadContext Discovery { get; set; }

        /// <summary>
        /// Attempt to get an instance of a spacific dependency type from the current context
        /// </summary>
        public bool TryGet<T>(out T value, bool allowContextSharing = true)
        {
            object hold;
            // A value resolved under the type but not assignable to T, including null, is reported
            // as not found.
            if (TryGetValue(typeof(T), out hold, allowContextSharing))
                if (hold is T)
                {
                    value = (T)hold;
                    return true;
                }

            value = default(T);
            return false;
        }

        /// <summary>
        /// Attempt to get an instance of a specific type from the current context
        /// </summary>
        public bool TryGetValue(Type dependency, out object value, bool allowContextSharing = true)
        {
            // A fresh locator is built per call, so attribute scanning of the type repeats on
            // every lookup.
            var deps = DependencyLocator.Init(dependency);
            return deps.TryGetValue(this, out value, allowContextSharing);
        }
    }
}
