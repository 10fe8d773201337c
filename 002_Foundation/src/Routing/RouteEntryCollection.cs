/*
 * A mutable list of partial route entry definitions, expanded against a base definition to give
 * one merged definition per entry.
 */
using System.Collections.Generic;

namespace Foundation.Routing
{
    public class RouteEntryCollection : List<IRouteEntryDefinition>
    {
        public RouteEntryCollection()
        {
        }

        public RouteEntryCollection( int capacity ) : base(capacity)
        {
        }

        public RouteEntryCollection(IEnumerable<IRouteEntryDefinition> collection ) : base(collection)
        {
        }

        /// <summary>
        /// Lazily yields each entry's BuildFor result in list order. A null base yields nothing,
        /// and no entry is built until the result is enumerated.
        /// </summary>
        public IEnumerable<IRouteEntryDefinition> BuildFor(IRouteEntryDefinition baseScheme, bool isStaticPriority = false)
        {
            if(baseScheme == null) yield break;
            foreach ( IRouteEntryDefinition partial in this)
            {
                yield return partial.BuildFor(baseScheme, isStaticPriority);
            }
        }

        /// <summary>
        /// Adds to and returns the same left list; a null right is ignored, and a null left is
        /// replaced by a new list.
        /// </summary>
        public static RouteEntryCollection operator +(RouteEntryCollection left, IRouteEntryDefinition right )
        {
            if ( right == null ) return left;
            if ( left == null ) left = new RouteEntryCollection();
            left.Add( right );
            return left;
        }
    }
}
