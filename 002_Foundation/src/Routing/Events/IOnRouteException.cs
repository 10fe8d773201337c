/*
 * Hook that receives the route event context when a route raises an exception.
 */
using Foundation.ServiceModel;

namespace Foundation.Routing.Events
{
    public interface IOnRouteException
    {
        void OnRouteException(IRouteEventContext context);
    }
}
