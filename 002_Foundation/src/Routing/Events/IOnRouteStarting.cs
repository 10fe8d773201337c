namespace Foundation.Routing.Events
{
    /// <summary>
    /// Hook that receives the route event context as a route starts.
    /// </summary>
    public interface IOnRouteStarting
    {
        void OnRouteStarting(IRouteEventContext context);
    }
}
