/*
 * Read-only view of one route run: the fault and halt flags, start and finish times with the
 * elapsed span, the processor, request, response, environment, dependencies, raised exception,
 * chosen behavior and controller.
 */
using System;
using Foundation.Discovery;
using Foundation.Serialization;

namespace Foundation.Routing
{
    public interface IRouteProcessorContext
    {
        bool IsFaulted { get; }
        bool WasHalted { get; }

        DateTime Started { get; }
        /// <summary>
        /// Nullable, so a run can lack a finish time.
        /// </summary>
        DateTime? Finished { get; }
        TimeSpan Elapsed { get; }

        IRouteProcessor Processor { get; }
        IRouteEnvironment Environment { get; }
        IRouteRequest Request { get; }
        IRouteResponse Response { get; }
        IDependencyManager Dependencies { get; }

        Exception ExceptionRaised { get; }

        IRouteBehavior Behavior { get; }
        IRequestProperties AdditionalContent { get; }
        object ControllerInstance { get; }
        
        /// <summary>
        /// The only member here that acts rather than reads.
        /// </summary>
        void Halt();
    }
}
