/*
 * Top level of discovery configuration: it narrows the registration's hosts by its own host list,
 * then hands the result to each configured discovery scope.
 */
using Foundation.Discovery;
using Foundation.Serialization;
using Foundation.Routing.Tables;

namespace Foundation.Routing
{
    [DataObject("route_discovery")]
    public class RouteDiscovery
    {
        [DataProperty("hosts")]
        public RouteUriCollection Hosts { get; set; } = new RouteUriCollection();

        [DataProperty("scopes")]
        public RouteDiscoveryScopeCollection Scopes { get; set; } = new RouteDiscoveryScopeCollection(); 

        public virtual void RegisterTo( IRouteRegistration registration )
        {
            // When DetermineHosts returns false, nothing is registered at all; otherwise its
            // output replaces both host lists for every scope.
            if ( !RouteUriCollection.DetermineHosts( this.Hosts, registration.Hosts, out RouteUriCollection hosts ) )
                return;

            this.Scopes.RegisterTo( registration, hosts );
        }

    }
}
