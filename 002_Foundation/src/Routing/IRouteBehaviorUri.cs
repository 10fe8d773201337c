/*
 * Route URI that also carries a verb string; it deserializes as RouteBehaviorUri by default.
 */
using Foundation.Serialization;

namespace Foundation.Routing {
    [DataObject("route_behavior_uri", DefaultType = typeof(RouteBehaviorUri))]
    public interface IRouteBehaviorUri : IRouteUri
    {
        string Verb { get; }
    }
}
