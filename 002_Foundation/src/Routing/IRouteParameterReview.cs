/*
 * Result of reviewing a request for a route: whether it is routable, plus counts of parameters hit
 * and properties reviewed and hit.
 */
using Foundation.Routing.Tokens;
using Foundation.Serialization;

namespace Foundation.Routing
{
    public interface IRouteParameterReview
    {
        bool IsRoutable { get; }
        int ParametersHit { get; }
        int PropertiesReviewed { get; }
        int PropertiesHit { get; }
    }
}
