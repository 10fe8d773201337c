/*
 * Result object run against a route processor context that yields a RouteResponseOutcome
 * asynchronously.
 */
using System.Threading.Tasks;


namespace Foundation.Routing {
    public interface IActionResult
    {
        Task<RouteResponseOutcome> ExecuteResultAsync(IRouteProcessorContext context);
    }
}
