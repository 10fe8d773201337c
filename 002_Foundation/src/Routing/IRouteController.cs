/*
 * Controller-level counterpart of a route behavior: identity, host URIs, proxy flag, the
 * controller Type, entry conditions, attributes, dependencies, events and its behaviors. It
 * creates the controller instance for a request context and is finalized against that context.
 */
using Foundation.Discovery;
using Foundation.Routing.Events;
using System;

namespace Foundation.Routing {
    public interface IRouteController
    {
        string Id { get; }
        string Name { get; }
        IRouteUriCollection Hosts { get; }
        bool? IsProxy { get; }
        Type Controller { get; }
        IRouteEntryConditionCollection EntryCondtions { get; }
        IRouteAttributes Attributes { get; }
        IDependencySource Dependencies { get; }
        IRouteEvents Events { get; }
        IRouteBehaviorCollection Behaviors { get; }
        object GetControllerInstance(IRouteProcessorContext context);
        void  Finalize(IRouteProcessorContext context);
    }
}
