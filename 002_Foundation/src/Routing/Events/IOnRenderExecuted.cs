/*
 * Hook that receives the route event context after rendering has executed.
 */
namespace Foundation.Routing.Events
{
    public interface IOnRenderExecuted
    {
        void OnRenderExecuted(IRouteEventContext context);
    }
}
