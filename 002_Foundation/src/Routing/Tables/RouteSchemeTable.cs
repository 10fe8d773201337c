/*
 * Splits route-tree entries by host beneath one scheme. Hosts are trimmed and compared ignoring
 * case. Host-less entries go to Unspecified and are offered to every request. Lookups yield
 * Unspecified's results before those of the host's own table, and each lower level repeats that
 * pattern, so host-, port- and path-agnostic entries precede more specific ones.
 */
using System;
using System.Collections.Generic;

namespace Foundation.Routing.Tables
{
    internal class RouteSchemeTable
    {
        internal RouteHostTable Unspecified { get; set; } = new RouteHostTable(null);
        /// <summary>
        /// The case-insensitive comparer makes "API.host" and "api.host" one entry.
        /// </summary>
        internal Dictionary<string, RouteHostTable> Hosts { get; set; } = new Dictionary<string, RouteHostTable>(StringComparer.OrdinalIgnoreCase);

        internal RouteSchemeTable(string scheme)
        {
            Scheme = scheme;
        }

        internal string Scheme { get; set; }

        internal virtual void RegisterController(IRouteUri uri, IRouteController controller)
        {
            GetRouteTable(uri).RegisterController(uri, controller);
        }

        internal virtual void RegisterRoute(IRouteBehaviorUri uri, IRouteBehavior route)
        {
            GetRouteTable(uri).RegisterRoute(uri, route);
        }

        /// <summary>
        /// A blank host selects Unspecified. Any other host is trimmed and gets a table on first
        /// registration.
        /// </summary>
        internal virtual RouteHostTable GetRouteTable(IRouteUri uri)
        {
            if (string.IsNullOrWhiteSpace(uri.Host))
                return Unspecified;

            var host = uri.Host.Trim();

            if (!Hosts.TryGetValue(host, out RouteHostTable result))
            {
                result = new RouteHostTable(host);
                Hosts.Add(host, result);
            }

            return result;
        }

        /// <summary>
        /// Example: a controller registered for host "API.host" is found by a request whose host is
        /// " api.host ".
        /// </summary>
        internal IEnumerable<IRouteController> FindControllers(IRouteUri uri)
        {
            foreach (var controller in Unspecified.FindControllers(uri))
                yield return controller;

            if (string.IsNullOrWhiteSpace(uri.Host))
                yield break;

            var host = uri.Host.Trim();

            if (Hosts.TryGetValue(host, out RouteHostTable table))
            {
                foreach (var controller in table.FindControllers(uri))
                    yield return controller;
            }
        }

        /// <summary>
        /// A request without a host sees only the host-less entries.
        /// </summary>
        internal IEnumerable<PendingRoute> FindRoutes(IRouteReviewContext context)
        {
            foreach (var route in Unspecified.FindRoutes(context))
                yield return route;

            if (string.IsNullOrWhiteSpace(context.Request.Uri.Host))
                yield break;

             var host = context.Request.Uri.Host.Trim();

            if (Hosts.TryGetValue(host, out RouteHostTable table))
            {
                foreach (var route in table.FindRoutes(context))
                    yield return route;
            }
        }
    }
}
