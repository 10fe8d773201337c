using Foundation.Configuration;
using System;
using System.Collections.Generic;
using System.Reflection;
using Foundation.Reflection;

namespace Foundation.Routing.Constraints
{
    /// <summary>
    /// An object that enforces a range of values that a route variable must conform to.
    /// </summary>
    public class RangeConstraint : IRouteParameterConstraint,
        ICommandInitialize
    {
        /// <summary>
        /// Gets or sets the minimum allowed value.
        /// </summary>
        public decimal? Minimum { get; set; }

        /// <summary>
        /// Gets or sets the maximum allowed value.
        /// </summary>
        public decimal? Maximum { get; set; }

        /// <summary>
        /// Initializes a range constraint configuration instance.
        /// </summary>
        /// <param name="args">
        /// args[0] = The minimum value to enforce
        /// args[1] = The maximum value to enforce
        /// </param>
        public virtual void Initialize(IList<object> args)
        {
            if (args == null || args.Count == 0)
                return;

            // Parsing uses the current culture, so the decimal separator depends on the host's
            // settings.
            if (Decimal.TryParse(args[0]?.ToString(), out decimal min))
                Minimum = min;
            // One argument means an exact value: "3" allows only 3. Two arguments give an
            // inclusive range.
            if (args.Count > 1)
            {
                if (Decimal.TryParse(args[1]?.ToString(), out decimal max))
                    Maximum = max;
            }
            else
            {
                // to enforce an exact value provide one value
                // to enforce a range provide two values
                Maximum = Minimum;
            }
        }

        /// <summary>
        /// Enforce the constraint against the provided value.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="parameter">The parameter that is being verified.</param>
        /// <param name="property">The property that provided the parameter value.</param>
        public bool EnforceConstraint(object value, IRouteParameter parameter = null, MemberInfo property = null)
        {
            return RangeConstraint.Verify(value, Minimum, Maximum);
        }

        /// <summary>
        /// Test a value for conformance with an enforcing a constraint.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="minimum"></param>
        /// <param name="maximum"></param>
        public static bool Verify(object value, decimal? minimum, decimal? maximum)
        {
            if (value == null)
                return false;

            object cast;
            // The value must convert to decimal; if the conversion fails, the check fails.
            if(DynamicCast.TryOpenCast(value, typeof(decimal), out cast) == false)
                return false;
            if (!(cast is decimal obj))
                return false;
            
            // validate the length
            if (minimum.HasValue && obj < minimum.Value)
                return false;
            // Both bounds are inclusive. With a minimum of 1 and a maximum of 10, both 1 and 10
            // pass.
            if (maximum.HasValue && obj > maximum.Value)
                return false;
            return true;
        }

        /// <summary>
        /// Create a copy of this instance.
        /// </summary>
        public IRouteParameterConstraint Copy()
        {
            return new RangeConstraint()
            {
                Minimum = Minimum,
                Maximum = Maximum
            };
        }
    }
}
