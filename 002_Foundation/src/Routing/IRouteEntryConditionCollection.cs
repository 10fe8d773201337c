/*
 * Read-only list of entry conditions with one combined MeetsConditions check.
 */
using System.Collections.Generic;

namespace Foundation.Routing {
    public interface IRouteEntryConditionCollection : IReadOnlyList<IRouteEntryCondition>
    {
        bool MeetsConditions(IRouteReviewContext context,IRouteBehavior behavior);
    }
}
