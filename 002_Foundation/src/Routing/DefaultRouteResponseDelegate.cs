/*
 * Asynchronous route response handler that takes a processor context and yields a
 * RouteResponseOutcome.
 */
using System.Threading.Tasks;

namespace Foundation.Routing {
    public delegate Task<RouteResponseOutcome> DefaultRouteResponseDelegate(IRouteProcessorContext context);
}
