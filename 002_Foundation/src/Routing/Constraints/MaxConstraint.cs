using Foundation.Configuration;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Foundation.Routing.Constraints
{
    /// <summary>
    /// An object that enforces a maximum value of a route variable.
    /// </summary>
    public class MaxConstraint
        : IRouteParameterConstraint,
        ICommandInitialize
    {
        /// <summary>
        /// Gets or sets a maximum length allowed.
        /// </summary>
        public decimal? Maximum { get; set; }

        /// <summary>
        /// Initializes a range constraint configuration instance.
        /// </summary>
        /// <param name="args">
        /// args[0] = The maximum length to enforce
        /// </param>
        public virtual void Initialize(IList<object> args)
        {
            if (args == null || args.Count == 0)
                return;

            // Parsing uses the current culture. An unparsable argument leaves the maximum unset,
            // which means no upper bound.
            if (Decimal.TryParse(args[0]?.ToString(), out decimal max))
                Maximum = max;
        }

        /// <summary>
        /// Enforce the constraint against the provided value.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="parameter">The parameter that is being verified.</param>
        /// <param name="property">The property that provided the parameter value.</param>
        public bool EnforceConstraint(object value, IRouteParameter parameter = null, MemberInfo property = null)
        {
            // The check is delegated to the range check, so the value must convert to decimal, and
            // the bound is inclusive.
            return RangeConstraint.Verify(value, null, Maximum);
        }
        
        /// <summary>
        /// Create a copy of this instance.
        /// </summary>
        public IRouteParameterConstraint Copy()
        {
            return new MaxConstraint()
            {
                Maximum = Maximum
            };
        }
    }
}
