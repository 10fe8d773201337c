/*
 * Forms the leaf of the route tree: for one path, it keeps controllers and behaviors, with
 * behaviors split by verb. Controllers are returned as a whole, without verb filtering. Behaviors
 * with a blank verb go to Unspecified. The others go into lists keyed by the trimmed verb,
 * compared ignoring case.
 */
using System;
using System.Collections.Generic;

namespace Foundation.Routing.Tables
{
    internal class RoutePathTable
    {
        internal List<IRouteController> Controllers { get; set; } = new List<IRouteController>();
        internal List<IRouteBehavior> Unspecified { get; set; } = new List<IRouteBehavior>();
        /// <summary>
        /// The case-insensitive comparer lets "get" and "GET" share one list.
        /// </summary>
        internal Dictionary<string, List<IRouteBehavior>> Verbs { get; set; } = new Dictionary<string, List<IRouteBehavior>>(StringComparer.OrdinalIgnoreCase);

        internal RoutePathTable(string path)
        {
            Path = path;
        }

        internal string Path { get; set; }

        /// <summary>
        /// The uri argument is not used, and every call appends, so registering the same controller
        /// twice returns it twice.
        /// </summary>
        internal virtual void RegisterController(IRouteUri uri, IRouteController controller)
        {
            Controllers.Add(controller);
        }

        internal virtual void RegisterRoute(IRouteBehaviorUri uri, IRouteBehavior route)
        {
            GetRouteTable(uri.Verb).Add(route);
        }

        /// <summary>
        /// Example: " get " is trimmed to "get" and then lands in the same list as "GET". A null or
        /// whitespace verb selects Unspecified.
        /// </summary>
        internal virtual List<IRouteBehavior> GetRouteTable(string verb)
        {
            if (string.IsNullOrWhiteSpace(verb))
                return Unspecified;

            var path = verb.Trim();

            if (!Verbs.TryGetValue(path, out var result))
            {
                result = new List<IRouteBehavior>();
                Verbs.Add(path, result);
            }

            return result;
        }

        /// <summary>
        /// The live list is returned rather than a copy, so registering a controller while a caller
        /// is still enumerating this result makes the enumeration throw.
        /// </summary>
        internal IEnumerable<IRouteController> FindControllers(IRouteUri uri)
        {
            return Controllers;
        }

        internal IEnumerable<PendingRoute> FindRoutes(IRouteReviewContext context)
        {
            var verb = context.Request.Verb;
            List<IRouteBehavior> table;

            // A request without a verb sees only verb-less behaviors, and a request with a verb
            // sees the verb-less ones followed by that verb's list.
            foreach (var route in Unspecified)
            {
                yield return new PendingRoute { Behavior = route, AdditionalContent = null };
            }

            // The request verb is trimmed and compared ignoring case, the same way registration
            // stores it.
            if (string.IsNullOrWhiteSpace(verb) || !Verbs.TryGetValue(verb.Trim(), out table))
                yield break;

            foreach (var route in table)
            {
                yield return new PendingRoute { Behavior = route, AdditionalContent = null };
            }
        }
    }
}
