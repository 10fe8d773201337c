/*
 * Context shared by the route event hooks. Environment, request, response and dependencies are
 * read-only. The fault flag, raised exception, behavior, extra content and controller instance can
 * be set.
 */
using System;
using Foundation.Serialization;
using Foundation.Discovery;

namespace Foundation.Routing.Events
{
    public interface IRouteEventContext
    {
        IRouteEnvironment Environment { get; }
        IRouteRequest Request { get; }
        IRouteResponse Response { get; }

        IDependencyManager Dependencies { get; }

        bool IsFaulted { get; set; }
        Exception ExceptionRaised { get; set; }

        IRouteBehavior Behavior { get; set; }
        IRequestProperties AdditionalContent { get; set; }
        object ControllerInstance { get; set; }
        bool WasHalted { get; }

        void Halt();
    }
}
