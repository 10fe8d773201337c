/*
 * Holds sets of URI patterns. A requested URI counts as covered when any pattern in the set
 * accepts it through IsChildUri. DetermineHosts narrows requested hosts to allowed ones. If either
 * side is null or empty, it defers wholly to the other. Otherwise it keeps only the requested
 * entries that some allowed pattern covers, and it returns false when none survive. The read-only
 * variant offers the same coverage test over a wrapped list.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Foundation.Collections;
using Foundation.Serialization;

namespace Foundation.Routing
{
    [DataObject("routes_uris")]
    public class RouteUriCollection : LockableCollection<IRouteUri>, IRouteUriCollection
    {
        public RouteUriCollection() { }

        public RouteUriCollection(int capacity) : base(capacity) { }

        public RouteUriCollection(IEnumerable<IRouteUri> collection) : base(collection) { }

        public static bool DetermineHosts(RouteUriCollection requested, RouteUriCollection allowed, out RouteUriCollection result)
        {
            // With no requested hosts, the allowed collection itself is returned rather than a
            // copy. The method returns true even when both sides are empty.
            if (requested == null || requested.Count == 0)
            {
                result = allowed ?? new RouteUriCollection(0);
                return true;
            }

            if (allowed == null || allowed.Count == 0)
            {
                result = requested ?? new RouteUriCollection(0);
                return true;
            }

            result = new RouteUriCollection(requested.Count);

            foreach (var item in requested)
            {
                if (allowed.IsChildUri(item))
                    result.Add(item);
            }

            return result.Count > 0;
        }

        /// <summary>
        /// An empty collection covers nothing, so it always returns false.
        /// </summary>
        public virtual bool IsChildUri(IRouteUri requested)
        {
            foreach (var item in this)
            {
                if (item.IsChildUri(requested))
                    return true;
            }

            return false;
        }
    }

    [DataObject("readonly_routes_uris")]
    public class RouteUriCollectionReadOnly : ReadOnlyCollection<IRouteUri>, IRouteUriCollection
    {
        /// <summary>
        /// ReadOnlyCollection wraps the given list as a view, so later changes to that list are
        /// visible here.
        /// </summary>
        public RouteUriCollectionReadOnly(IList<IRouteUri> list) : base(list)
        {
        }

        public virtual bool IsChildUri(IRouteUri requested)
        {
            foreach (var item in Items)
            {
                if (item.IsChildUri(requested))
                    return true;
            }

            return false;
        }
    }
}
