/*
 * Holds the services a routing host exposes, from configuration and the route table to discovery
 * and events, and builds a shared dependency context from them.
 */
using Foundation.Configuration;
using Foundation.Packaging;
using Foundation.Discovery;
using Foundation.Serialization;
using Foundation.Routing.Tables;
using Foundation.Localization;
using Foundation.Documentation;
using Foundation.Routing.Events;

namespace Foundation.Routing
{
    public class RouteEnvironment : IRouteEnvironment
    {
        public IConfigurationManager Configuration { get; set; }

        public IRouteTable Routes { get; set; }

        public IPackageLoadContext Packages { get; set; }

        public IDiscoveryLoadContext Discovery { get; set; }

        public ISerializationTypeResolver Serialization { get; set; }

        public IDocumentationProvider Documentation { get; set; }

        public IResourceCatalog Resources { get; set; }

        public IDependencySource Dependencies { get; set; }

        public IRouteEvents Events { get; set; }

        /// <summary>
        /// Each call returns a new context whose container resolves through
        /// RouteEnvironmentDependencies, which reads this environment's properties at lookup time.
        /// </summary>
        public virtual ISharedDependencyLoadContext GetSharedDependencyContext()
        {
            return new DependencyLoadContext()
            {
                Discovery = this.Discovery,
                Container = new RouteEnvironmentDependencies(this)
            };
        }

        /// <summary>
        /// Empty by default; it is virtual so a subclass can add its own handling of the processor
        /// context.
        /// </summary>
        public virtual void Finalize(IRouteProcessorContext context)
        {
        }
    }
}
