/*
 * Hook that receives the route event context after an action executes.
 */
using Foundation.ServiceModel;

namespace Foundation.Routing.Events
{
    public interface IOnActionExecuted
    {
        void OnActionExecuted(IRouteEventContext context);
    }
}
