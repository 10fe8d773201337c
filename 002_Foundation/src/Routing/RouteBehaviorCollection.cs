/*
 * Wraps the caller's list of route behaviors in a read-only view, so later additions to that list
 * still show through.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Foundation.Routing
{
    public class RouteBehaviorCollection : ReadOnlyCollection<IRouteBehavior>, IRouteBehaviorCollection
    {
        public RouteBehaviorCollection(IList<IRouteBehavior> collection) : base(collection)
        {
        } 
    }
}
