/*
 * Holds a route lookup's result: the matched behavior and its additional request content.
 */
namespace Foundation.Routing.Tables
{
    public class RouteTableResponse : IRouteTableResponse
    {
        public IRouteBehavior Behavior { get; set; }

        public IRequestProperties AdditionalContent { get; set; }
    }
}
