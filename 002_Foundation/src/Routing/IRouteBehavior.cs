/*
 * One routable action: identity, host URIs, proxy flag, owning controller, reflected method and
 * return type map, entry conditions, parameters, attributes, dependencies and events. For each
 * request it obtains the controller instance and executes asynchronously for an untyped result;
 * Finalize takes the same IRouteProcessorContext.
 */
using Foundation.Discovery;
using Foundation.Routing.Events;
using Foundation.Serialization;
using System.Reflection;
using System.Threading.Tasks;

namespace Foundation.Routing {
    public interface IRouteBehavior
    {
        string Id { get; }
        string Name { get; }
        IRouteBehaviorUriCollection Hosts { get; }
        bool? IsProxy { get; }
        IRouteController Controller { get; }
        MethodInfo Method { get; }
        ITypeMap ReturnTypeMap { get; }
        IRouteEntryConditionCollection EntryCondtions { get; }
        IRouteParameterCollection Parameters { get; }
        IRouteAttributes Attributes { get; }
        IDependencySource Dependencies { get; }
        IRouteEvents Events { get; }
        object GetControllerInstance(IRouteProcessorContext context);
        Task<object> ExecuteAsync(IRouteProcessorContext context);
        void Finalize(IRouteProcessorContext context);
    }
}
