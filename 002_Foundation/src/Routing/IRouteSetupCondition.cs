/*
 * Predicate that decides whether a route entry definition meets a setup condition.
 */
using System.Security.Authentication;
using System.Security.Principal;
using Foundation.Routing.Tokens;


namespace Foundation.Routing
{
    public interface IRouteSetupCondition
    {
        bool MeetsCondition(IRouteEntryDefinition behavior);
    }
}
