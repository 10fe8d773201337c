/*
 * Predicate over a review context and a behavior, with a Copy method.
 */
namespace Foundation.Routing {
    public interface IRouteEntryCondition
    {
        bool MeetsCondition(IRouteReviewContext context,IRouteBehavior behavior);
        IRouteEntryCondition Copy();
    }
}
