using System;
using Foundation.Discovery;
using System.Collections.Generic;
using Foundation.Diagnostics;
using Foundation.ServiceModel;
using Foundation.Routing.Events;

namespace Foundation.Routing
{
    /// <summary>
    /// Describes one controller type and its routing settings, and records request counts and
    /// outcomes in its health monitor.
    /// </summary>
    public class RouteController : IRouteController, IHaveHealthMonitor
    {
        private readonly HealthMonitor _monitor = new HealthMonitor();
        private List<IRouteBehavior> _behaviors;
        private string _id;
        private string _name;

        internal RouteController()
        {
            // The read-only Behaviors view wraps this same list, so AddBehavior changes are
            // visible through Behaviors.
            this._behaviors = new List<IRouteBehavior>();
            this.Behaviors = new RouteBehaviorCollection(this._behaviors);
        }

        /// <summary>
        /// An Id for this controller that allows callers to find it later.
        /// </summary>
        public virtual string Id
        {
            // With no explicit id the type's full name is used, so Controller must be set before
            // Id is read.
            get { return this._id ?? Controller.FullName; }
            protected internal set
            {
                // Blank or whitespace values clear the override, so the getter falls back to the
                // type name again.
                if (!string.IsNullOrWhiteSpace(value))
                {
                    this._id = value;
                    return;
                }
                this._id = null;
            }
        }

        /// <summary>
        /// A logical friendly name
        /// </summary>
        public string Name
        {
            // With no explicit name the short type name is used, which requires Controller to be
            // set.
            get { return this._name ?? Controller.Name; }
            protected internal set
            {
                if (!string.IsNullOrWhiteSpace(value))
                {
                    this._name = value;
                    return;
                }
                this._name = null;
            }
        }

        /// <summary>
        /// Hosts that this controller is allow to answer for.
        /// </summary>
        public IRouteUriCollection Hosts { get; protected internal set; }

        /// <summary>
        /// Priority applied to this controller's routes.
        /// </summary>
        public int? Priority { get; protected internal set; }

        /// <summary>
        /// When true this controller is meant to proxy request to a private intranet.
        /// </summary>
        public bool? IsProxy { get; protected internal set; }

        /// <summary>
        /// Type of the controller to be created.
        /// </summary>
        public Type Controller { get; protected internal set; }

        /// <summary>
        /// Conditions that must be met to allow this controller to attach to the current context.
        /// </summary>
        public IRouteEntryConditionCollection EntryCondtions { get; protected internal set; }

        /// <summary>
        /// Custom attributes for this controller.
        /// </summary>
        public IRouteAttributes Attributes { get; protected internal set; }

        /// <summary>
        /// Dependencies that will be spun up with the controller.
        /// </summary>
        public IDependencySource Dependencies { get; protected internal set; }

        /// <summary>
        /// Events to be notified of pre/post request execution.
        /// </summary>
        public IRouteEvents Events { get; protected internal set; }

        /// <summary>
        /// A list of additional behaviors that can be applied to controller activitied.
        /// </summary>
        public IRouteBehaviorCollection Behaviors { get; protected internal set; }

        /// <summary>
        /// Constructor used to create new controller instances.
        /// </summary>
        protected internal DependencyType Constructor { get; set; }

        /// <summary>
        /// Counts the request before construction, so a failed injection still counts as a request.
        /// Dependencies come from the request context rather than from this controller's own
        /// Dependencies.
        /// </summary>
        public virtual object GetControllerInstance( IRouteProcessorContext context )
        {
            this._monitor.LogRequest();
            return Constructor.InjectInstance(
                new DependencyLoadContext()
                {
                    Container = context.Dependencies,
                    Discovery = context.Environment.Discovery
                }
                ,true) ;
        }

        /// <summary>
        /// Appends to the list that Behaviors wraps.
        /// </summary>
        protected internal void AddBehavior( IRouteBehavior behavior ) {
            this._behaviors.Add( behavior );
        }

        /// <summary>
        /// With a response, success means not faulted and not carrying an anomaly content that
        /// cannot be repaired. Without a response, only the faulted flag decides. The elapsed time
        /// is recorded either way.
        /// </summary>
        public void Finalize( IRouteProcessorContext context )
        {
            this._monitor.LogOutcome(context.Response != null ?
                 !(context.IsFaulted || context.Response.Content is IAnomalyContainer anomalyContent && !Responses.IsRepairable(anomalyContent, false)) :
                 !context.IsFaulted, context.Elapsed);
        }

        public HealthMonitor GetHealthMonitor()
        {
            return this._monitor;
        }
    }
}
