/*
 * Read-only set of behavior URIs that can test whether a requested route URI is a child of them.
 */
using Foundation.Serialization;
using System.Collections.Generic;

namespace Foundation.Routing {
    [DataObject("routes_behavior_uris", DefaultType = typeof(RouteBehaviorUriCollection))]
    public interface IRouteBehaviorUriCollection : IReadOnlyCollection<IRouteBehaviorUri>
    {
        bool IsChildUri(IRouteUri requested);
    }
}
