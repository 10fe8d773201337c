/*
 * Narrow context used while a request is reviewed for routing. It holds the environment, request,
 * response and a dependency source, with no halt or fault state.
 */
using System;
using Foundation.Collections;
using Foundation.Http;
using Foundation.Serialization;
using Foundation.Serialization.Json;
using Foundation.Discovery;
using System.Collections.Concurrent;
using Foundation.Routing.Tokens;

namespace Foundation.Routing
{
    public interface IRouteReviewContext
    {
        IRouteEnvironment Environment { get; }
        IRouteRequest Request { get; }
        IRouteResponse Response { get; }
        IDependencySource Dependencies { get; }
    }
}
