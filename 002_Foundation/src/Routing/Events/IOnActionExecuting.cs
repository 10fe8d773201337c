/*
 * Hook that receives the route event context before an action executes.
 */
using Foundation.ServiceModel;

namespace Foundation.Routing.Events
{
    public interface IOnActionExecuting
    {
        void OnActionExecuting(IRouteEventContext context);
    }
}
