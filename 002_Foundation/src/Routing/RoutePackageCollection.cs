/*
 * A mutable list of route packages that registers each package in order against one registration,
 * with a + operator for appending.
 */
using System.Collections.Generic;
using Foundation.Serialization;

namespace Foundation.Routing
{
    [DataObject("route_packages")]
    public class RoutePackageCollection : List<RoutePackage>
    {
        public RoutePackageCollection()
        {
        }

        public RoutePackageCollection( int capacity ) : base(capacity)
        {
        }

        public RoutePackageCollection(IEnumerable<RoutePackage> collection ) : base(collection)
        {
        }

        /// <summary>
        /// Passes null hosts, so each package uses the registration's own hosts.
        /// </summary>
        public virtual void RegisterTo( IRouteRegistration registration ) => this.RegisterTo(registration, null);

        /// <summary>
        /// A package that throws stops the loop, so the packages after it are not registered.
        /// </summary>
        public virtual void RegisterTo( IRouteRegistration registration, RouteUriCollection hosts )
        {
            foreach ( RoutePackage package in this )
            {
                package.RegisterTo( registration, hosts);
            }
        }

        /// <summary>
        /// Changes left in place; a null right returns left as it is, and a null left gets a new
        /// list.
        /// </summary>
        public static RoutePackageCollection operator +(RoutePackageCollection left, RoutePackage right )
        {
            if ( right == null ) return left;
            if ( left == null ) left = new RoutePackageCollection();
            left.Add( right );
            return left;
        }
    }
}
