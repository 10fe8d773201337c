/*
 * Describes one bound route parameter with its reflected ParameterInfo, required flag, constraints
 * and attributes. ReviewRequest reports how a request fits this parameter during review, and
 * GetValue yields the argument during processing.
 */
using System.Collections.Generic;
using System.Reflection;
using Foundation.Reflection;
using Foundation.Serialization;

namespace Foundation.Routing
{
    public interface IRouteParameter
    {
        string Name { get; }
        ParameterInfo ParameterInfo { get; }
        bool Required { get; }
        IRouteParameterConstraintCollection Constraints { get;  }
        IRouteAttributes Attributes { get; }

        IRouteParameterReview ReviewRequest(IRouteReviewContext context, IRouteBehavior behavior, IRequestProperties routeProperties);
        object GetValue(IRouteProcessorContext context);
    }

    /// <summary>
    /// Read-only list of parameters whose Find looks one up by name.
    /// </summary>
    public interface IRouteParameterCollection : IReadOnlyList<IRouteParameter>
    {
        IRouteParameter Find(string name);
    }
}
