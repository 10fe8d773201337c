/*
 * Collects handler objects and dispatches route lifecycle events to them. Register files an
 * instance into one list per handler interface it implements, and refuses any change while locked.
 * Each On* method calls the handlers in its list in registration order. It stops before the next
 * handler once the context reports WasHalted. RouteEvents implements every handler interface
 * itself, so one instance fans out any single event to all its registered handlers.
 */
using System.Collections.Generic;

namespace Foundation.Routing.Events
{
    public class RouteEvents : IRouteEvents,
        IOnRouteStarting, IOnRouteDiscovered, IOnActionExecuting, IOnActionExecuted, IOnRenderExecuting, IOnRenderExecuted, IOnRouteException
    {
        public RouteEvents()
        {
        }

        /// <summary>
        /// A single static instance shared by all callers, so handlers registered on it receive
        /// events from every dispatch made through it. Only this class can replace it.
        /// </summary>
        public static RouteEvents Default { get; private set; } = new RouteEvents();

        #region Fields > Manager|Lists

        /// <summary>
        /// IsLocked and Lock both defer to this manager, and Register checks it before touching any
        /// list.
        /// </summary>
        private readonly LockRemovalManager _lockManager = new LockRemovalManager();

        private readonly List<IOnRouteStarting> _starting    = new List<IOnRouteStarting>();
        private readonly List<IOnRouteDiscovered> _discovered = new List<IOnRouteDiscovered>();
        private readonly List<IOnActionExecuting> _actionExecuting  = new List<IOnActionExecuting>();
        private readonly List<IOnActionExecuted> _actionExecuted   = new List<IOnActionExecuted>();
        private readonly List<IOnRenderExecuting> _renderExecuting = new List<IOnRenderExecuting>();
        private readonly List<IOnRenderExecuted> _renderExecuted  = new List<IOnRenderExecuted>();
        private readonly List<IOnRouteException> _exception        = new List<IOnRouteException>();

        #endregion

        #region IRouteEvents

        /// <inherit/>
        public bool IsLocked => _lockManager.IsLocked;

        /// <inherit/>
        public ILockRemovalToken Lock()
        {
            // The caller keeps the returned token; while the manager reports locked, Register
            // throws.
            return _lockManager.IssueToken(false);
        }

        /// <inherit/>
        public void Register(object instance)
        {
            // The check comes before any Add, so a refused call leaves every list unchanged.
            if (_lockManager.IsLocked)
            {
                throw LockRemovalManager.BuildLockedException();
            }

            // These are separate ifs, not else-ifs, so an object implementing several interfaces
            // is added to each matching list. A null instance matches none and is ignored. The
            // same instance registered twice is added twice and runs twice per event.
            if (instance is IOnRouteStarting starting)
            {
                _starting.Add(starting);
            }

            if (instance is IOnRouteDiscovered discovered)
            {
                _discovered.Add(discovered);
            }

            if (instance is IOnActionExecuting actionExecuting)
            {
                _actionExecuting.Add(actionExecuting);
            }

            if (instance is IOnActionExecuted actionExecuted)
            {
                _actionExecuted.Add(actionExecuted);
            }

            if (instance is IOnRenderExecuted renderExecuted)
            {
                _renderExecuted.Add(renderExecuted);
            }

            if (instance is IOnRenderExecuting renderExecuting)
            {
                _renderExecuting.Add(renderExecuting);
            }

            if (instance is IOnRouteException exception)
            {
                _exception.Add(exception);
            }
        }

        #endregion

        #region Events (Dispatch)

        /// <inherit/>
        public void OnRouteStarting(IRouteEventContext context)
        {
            // The halt check runs before every call. If the context is already halted on entry, no
            // handler runs. If handler 0 halts, handler 1 is skipped. Count is re-read on each
            // pass, so an unlocked Register made during dispatch is reached in the same pass.
            for (int index = 0; index < _starting.Count && !context.WasHalted; index++)
            {
                _starting[index].OnRouteStarting(context);
            }
        }

        /// <inherit/>
        public void OnRouteDiscovered(IRouteEventContext context)
        {
            for (int index = 0; index < _discovered.Count && !context.WasHalted; index++)
            {
                _discovered[index].OnRouteDiscovered(context);
            }
        }

        /// <inherit/>
        public void OnActionExecuting(IRouteEventContext context)
        {
            for (int index = 0; index < _actionExecuting.Count && !context.WasHalted; index++)
            {
                _actionExecuting[index].OnActionExecuting(context);
            }
        }

        /// <inherit/>
        public void OnActionExecuted(IRouteEventContext context)
        {
            for (int index = 0; index < _actionExecuted.Count && !context.WasHalted; index++)
            {
                _actionExecuted[index].OnActionExecuted(context);
            }
        }

        /// <inherit/>
        public void OnRenderExecuting(IRouteEventContext context)
        {
            for (int index = 0; index < _renderExecuting.Count && !context.WasHalted; index++)
            {
                _renderExecuting[index].OnRenderExecuting(context);
            }
        }

        /// <inherit/>
        public void OnRenderExecuted(IRouteEventContext context)
        {
            for (int index = 0; index < _renderExecuted.Count && !context.WasHalted; index++)
            {
                _renderExecuted[index].OnRenderExecuted(context);
            }
        }

        /// <inherit/>
        public void OnRouteException(IRouteEventContext context)
        {
            // Exception handlers obey the same halt rule, so a halt raised earlier in the request
            // also suppresses them.
            for (int index = 0; index < _exception.Count && !context.WasHalted; index++)
            {
                _exception[index].OnRouteException(context);
            }
        }

        #endregion
    }
}
