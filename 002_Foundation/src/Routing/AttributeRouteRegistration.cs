/*
 * Turns a controller type into a RouteController with one RouteBehavior for each public method
 * that carries a route entry attribute, reading the type, its methods and their parameters by
 * reflection. The package and local scopes are merged into a base entry. The class's own entry
 * attributes are built on that base, and each method's entries are built on every class entry.
 * BuildUris then crosses the resulting entries with the hosts. Each behavior is registered as a
 * route as soon as it is made, and the controller is registered after all its behaviors are added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Foundation.Discovery;
using Foundation.Routing.Events;
using Foundation.Serialization;

namespace Foundation.Routing
{
    /// <summary>
    /// Registers the routes a controller type declares with route entry attributes, such as Api
    /// on the class and ApiRead on its methods. A type without any method entry registers nothing.
    /// </summary>
    public class AttributeRouteRegistration
    {
        /// <summary>
        /// Being settable, replacing it changes what every caller of Default gets.
        /// </summary>
        public static AttributeRouteRegistration Default { get; set; } = new AttributeRouteRegistration();

        /// <summary>
        /// The package scope gives the default hosts, base uri and priority; the local scope, when
        /// set, narrows the hosts and extends the uri and priority.
        /// </summary>
        public virtual void RegisterRoutes(IRouteRegistration registration, Type type, RouteControllerScope packageScope, RouteControllerScope localScope = null)
        {
            // Abstract types, interfaces and open generic types are skipped without error.
            if (type == null || type.IsAbstract || type.IsInterface || type.ContainsGenericParameters)
                return;

            // Takes public instance and static methods, inherited public ones included.
            // GetCustomAttributes(true) also picks up inherited attributes.
            var methods = type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
                .Where(m => m.GetCustomAttributes(true).OfType<IRouteEntryAttribute>().Any())
                .ToList();
            if (methods.Count == 0)
                return;

            RouteUriCollection hosts = packageScope?.Hosts;
            // When RouteUriCollection.DetermineHosts returns false for the local hosts, the whole
            // type registers nothing.
            if (localScope != null && !RouteUriCollection.DetermineHosts(localScope.Hosts, hosts, out hosts))
                return;
            // With no hosts, a single default RouteUri stands in, so every entry still yields one
            // uri.
            if (hosts == null || hosts.Count == 0)
                hosts = new RouteUriCollection { new RouteUri() };

            IRouteEntryDefinition scope = new RouteEntryDefinition() { Uri = packageScope?.Uri, Priority = packageScope?.Priority };
            // The local scope's uri and priority are built on top of the package scope's.
            if (localScope != null)
                scope = new RouteEntryDefinition() { Uri = localScope.Uri, Priority = localScope.Priority }.BuildFor(scope);

            var typeAttributes = type.GetCustomAttributes(true);
            var controllerEntries = typeAttributes.OfType<IRouteEntryAttribute>().SelectMany(a => a.ListRoutes()).Select(e => e.BuildFor(scope)).ToList();
            // A class without its own entry attributes uses the merged scope as its only entry.
            if (controllerEntries.Count == 0)
                controllerEntries.Add(scope);

            // Type maps come from the environment's serializer when there is one, otherwise from
            // the shared default.
            var resolver = registration.Environment?.Serialization ?? SerializationTypeResolver.Default;
            var controller = new RouteController()
            {
                Controller = type,
                Priority = scope.Priority,
                Hosts = new RouteUriCollectionReadOnly(BuildUris(hosts, controllerEntries, null).Cast<IRouteUri>().ToList()),
                EntryCondtions = new RouteEntryConditionCollection(typeAttributes.OfType<IRouteEntryCondition>().ToList()),
                Attributes = new RouteAttributes(typeAttributes),
                Events = BuildEvents(typeAttributes),
                Constructor = new DependencyType(type)
            };
            // The first identifier attribute gives the id; without one, the id stays null.
            controller.Id = typeAttributes.OfType<IRouteIdentifierAttribute>().FirstOrDefault()?.Id;

            foreach (var method in methods)
            {
                var methodAttributes = method.GetCustomAttributes(true);
                var entries = new List<IRouteEntryDefinition>();
                // Every class entry is crossed with every route the method's attributes list. Two
                // class entries and one method entry give two entries, and with three hosts
                // BuildUris then makes six uris.
                foreach (var controllerEntry in controllerEntries)
                    foreach (var attribute in methodAttributes.OfType<IRouteEntryAttribute>())
                        foreach (var entry in attribute.ListRoutes())
                            entries.Add(entry.BuildFor(controllerEntry));

                // IsProxy is taken from the first entry only.
                var behavior = new RouteBehavior()
                {
                    Controller = controller,
                    Method = method,
                    IsProxy = entries.Select(e => e.IsProxy).FirstOrDefault(),
                    Hosts = new RouteBehaviorUriCollection(BuildUris(hosts, entries, e => e.Verb).Cast<IRouteBehaviorUri>().ToList()),
                    ReturnTypeMap = GetTypeMap(resolver, UnwrapTask(method.ReturnType)),
                    EntryCondtions = new RouteEntryConditionCollection(methodAttributes.OfType<IRouteEntryCondition>().ToList()),
                    Parameters = new RouteParameterCollection(method.GetParameters().Select(p => BuildParameter(resolver, p)).ToList()),
                    Attributes = new RouteAttributes(methodAttributes),
                    Events = BuildEvents(methodAttributes)
                };
                behavior.Id = methodAttributes.OfType<IRouteIdentifierAttribute>().FirstOrDefault()?.Id;

                // The behavior is attached to the controller and registered as a route before the
                // controller itself is registered.
                controller.AddBehavior(behavior);
                registration.RegisterRoute(behavior);
            }

            registration.RegisterController(controller);
        }

        /// <summary>
        /// One uri per host and entry: the entry's path is joined under the host's path, and the
        /// entry's scheme and priority win over the host's.
        /// </summary>
        protected virtual IEnumerable<RouteUriReadOnly> BuildUris(RouteUriCollection hosts, IEnumerable<IRouteEntryDefinition> entries, Func<IRouteEntryDefinition, string> verb)
        {
            // Hosts form the outer loop, so the uris come grouped by host, each group in entry
            // order.
            foreach (var host in hosts)
            {
                foreach (var entry in entries)
                {
                    // Behavior uris get the entry's verb; controller uris, built with a null verb
                    // selector, carry none.
                    RouteUriReadOnly uri = verb == null ? new RouteUriReadOnly() : new RouteBehaviorUri() { Verb = verb(entry) };
                    uri.Scheme = entry.Scheme ?? host.Scheme;
                    uri.Host = host.Host;
                    uri.Port = host.Port;
                    uri.Path = JoinPath(host.Path, entry.Uri);
                    uri.Priority = entry.Priority ?? host.Priority;
                    yield return uri;
                }
            }
        }

        /// <summary>
        /// Joins path segments as an absolute path: "api" and "v1/items" give "/api/v1/items".
        /// </summary>
        protected static string JoinPath(params string[] parts)
        {
            // Blank parts are skipped, backslashes become slashes and outer slashes are trimmed,
            // while doubled slashes inside a part stay. For example, "/api/" and "\v1\items" give
            // "/api/v1/items".
            var segments = parts
                .Where(p => !string.IsNullOrWhiteSpace(p))
                .Select(p => p.Trim().Replace('\\', '/').Trim('/'))
                .Where(p => p.Length > 0);
            // With no usable part, the result is "/".
            return "/" + string.Join("/", segments);
        }

        protected virtual IRouteParameter BuildParameter(ISerializationTypeResolver resolver, ParameterInfo parameter)
        {
            var attributes = parameter.GetCustomAttributes(true);
            return new RouteParameter()
            {
                Name = parameter.Name,
                ParameterInfo = parameter,
                Constraints = new RouteParameterConstraintCollection(attributes.OfType<IRouteParameterConstraint>().ToList()),
                Attributes = new RouteAttributes(attributes),
                ParameterType = GetTypeMap(resolver, parameter.ParameterType)
            };
        }

        protected virtual IRouteEvents BuildEvents(IEnumerable<object> attributes)
        {
            var events = new RouteEvents();
            // Every attribute of the member is passed to Register.
            foreach (var attribute in attributes)
                events.Register(attribute);
            return events;
        }

        private static ITypeMap GetTypeMap(ISerializationTypeResolver resolver, Type type)
        {
            // A null or void type, or a missing resolver, gives no type map.
            return type == null || type == typeof(void) ? null : resolver?.GetTypeMap(type);
        }

        private static Type UnwrapTask(Type type)
        {
            // A plain Task has no result, so it maps to null and the behavior gets no return type
            // map.
            if (type == typeof(Task))
                return null;
            // Task<T> is described by its T.
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Task<>))
                return type.GetGenericArguments()[0];
            return type;
        }
    }
}
