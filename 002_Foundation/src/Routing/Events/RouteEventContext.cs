/*
 * Exposes a routing processor's per-request state to event handlers by forwarding every property
 * and Halt to one wrapped RouteProcessorContext. The setters write straight through to that
 * context. A change a handler makes to the faulted flag, the exception, the behavior, the
 * additional content or the controller instance is therefore seen by the processor and by every
 * later handler. The class keeps no state of its own apart from the reference.
 */
using System;
using Foundation.Discovery;

namespace Foundation.Routing.Events
{
        public class RouteEventContext : IRouteEventContext
        {
            /// <summary>
            /// All reads and writes go through this reference, and the constructor does not check
            /// it, so a null context makes every member throw on first use.
            /// </summary>
            readonly RouteProcessorContext _context;

            /// <summary>
            /// Initializes the <see cref="RouteEventContext"/> class.
            /// </summary>
            /// <param name="context">The <see cref="RouteProcessorContext"/> association.</param>
            internal RouteEventContext(RouteProcessorContext context)
            {
                _context = context;
            }

            /// <inherit/>
            public IRouteEnvironment Environment => _context.Environment;

            /// <inherit/>
            public IRouteRequest Request => _context.Request;

            /// <inherit/>
            public IRouteResponse Response => _context.Response;

            /// <inherit/>
            public IDependencyManager Dependencies => _context.Dependencies;

            /// <inherit/>
            public bool IsFaulted
            {
                get { return _context.IsFaulted; }
                // Writes the processor's own flag, so later stages read the value set here.
                set { _context.IsFaulted = value; }
            }

            /// <inherit/>
            public Exception ExceptionRaised
            {
                get { return _context.ExceptionRaised; }
                set { _context.ExceptionRaised = value; }
            }

            /// <inherit/>
            public IRouteBehavior Behavior
            {
                get { return _context.Behavior; }
                set { _context.Behavior = value; }
            }

            /// <inherit/>
            public IRequestProperties AdditionalContent
            {
                get { return _context.AdditionalContent; }
                set { _context.AdditionalContent = value; }
            }

            /// <inherit/>
            public object ControllerInstance
            {
                get { return _context.ControllerInstance; }
                set { _context.ControllerInstance = value; }
            }

            /// <inherit/>
            public bool WasHalted => _context.WasHalted;

            /// <inherit/>
            public void Halt()
            {
                // After this call WasHalted reports the processor's halted state, which the
                // RouteEvents dispatch loops check before calling each further handler.
                _context.Halt();
            }
        }
}
