/*
 * Sits in the route tree under one host and splits entries by port. A URI without a port registers
 * into Unspecified. Any other URI goes to a per-port table that is created on first registration.
 * Lookups yield the port-less table's results first, then those of the requested port's table if
 * it exists. A request without a port sees only port-less entries.
 */
using System.Collections.Generic;

namespace Foundation.Routing.Tables
{
    internal class RouteHostTable
    {
        internal RoutePortTable Unspecified { get; set; } = new RoutePortTable(null);
        internal Dictionary<int, RoutePortTable> Ports { get; set; } = new Dictionary<int, RoutePortTable>();

        internal RouteHostTable(string host)
        {
            Host = host;
        }

        internal string Host { get; set; }

        internal virtual void RegisterController(IRouteUri uri, IRouteController controller)
        {
            GetRouteTable(uri).RegisterController(uri, controller);
        }

        internal virtual void RegisterRoute(IRouteBehaviorUri uri, IRouteBehavior route)
        {
            GetRouteTable(uri).RegisterRoute(uri, route);
        }

        /// <summary>
        /// Only registration reaches this method, so lookups never create port tables.
        /// </summary>
        internal virtual RoutePortTable GetRouteTable(IRouteUri uri)
        {
            if (uri.Port == null)
                return Unspecified;

            RoutePortTable result;
            if (!Ports.TryGetValue(uri.Port.Value, out result))
            {
                result = new RoutePortTable(uri.Port.Value);
                Ports.Add(uri.Port.Value, result);
            }

            return result;
        }

        internal IEnumerable<IRouteController> FindControllers(IRouteUri uri)
        {
            foreach (var controller in Unspecified.FindControllers(uri))
                yield return controller;

            // Example: a controller registered at port 8080 is not found by a request without a
            // port. A controller registered without a port is found by a request for port 8080.
            if (uri.Port == null)
                yield break;

            if (Ports.TryGetValue(uri.Port.Value, out RoutePortTable table))
            {
                foreach (var controller in table.FindControllers(uri))
                    yield return controller;
            }
        }

        /// <summary>
        /// This follows the same order as FindControllers, reading the port from the request's URI.
        /// </summary>
        internal IEnumerable<PendingRoute> FindRoutes(IRouteReviewContext context)
        {
            foreach (var route in Unspecified.FindRoutes(context))
                yield return route;

            if (context.Request.Uri.Port == null)
                yield break;

            if (Ports.TryGetValue(context.Request.Uri.Port.Value, out RoutePortTable table))
            {
                foreach (var route in table.FindRoutes(context))
                    yield return route;
            }
        }
    }
}
