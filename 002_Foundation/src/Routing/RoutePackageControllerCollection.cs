/*
 * A mutable list of package controller entries, each naming a dependency path plus its own scope
 * settings; RoutePackage registers them in list order.
 */
using System.Collections.Generic;
using Foundation.Serialization;

namespace Foundation.Routing
{
    [DataObject("route_controllers")]
    public class RoutePackageControllerCollection : List<RoutePackageController>
    {
        public RoutePackageControllerCollection()
        {
        }

        public RoutePackageControllerCollection( int capacity ) : base(capacity)
        {
        }

        public RoutePackageControllerCollection(IEnumerable<RoutePackageController> collection ) : base(collection)
        {
        }

        /// <summary>
        /// Appends to and returns the same left list; a null right is ignored, and a null left is
        /// replaced by a new list.
        /// </summary>
        public static RoutePackageControllerCollection operator +(RoutePackageControllerCollection left, RoutePackageController right )
        {
            if ( right == null ) return left;
            if ( left == null ) left = new RoutePackageControllerCollection();
            left.Add( right );
            return left;
        }
    }
}
