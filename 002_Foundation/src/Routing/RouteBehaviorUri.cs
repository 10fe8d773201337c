using Foundation.ServiceModel;
using Foundation.Serialization;

namespace Foundation.Routing
{
    /// <summary>
    /// Only the verb is declared here; the other uri members come from the read-only base.
    /// </summary>
    [DataObject("route_behavior_uri")]
    public class RouteBehaviorUri : RouteUriReadOnly, IRouteBehaviorUri
    {
        /// <summary>
        /// Internal constructor, so instances are built inside this assembly, and Verb is assigned
        /// through its protected internal setter.
        /// </summary>
        internal RouteBehaviorUri()
        {
        }

        /// <summary>
        /// If Verb is provided, only this Http Verb pattern will reach the behavior.
        /// </summary>        
        [DataProperty("verb")]
        public string Verb { get; protected internal set; }
    }
}
