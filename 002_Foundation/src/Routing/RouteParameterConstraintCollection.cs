/*
 * Read-only set of constraints for one parameter, checked together or copied as a whole.
 */
using System.Collections.Generic;
using System.Reflection;

namespace Foundation.Routing
{
    public class RouteParameterConstraintCollection : System.Collections.ObjectModel.ReadOnlyCollection<IRouteParameterConstraint>, IRouteParameterConstraintCollection
    {
        public RouteParameterConstraintCollection(IList<IRouteParameterConstraint> list) : base(list) { }

        /// <summary>
        /// Every constraint must pass. Checking stops at the first failure, and an empty collection
        /// accepts any value, including null.
        /// </summary>
        public bool EnforceConstraints(object value, IRouteParameter parameter = null, MemberInfo property = null)
        {
            for (int i = 0; i < Items.Count; i++)
            {
                if (!Items[i].EnforceConstraint(value, parameter, property)) { return false; }
            }

            return true;
        }

        /// <summary>
        /// Builds a new collection from each constraint's own Copy, keeping their order.
        /// </summary>
        public IRouteParameterConstraintCollection Copy()
        {
            var list = new List<IRouteParameterConstraint>(Items.Count);
            for (int i = 0; i < Items.Count; i++)
            {
                list.Add(Items[i].Copy());
            }

            return new RouteParameterConstraintCollection(list);
        }
    }
}
