/*
 * Hook that receives the route event context before rendering executes.
 */
namespace Foundation.Routing.Events
{
    public interface IOnRenderExecuting
    {
        void OnRenderExecuting(IRouteEventContext context);
    }
}
