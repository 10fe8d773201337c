/*
 * Result of a route lookup: the chosen behavior plus any additional request content.
 */
namespace Foundation.Routing.Tables
{
    public interface IRouteTableResponse
    {
        IRouteBehavior Behavior { get; }
        IRequestProperties AdditionalContent { get; }
    }
}
