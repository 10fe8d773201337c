/*
 * Collects controller types and registers each type's routes through
 * AttributeRouteRegistration.Default. A Type converts implicitly into an entry and the + operator
 * appends to the collection, so a list can be built as `list += typeof(SomeController)`. During
 * registration, every entry receives one shared scope whose hosts come from the argument, else
 * from the registration, else an empty collection. The entry itself is passed alongside as the
 * local scope.
 */
using System;
using System.Collections.Generic;

namespace Foundation.Routing
{
    public class RouteTypeController : RouteControllerScope
    {
        public Type ControllerType { get; set; }

        /// <summary>
        /// A null Type produces an entry whose ControllerType is null rather than a null entry.
        /// </summary>
        public static implicit operator RouteTypeController(Type right)
        {
            return new RouteTypeController() { ControllerType = right };
        }
    }

    public class RouteTypeControllerCollection : List<RouteTypeController>
    {
        public RouteTypeControllerCollection()
        {
        }

        public RouteTypeControllerCollection(int capacity) : base(capacity)
        {
        }

        public RouteTypeControllerCollection(IEnumerable<RouteTypeController> collection) : base(collection)
        {
        }

        public virtual void RegisterTo(IRouteRegistration registration)
        {
            RegisterTo(registration, null);
        }

        public virtual void RegisterTo(IRouteRegistration registration, RouteUriCollection hosts)
        {
            // Host precedence: explicit hosts first, then registration.Hosts, then an empty
            // collection. One scope object is shared by every entry in the loop.
            var scope = new RouteControllerScope() { Hosts = hosts ?? registration.Hosts ?? new RouteUriCollection(0) };

            foreach (var type in this)
            {
                // Because an entry is itself a RouteControllerScope, it is also passed as the
                // local scope for its own type.
                RegisterRoutes(registration, type.ControllerType, scope, type);
            }
        }

        protected virtual void RegisterRoutes(IRouteRegistration registration, Type type, RouteControllerScope packageScope, RouteControllerScope localScope = null)
        {
            AttributeRouteRegistration.Default.RegisterRoutes(registration, type, packageScope, localScope);
        }

        /// <summary>
        /// The operator adds to left and returns that same instance rather than a copy. A null
        /// right returns left unchanged, which may still be null. A null left is replaced by a new
        /// collection.
        /// </summary>
        public static RouteTypeControllerCollection operator +(RouteTypeControllerCollection left, RouteTypeController right)
        {
            if (right == null)
                return left;

            if (left == null)
                left = new RouteTypeControllerCollection();

            left.Add(right);
            return left;
        }
    }
}
