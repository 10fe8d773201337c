using System.Collections.Generic;

namespace Foundation.Routing
{
    /// <summary>
    /// Collection of IRouteBehavior items, implemented by RouteBehaviorCollection.
    /// </summary>
    public interface IRouteBehaviorCollection : IReadOnlyList<IRouteBehavior>
    {
    }
}
