using System.Collections.Generic;
using Foundation.Serialization;
using System.Collections.ObjectModel;

namespace Foundation.Routing
{
    [DataObject("routes_behavior_uris")]
    public class RouteBehaviorUriCollection : ReadOnlyCollection<IRouteBehaviorUri>, IRouteBehaviorUriCollection
    {
        public RouteBehaviorUriCollection(IList<IRouteBehaviorUri> list) : base(list)
        {
        }

        /// <summary>
        /// Takes a given uri and tests wether this route uri would consider it a child.
        /// </summary>
        /// <param name="requested">The uri to be tested</param>
        public virtual bool IsChildUri(IRouteUri requested)
        {
            foreach (IRouteUri routeUri in Items)
            {
                if (routeUri.IsChildUri(requested))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
