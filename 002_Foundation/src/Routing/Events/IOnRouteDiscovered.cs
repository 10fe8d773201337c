/*
 * Hook that receives the route event context when a route is discovered.
 */
namespace Foundation.Routing.Events
{
    public interface IOnRouteDiscovered
    {
        void OnRouteDiscovered(IRouteEventContext context);
    }
}
