/*
 * Sits in the route tree and splits entries by path. A path is trimmed and given a trailing slash,
 * so "/api" and "/api/" share one entry, and keys compare ignoring case. Lookup is an exact match
 * on the normalized path, not a prefix search, so a request for "/api/users" does not reach
 * entries registered at "/api". Lookups yield the path-less table's results first, then those of
 * the matching path's table.
 */
using System;
using System.Collections.Generic;

namespace Foundation.Routing.Tables
{
    internal class RoutePortTable
    {
        internal RoutePathTable Unspecified { get; set; } = new RoutePathTable(null);
        /// <summary>
        /// Keys are always normalized paths that end in "/".
        /// </summary>
        internal Dictionary<string, RoutePathTable> Paths { get; set; } = new Dictionary<string, RoutePathTable>(StringComparer.OrdinalIgnoreCase);

        internal RoutePortTable(int? port)
        {
            Port = port;
        }

        internal int? Port { get; set; }

        internal virtual void RegisterController(IRouteUri uri, IRouteController controller)
        {
            GetRouteTable(uri).RegisterController(uri, controller);
        }

        internal virtual void RegisterRoute(IRouteBehaviorUri uri, IRouteBehavior route)
        {
            GetRouteTable(uri).RegisterRoute(uri, route);
        }

        /// <summary>
        /// Example: " /Orders " becomes "/Orders/", and a later "/orders" lookup reaches the same
        /// table because keys ignore case. A blank path selects Unspecified.
        /// </summary>
        internal virtual RoutePathTable GetRouteTable(IRouteUri uri)
        {
            if (string.IsNullOrWhiteSpace(uri.Path))
                return Unspecified;

            var path = uri.Path.Trim();
            // The path is non-empty here, because whitespace-only paths returned earlier, so
            // indexing its last character is valid.
            if (path[path.Length - 1] != '/') path += "/"; // Ensure path ends with / to ensure partial path matches do not happen

            if (!Paths.TryGetValue(path, out var result))
            {
                result = new RoutePathTable(path);
                Paths.Add(path, result);
            }

            return result;
        }

        /// <summary>
        /// The normalization here must match GetRouteTable's; otherwise registered entries could
        /// not be found.
        /// </summary>
        internal IEnumerable<IRouteController> FindControllers(IRouteUri uri)
        {
            foreach (var controller in Unspecified.FindControllers(uri))
                yield return controller;

            if (string.IsNullOrWhiteSpace(uri.Path))
                yield break;

            // Trimming and the slash rule repeat GetRouteTable's steps, so a request for "/orders"
            // reaches the table registered as "/Orders/".
            var path = uri.Path.Trim();
            if (path[path.Length - 1] != '/') path += "/";  // Ensure path ends with / to ensure partial path matches do not happen

            if (Paths.TryGetValue(path, out RoutePathTable table))
            {
                foreach (var controller in table.FindControllers(uri))
                    yield return controller;
            }
        }

        /// <summary>
        /// This follows the same order as FindControllers, using the path from the request's URI.
        /// </summary>
        internal IEnumerable<PendingRoute> FindRoutes(IRouteReviewContext context)
        {
            foreach (var route in Unspecified.FindRoutes(context))
                yield return route;

            if (string.IsNullOrWhiteSpace(context.Request.Uri.Path))
                yield break;

            var path = context.Request.Uri.Path.Trim();
            if (path[path.Length - 1] != '/') path += "/"; // Ensure path ends with / to ensure partial path matches do not happen

            if (Paths.TryGetValue(path, out RoutePathTable table))
            {
                foreach (var route in table.FindRoutes(context))
                    yield return route;
            }
        }
    }
}
