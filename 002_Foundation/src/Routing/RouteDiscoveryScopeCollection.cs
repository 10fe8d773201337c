/*
 * A mutable list of discovery scopes that forwards a registration to each scope in list order,
 * with a + operator for building the list one scope at a time.
 */
using System.Collections.Generic;
using Foundation.Serialization;

namespace Foundation.Routing
{
    [DataObject("route_scopes")]
    public class RouteDiscoveryScopeCollection : List<RouteDiscoveryScope>
    {
        public RouteDiscoveryScopeCollection()
        {
        }

        public RouteDiscoveryScopeCollection( int capacity ) : base(capacity)
        {
        }

        public RouteDiscoveryScopeCollection(IEnumerable<RouteDiscoveryScope> collection ) : base(collection)
        {
        }

        /// <summary>
        /// The hosts pass unchanged to every scope, and each scope narrows them itself; an empty
        /// list registers nothing.
        /// </summary>
        public virtual void RegisterTo( IRouteRegistration registration, RouteUriCollection hosts = null )
        {
            foreach ( var scope in this )
            {
                scope.RegisterTo( registration, hosts );
            }
        }

        /// <summary>
        /// Changes and returns the left list rather than copying it. A null right returns left as
        /// it is, even if left is null, and a null left gets a new list.
        /// </summary>
        public static RouteDiscoveryScopeCollection operator +( RouteDiscoveryScopeCollection left, RouteDiscoveryScope right )
        {
            if ( right == null ) return left;
            if ( left == null ) left = new RouteDiscoveryScopeCollection();
            left.Add( right );
            return left;
        }
    }
}
