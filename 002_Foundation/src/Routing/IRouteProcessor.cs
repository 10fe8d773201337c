/*
 * Runs a route for a request and response. The optional next continuation defaults to null.
 */
using System;
using System.Threading.Tasks;
using Foundation.Collections;
using Foundation.Http;
using Foundation.Routing.Tokens;
using Foundation.ServiceModel;

namespace Foundation.Routing
{
    public interface IRouteProcessor
    {
        Task ExecuteAsync(IRouteRequest request, IRouteResponse response, Func<Task> next = null);
    }
}
