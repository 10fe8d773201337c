/*
 * A constraint checks a value, optionally given the parameter or member the value belongs to. The
 * collection form checks a value against its constraints as a whole, and both forms can be copied.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Foundation.Routing
{
    public interface IRouteParameterConstraint
    {
        /// <summary>
        /// The parameter and property arguments default to null, so a bare value can be checked on
        /// its own.
        /// </summary>
        bool EnforceConstraint(Object value, IRouteParameter parameter = default, MemberInfo property = default);
        IRouteParameterConstraint Copy();
    }

    public interface IRouteParameterConstraintCollection : IReadOnlyList<IRouteParameterConstraint>
    {
        bool EnforceConstraints(Object value, IRouteParameter parameter = default, MemberInfo property = default);
        IRouteParameterConstraintCollection Copy();
    }
}
