/*
 * Route entry with a scheme, verb and URI, plus an optional priority and proxy flag; BuildFor
 * derives a new definition from a base scheme.
 */
using Foundation.Serialization;
using System;

namespace Foundation.Routing {
    public interface IRouteEntryDefinition
    {
        string Scheme { get; }
        string Verb { get; }
        string Uri { get; }
        int? Priority { get; }
        bool? IsProxy { get; }
        IRouteEntryDefinition BuildFor(IRouteEntryDefinition baseScheme,bool isStaticPriority=false);
    }
}
