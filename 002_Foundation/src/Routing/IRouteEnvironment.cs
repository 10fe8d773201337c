/*
 * Shared routing environment: configuration, route table, package and discovery load contexts,
 * serialization type resolver, documentation provider, resource catalog, dependencies and events.
 * GetSharedDependencyContext returns a shared dependency load context, and Finalize takes a
 * processor context, just as controllers and behaviors do.
 */
using Foundation.Configuration;
using Foundation.Discovery;
using Foundation.Documentation;
using Foundation.Localization;
using Foundation.Packaging;
using Foundation.Routing.Events;
using Foundation.Routing.Tables;
using Foundation.Serialization;

namespace Foundation.Routing {
    public interface IRouteEnvironment
    {
        IConfigurationManager Configuration { get; }
        IRouteTable Routes { get; }
        IPackageLoadContext Packages { get; }
        IDiscoveryLoadContext Discovery { get; }
        ISerializationTypeResolver Serialization { get; }
        IDocumentationProvider Documentation { get; }
        IResourceCatalog Resources { get; }
        IDependencySource Dependencies { get; }
        IRouteEvents Events { get; }
        ISharedDependencyLoadContext GetSharedDependencyContext();
        void Finalize(IRouteProcessorContext context);
    }
}
