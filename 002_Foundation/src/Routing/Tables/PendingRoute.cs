/*
 * Represents one route found for a request. The path table fills only Behavior, leaving
 * AdditionalContent null and Priority unset.
 */
namespace Foundation.Routing.Tables
{
    internal class PendingRoute
    {
        internal IRouteBehavior Behavior { get; set; }
        internal IRequestProperties AdditionalContent { get; set; }
        internal int? Priority { get; set; }
    }
}
