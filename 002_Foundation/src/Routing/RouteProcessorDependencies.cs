/*
 * Resolves dependencies for one route-processing pass. Each lookup checks three stages in a fixed
 * order. First come dependencies registered on this instance. Next come the dependency sources of
 * the context's behavior, its controller, the request and the environment. Last is a fixed set of
 * built-in types, each mapped onto a part of the IRouteProcessorContext. Every Set, Remove and
 * Clear call writes only to the private local store, so registrations made here never change the
 * context's sources. The indexed overloads pass index and failover through to every source, and
 * they fall back to the built-in types only when failover is true.
 */
using System.Collections.Generic;
using Foundation.Configuration;
using Foundation.Discovery;
using Foundation.Documentation;
using Foundation.Localization;
using Foundation.Packaging;
using Foundation.Routing.Tables;
using Foundation.Routing.Tokens;
using Foundation.Serialization;
using Foundation.ServiceModel.Clients;

namespace Foundation.Routing
{
    /// <summary>
    /// The class implements both the manager and the source interface, so TryGetLocal can hand out
    /// this same instance when either one is requested.
    /// </summary>
    public class RouteProcessorDependencies : IDependencyManager, IDependencySource
    {
        /// <summary>
        /// This field is read on every lookup rather than captured piecemeal, so changes to the
        /// context's request, response, behavior or environment after construction are seen by
        /// later lookups.
        /// </summary>
        private readonly IRouteProcessorContext _context;
        /// <summary>
        /// This store is checked before every other source, so a type registered here overrides the
        /// same type from the behavior, controller, request, environment or built-in set.
        /// </summary>
        private readonly DependencyManager _locals;

        public RouteProcessorDependencies(IRouteProcessorContext context)
        {
            _context = context;
            _locals = new DependencyManager();
        }

        /// <summary>
        /// Each mutator below delegates straight to _locals, so nothing done through this class can
        /// add to or remove from the context's own dependency sources.
        /// </summary>
        public void SetValue(System.Type dependency, object value) => _locals.SetValue(dependency, value);
        public void Set(System.Type dependency, System.Func<object> fetch) => _locals.Set(dependency, fetch);
        public void SetValue<TDependency>(object value) => _locals.SetValue<TDependency>(value);
        public void Set<TDependency>(System.Func<object> fetch) => _locals.Set<TDependency>(fetch);
        public void SetIndexed(System.Type dependency, TryKeyedDependency fetch) => _locals.SetIndexed(dependency, fetch);
        public void SetIndexed<TDependency>(TryKeyedDependency fetch) => _locals.SetIndexed<TDependency>(fetch);
        public bool Remove(System.Type dependency) => _locals.Remove(dependency);
        public bool Remove<TDependency>() => _locals.Remove<TDependency>();
        public bool RemoveIndexed(System.Type dependency) => _locals.RemoveIndexed(dependency);
        public bool RemoveIndexed<TDependency>() => _locals.RemoveIndexed<TDependency>();
        public void Clear() => _locals.Clear();
        public void ClearIndexed() => _locals.ClearIndexed();

        /// <summary>
        /// Sources are yielded in precedence order: behavior, then the behavior's controller, then
        /// the request, then the environment. A source is skipped when its owner or its
        /// Dependencies is null. Because the method is an iterator, the context is re-read on each
        /// enumeration. It is virtual, so a subclass can change which sources are consulted or
        /// their order.
        /// </summary>
        protected virtual IEnumerable<IDependencySource> ListContextSources()
        {
            if (_context.Behavior?.Dependencies != null) yield return _context.Behavior.Dependencies;
            if (_context.Behavior?.Controller?.Dependencies != null) yield return _context.Behavior.Controller.Dependencies;
            if (_context.Request?.Dependencies != null) yield return _context.Request.Dependencies;
            if (_context.Environment?.Dependencies != null) yield return _context.Environment.Dependencies;
        }

        /// <summary>
        /// Availability follows the same order as TryGet: locals, then the context sources, then
        /// the built-in types. For example, a type registered only on the request is reported
        /// available at the second stage.
        /// </summary>
        public bool IsAvailable(System.Type dependency)
        {
            if (_locals.IsAvailable(dependency))
                return true;

            foreach (var source in ListContextSources())
                if (source.IsAvailable(dependency)) return true;

            // The built-in check is reached only when no registered source knows the type.
            return IsAvailableLocal(dependency);
        }

