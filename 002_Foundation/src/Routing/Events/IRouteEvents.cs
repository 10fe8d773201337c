namespace Foundation.Routing.Events
{
    /// <summary>
    /// Holds the listeners registered for route events and dispatches each event to them.
    /// </summary>
    public interface IRouteEvents :
        IOnRouteStarting, IOnRouteDiscovered, IOnActionExecuting, IOnActionExecuted, IOnRenderExecuting, IOnRenderExecuted, IOnRouteException
    {
        bool IsLocked { get; }
        ILockRemovalToken Lock();
        void Register(object instance);
    }
}
