/*
 * Route address made of scheme, host, optional port, path and optional priority. IsChildUri tests
 * a requested uri against this uri, and the serializable collection offers the same test.
 */
using System.Collections.Generic;
using Foundation.Routing.Tokens;
using Foundation.Serialization;

namespace Foundation.Routing
{
    [DataObject("route_uri", DefaultType = typeof(RouteUri))]
    public interface IRouteUri
    {
        string Scheme { get; }
        string Host { get; }
        int? Port { get; }
        string Path { get; }
        int? Priority { get; }

        bool IsChildUri(IRouteUri requested);
    }

    [DataObject("routes_uris", DefaultType = typeof(RouteUriCollection))]
    public interface IRouteUriCollection : IReadOnlyList<IRouteUri>
    {
        bool IsChildUri(IRouteUri requested);
    }
}