        /// <summary>
        /// This list must stay in step with TryGetLocal; each of the 23 types here has a matching
        /// branch there. Availability is a pure type test, so a listed type counts as available
        /// even when the value it maps to, such as the environment's configuration, is currently
        /// null.
        /// </summary>
        public bool IsAvailableLocal(System.Type dependency)
        {
            return dependency == typeof(IRouteProcessorContext)
                || dependency == typeof(ISharedDependencyLoadContext)
                || dependency == typeof(IDependencyManager)
                || dependency == typeof(IDependencySource)
                || dependency == typeof(IConfigurationManager)
                || dependency == typeof(IConfigurationSection)
                || dependency == typeof(IRequestTokens)
                || dependency == typeof(IResponseTokens)
                || dependency == typeof(IClientSettings)
                || dependency == typeof(IRequestHeaders)
                || dependency == typeof(IResponseHeaders)
                || dependency == typeof(IRouteRequest)
                || dependency == typeof(IRouteResponse)
                || dependency == typeof(IPackageLoadContext)
                || dependency == typeof(IDiscoveryLoadContext)
                || dependency == typeof(IServiceDiscovery)
                || dependency == typeof(ISerializationTypeResolver)
                || dependency == typeof(IResourceCatalog)
                || dependency == typeof(IRouteBehavior)
                || dependency == typeof(IRouteTable)
                || dependency == typeof(IRouteProcessor)
                || dependency == typeof(IRouteEnvironment)
                || dependency == typeof(IDocumentationProvider)
                ;
        }

        /// <summary>
        /// The index and failover flags are passed unchanged to the local store and to each context
        /// source. Failover also decides whether the unindexed built-in types may answer.
        /// </summary>
        public bool IsAvailable(System.Type dependency, string index, bool failover)
        {
            if (_locals.IsAvailable(dependency, index, failover))
                return true;

            foreach (var source in ListContextSources())
                if (source.IsAvailable(dependency, index, failover)) return true;

            // Without failover the built-in types, which carry no index, are never consulted. An
            // indexed query for IRouteRequest with failover false is therefore false unless a
            // registered source holds it.
            if (!failover)
                return false;

            return IsAvailableLocal(dependency);
        }

        /// <summary>
        /// This generic form follows the same three stages as the Type overload, using typeof(T)
        /// for the built-in check.
        /// </summary>
        public bool IsAvailable<T>()
        {
            if (_locals.IsAvailable<T>())
                return true;

            foreach (var source in ListContextSources())
                if (source.IsAvailable<T>()) return true;

            return IsAvailableLocal(typeof(T));
        }

        /// <summary>
        /// This generic indexed form follows the same rules as the Type overload, with the same
        /// failover gate before the built-in types.
        /// </summary>
        public bool IsAvailable<T>(string index, bool failover)
        {
            if (_locals.IsAvailable<T>(index, failover))
                return true;

            foreach (var source in ListContextSources())
                if (source.IsAvailable<T>(index, failover)) return true;

            if (!failover)
                return false;

            return IsAvailableLocal(typeof(T));
        }

        /// <summary>
        /// The first stage that reports a hit wins. Any value left by a failed earlier stage is
        /// overwritten by the later stages.
        /// </summary>
        public bool TryGet(System.Type dependency, out object value)
        {
            if (_locals.TryGet(dependency, out value)) 
                return true;

            foreach (var source in ListContextSources())
                if (source.TryGet(dependency, out value)) return true;

            // TryGetLocal sets value to null on a miss, so a total miss reports null.
            return TryGetLocal(dependency, out value);
        }

