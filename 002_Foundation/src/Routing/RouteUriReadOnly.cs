/*
 * Holds the same five URI parts as RouteUri, but its constructor and setters are internal or
 * protected internal. Instances therefore come from RouteUri.MakeReadOnly or other code in this
 * assembly. It serializes with the same property names under its own data-object name, and it uses
 * RouteUri.IsChildUri for matching.
 */
using Foundation.Serialization;

namespace Foundation.Routing
{
    [DataObject("route_uri_readonly")]
    public class RouteUriReadOnly : IRouteUri
    {
        internal RouteUriReadOnly()
        {
        }

        [DataProperty("scheme")]
        public string Scheme { get; protected internal set; }

        [DataProperty("host")]
        public string Host { get; protected internal set; }

        [DataProperty("port")]
        public int? Port { get; protected internal set; }

        [DataProperty("path")]
        public string Path { get; protected internal set; }

        [DataProperty("priority")]
        public int? Priority { get; protected internal set; }

        public virtual bool IsChildUri(IRouteUri requested)
        {
            return RouteUri.IsChildUri(this, requested);
        }
    }
}
