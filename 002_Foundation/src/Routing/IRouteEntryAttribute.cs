/*
 * Attribute contract that yields the route entry definitions it declares.
 */
using System.Collections.Generic;

namespace Foundation.Routing {
    public interface IRouteEntryAttribute
    {
        IEnumerable<IRouteEntryDefinition> ListRoutes();
    }
}
