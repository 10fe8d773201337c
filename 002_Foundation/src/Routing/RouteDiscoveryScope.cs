/*
 * A single discovery scope. It combines its own host list with the hosts passed down from its
 * parent, then registers routes from assemblies, explicit types and packages under that combined
 * host set.
 */
using Foundation.Serialization;

namespace Foundation.Routing
{
    [DataObject("route_discovery_scope")]
    public class RouteDiscoveryScope
    {
        [DataProperty( "hosts" )]
        public RouteUriCollection Hosts { get; set; } = new RouteUriCollection();

        [DataProperty( "packages" )]
        public RoutePackageCollection Packages { get; set; } = new RoutePackageCollection();

        public RouteAssemblyCollection Assemblies { get; set; } = new RouteAssemblyCollection();

        public RouteTypeControllerCollection Types { get; set; } = new RouteTypeControllerCollection();

        public virtual void RegisterTo( IRouteRegistration registration, RouteUriCollection hosts = null )
        {
            if ( !RouteUriCollection.DetermineHosts( this.Hosts, hosts, out RouteUriCollection routeHosts ) )
                return;

            // The order is fixed: assemblies, then types, then packages, all sharing one combined
            // host list.
            this.Assemblies.RegisterTo( registration, routeHosts );
            this.Types.RegisterTo( registration, routeHosts );
            this.Packages.RegisterTo( registration, routeHosts );
        }
    }
}
