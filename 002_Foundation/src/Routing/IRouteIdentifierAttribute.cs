/*
 * Attribute contract that exposes a route identifier string.
 */
using Foundation.Configuration;

namespace Foundation.Routing {
    public interface IRouteIdentifierAttribute
    {
        string Id { get; }
    }
}
