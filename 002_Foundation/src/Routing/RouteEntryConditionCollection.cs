/*
 * A read-only set of entry conditions combined as a logical AND. A behavior passes only if every
 * condition accepts the review context, and the static helpers apply the same rule across several
 * collections.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Foundation.Discovery;

namespace Foundation.Routing
{
    public class RouteEntryConditionCollection : ReadOnlyCollection<IRouteEntryCondition>, IRouteEntryConditionCollection
    {
        public RouteEntryConditionCollection( IList<IRouteEntryCondition> collection ) : base(collection)
        {
        }

        /// <summary>
        /// Stops at the first failing condition, so an empty collection returns true.
        /// </summary>
        public virtual bool MeetsConditions( IRouteReviewContext context, IRouteBehavior behavior )
        {
            for ( int i = 0; i < this.Items.Count; i++ )
            {
                if ( !this.Items[i].MeetsCondition( context, behavior ) ) return false;
            }
            return true;
        }

        /// <summary>
        /// Short-circuits on the first collection that fails; an empty sequence passes.
        /// </summary>
        public static bool MeetsConditions( IEnumerable<IRouteEntryConditionCollection> managers, IRouteReviewContext context, IRouteBehavior behavior )
        {
            foreach ( IRouteEntryConditionCollection collection in managers )
            {
                if ( !collection.MeetsConditions( context, behavior ) ) return false;
            }
            return true;
        }

        /// <summary>
        /// Does the same check as the sequence overload but takes the collections as params; called
        /// with no collections, it returns true.
        /// </summary>
        public static bool MeetsConditions( IRouteReviewContext context, IRouteBehavior behavior, params IRouteEntryConditionCollection[] managers )
        {
            for(int i = 0; i < managers.Length; i++)
            {
                if ( !managers[i].MeetsConditions( context, behavior ) ) return false;
            }
            return true;
        }
    }
}
