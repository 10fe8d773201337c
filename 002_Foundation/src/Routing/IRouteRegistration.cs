/*
 * Lets routes and controllers be registered against a set of host uris within an environment.
 */
using System;

namespace Foundation.Routing
{
    public interface IRouteRegistration
    {
        RouteUriCollection Hosts { get; }
        IRouteEnvironment Environment { get; }

        void RegisterRoute(IRouteBehavior route);
        void RegisterController(IRouteController controller);
    }
}
