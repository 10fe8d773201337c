/*
 * Passes route behaviors and controllers to the two callbacks supplied at construction, so
 * registering code does not need to know where they end up. The Hosts and Environment setters are
 * protected internal, so only this assembly or a subclass can fill them.
 */
using System;

namespace Foundation.Routing
{
    public class RouteRegistration : IRouteRegistration
    {
        private Action<IRouteBehavior> _register;
        private Action<IRouteController> _registerController;

        /// <summary>
        /// Each callback is invoked exactly as given, once per registered item, and the constructor
        /// is reachable only from this assembly or a subclass.
        /// </summary>
        protected internal RouteRegistration(Action<IRouteBehavior> behaviors, Action<IRouteController> controllers)
        {
            _register = behaviors;
            _registerController = controllers;
        }

        public RouteUriCollection Hosts { get; protected internal set; }

        public IRouteEnvironment Environment { get; protected internal set; }

        public virtual void RegisterRoute(IRouteBehavior route)
        {
            _register(route);
        }

        public virtual void RegisterController(IRouteController controller)
        {
            _registerController(controller);
        }
    }
}