        /// <summary>
        /// Each branch returns true as soon as the type matches, even when the resolved value is
        /// null. For example, an IConfigurationManager request while the context has no environment
        /// yields true with value null, so callers of the non-generic TryGet must null-check the
        /// result.
        /// </summary>
        private bool TryGetLocal(System.Type dependency, out object value)
        {
            // Route Processor Context Dependencies
            if (dependency == typeof(IRouteProcessorContext))
            {
                value = _context;
                return true;
            }

            if (dependency == typeof(ISharedDependencyLoadContext))
            {
                value = _context.Environment?.GetSharedDependencyContext();
                return true;
            }

            // Handing out this instance means a consumer that resolves the manager sees the whole
            // lookup chain, and any registration it makes lands in _locals.
            if (dependency == typeof(IDependencyManager) || dependency == typeof(IDependencySource))
            {
                value = this;
                return true;
            }

            if (dependency == typeof(IConfigurationManager))
            {
                value = _context.Environment?.Configuration;
                return true;
            }

            if (dependency == typeof(IConfigurationSection))
            {
                // The section handed out is the root section of the environment's configuration.
                value = _context.Environment?.Configuration?.GetConfigurationRoot();
                return true;
            }

            if (dependency == typeof(IRequestTokens))
            {
                value = _context.Request.Tokens; ;
                return true;
            }

            if (dependency == typeof(IResponseTokens))
            {
                value = _context.Response.Tokens;
                return true;
            }

            if (dependency == typeof(IClientSettings))
            {
                value = _context.Request.Client;
                return true;
            }

            if (dependency == typeof(IRequestHeaders))
            {
                value = _context.Request.Headers;
                return true;
            }

            if (dependency == typeof(IResponseHeaders))
            {
                value = _context.Response.Headers;
                return true;
            }

            if (dependency == typeof(IRouteRequest))
            {
                value = _context.Request;
                return true;
            }

            if (dependency == typeof(IRouteResponse))
            {
                value = _context.Response;
                return true;
            }

            if (dependency == typeof(IDiscoveryLoadContext))
            {
                value = _context.Environment?.Discovery;
                return true;
            }

            if (dependency == typeof(IPackageLoadContext))
            {
                value = _context.Environment?.Packages;
                return true;
            }

            if (dependency == typeof(IServiceDiscovery))
            {
                // The service discovery object is reached in two steps: the environment's
                // discovery load context, then that context's Discovery member.
                value = _context.Environment?.Discovery?.Discovery;
                return true;
            }

            if (dependency == typeof(ISerializationTypeResolver))
            {
                value = _context.Environment?.Serialization;
                return true;
            }

            if (dependency == typeof(IRouteBehavior))
            {
                value = _context.Behavior;
                return true;
            }

            if (dependency == typeof(IRouteTable))
            {
                value = _context.Environment?.Routes;
                return true;
            }

            if (dependency == typeof(IRouteProcessor))
            {
                value = _context.Processor;
                return true;
            }

            if (dependency == typeof(IRouteEnvironment))
            {
                value = _context.Environment;
                return true;
            }

            if (dependency == typeof(IResourceCatalog))
            {
                value = _context.Environment?.Resources;
                return true;
            }

            if (dependency == typeof(IDocumentationProvider))
            {
                value = _context.Environment?.Documentation;
                return true;
            }

            // An unknown type is the only case in which this method returns false.
            value = null;
            return false;
        }

        /// <summary>
        /// This follows the same order as the unindexed TryGet, except that the built-in fallback
        /// is allowed only when failover is true.
        /// </summary>
        public bool TryGet(System.Type dependency, string index, bool failover, out object value)
        {
            if (_locals.TryGet(dependency, index, failover, out value))
                return true;

            foreach (var source in ListContextSources())
                if (source.TryGet(dependency, index, failover, out value)) return true;

            if (!failover)
            {
                // The value is reset so that a miss without failover always reports null, whatever
                // the last source left in it.
                value = null;
                return false;
            }

            return TryGetLocal(dependency, out value);
        }

        /// <summary>
        /// This generic lookup checks locals, then the context sources, then the built-in types
        /// converted to T.
        /// </summary>
        public bool TryGet<T>(out T value)
        {
            if (_locals.TryGet<T>(out value))
                return true;

            foreach (var source in ListContextSources())
                if (source.TryGet<T>(out value)) return true;

            object local;
            // The type test also rejects null, because null is never `is T`. A built-in type whose
            // value is currently null is therefore reported as not found here, while the
            // non-generic TryGet returns true with null for the same type.
            if (TryGetLocal(typeof(T), out local)
                && local is T)
            {
                value = (T)local;
                return true;
            }

            value = default(T);
            return false;
        }

        /// <summary>
        /// This generic indexed lookup combines the failover gate of the indexed Type overload with
        /// the null-rejecting type test of the generic overload.
        /// </summary>
        public bool TryGet<T>(string index, bool failover, out T value)
        {
            if (_locals.TryGet<T>(index, failover, out value))
                return true;

            foreach (var source in ListContextSources())
                if (source.TryGet<T>(index, failover, out value)) return true;

            if (!failover)
            {
                value = default(T);
                return false;
            }

            object local;
            if (TryGetLocal(typeof(T), out local)
                && local is T)
            {
                value = (T)local;
                return true;
            }

            value = default(T);
            return false;
        }
    }
}
