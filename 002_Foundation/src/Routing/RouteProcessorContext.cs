/*
 * Holds the state of one routed request and swaps the ambient package, discovery and dependency
 * load contexts for that request. SetupAsyncLocals saves the previous ambient values and installs
 * the environment's. Close puts the saved values back, stops timing and stamps Finished.
 * Environment and Dependencies must be set before SetupAsyncLocals runs.
 */
using Foundation.Discovery;
using Foundation.Packaging;
using Foundation.Routing.Events;
using System;
using System.Diagnostics;

namespace Foundation.Routing
{
    /// <summary>
    /// Represents a context for processing a request.
    /// </summary>
    public class RouteProcessorContext : IRouteProcessorContext
    {
        /// <summary>
        /// Timing starts at construction, so Elapsed includes setup done before the pipeline runs.
        /// </summary>
        internal RouteProcessorContext()
        {
            Started = DateTime.UtcNow;

            _watch = Stopwatch.StartNew();
        }

        private readonly Stopwatch _watch;

        private IPackageLoadContext _originalPackages;
        private IDiscoveryLoadContext _originalDiscovery;
        private IDependencyLoadContext _originalDependency;

        public bool IsFaulted { get; internal set; }
        public bool WasHalted { get; internal set; }

        /// <summary>
        /// The UTC time the process began.
        /// </summary>
        public DateTime Started { get; internal set; }

        /// <summary>
        /// The UTC time the process completed (or null if not completed).
        /// </summary>
        public DateTime? Finished { get; internal set; }

        /// <summary>
        /// The time elapsed since the context began.
        /// </summary>
        public TimeSpan Elapsed => _watch.Elapsed;

        public IRouteProcessor Processor { get; internal set; }
        public IRouteEnvironment Environment { get; internal set; }
        public IRouteRequest Request { get; internal set; }

        public IRouteResponse Response { get; internal set; }
        public IDependencyManager Dependencies { get; internal set; }
        public Exception ExceptionRaised { get; internal set; }
        public IRouteBehavior Behavior { get; internal set; }
        public IRequestProperties AdditionalContent { get; internal set; }
        public object ControllerInstance { get; internal set; }

        /// <summary>
        /// Close runs before the flag is set, so the ambient contexts are restored as soon as a
        /// halt is requested. If this happens during a run, the processor calls Close again at the
        /// end, which restamps Finished and restores the same saved values.
        /// </summary>
        public void Halt()
        {
            Close();

            WasHalted = true;
        }

        internal void SetupAsyncLocals()
        {
            _originalPackages = PackageLoadContext.Local;
            PackageLoadContext.Local = Environment.Packages;

            _originalDiscovery = DiscoveryLoadContext.Local;
            DiscoveryLoadContext.Local = Environment.Discovery;

            // Pairs this request's container with the environment's discovery, so ambient
            // dependency lookups during the request resolve against the current request.
            DependencyLoadContext loadContext = new DependencyLoadContext
            {
                Container = Dependencies,
                Discovery = Environment.Discovery
            };

            _originalDependency = DependencyLoadContext.Local;
            DependencyLoadContext.Local = loadContext;
        }

        internal void Close()
        {
            _watch.Stop();

            Finished = DateTime.UtcNow;

            PackageLoadContext.Local = _originalPackages;
            DiscoveryLoadContext.Local = _originalDiscovery;
            DependencyLoadContext.Local = _originalDependency;
        }

        /// <summary>
        /// Copies references to the environment, request, response and dependencies; behavior and
        /// controller instance are not part of the review context.
        /// </summary>
        internal IRouteReviewContext CreateReviewContext()
        {
            return new RouteReviewContext()
            {
                Environment = Environment,
                Request = Request,
                Response = Response,
                Dependencies = Dependencies
            };
        }

        internal IRouteEventContext CreateEventContext()
        {
            return new RouteEventContext(this);
        }
    }
}
