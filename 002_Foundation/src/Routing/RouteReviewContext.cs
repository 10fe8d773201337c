/*
 * Carries the environment, request, response and dependencies for one request, as read by the
 * route tables' FindRoutes methods. Its constructor and setters are internal, so only this
 * assembly can build and fill it.
 */
using Foundation.Discovery;

namespace Foundation.Routing
{
    public class RouteReviewContext : IRouteReviewContext
    {
        internal RouteReviewContext()
        {
        }

        public IRouteEnvironment Environment { get; internal set; }
        public IRouteRequest Request { get; internal set; }
        public IRouteResponse Response { get; internal set; }
        public IDependencySource Dependencies { get; internal set; }
    }
}
