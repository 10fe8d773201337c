using System;
using System.Reflection;
using Foundation.Configuration;

namespace Foundation.Routing.Constraints
{
    /// <summary>
    /// A route constraint that ensures a string only contains numeric values.
    /// </summary>
    public class NumericStringConstraint : IRouteParameterConstraint
    {
        /// <summary>
        /// Enforce the constraint against the provided value.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="parameter">The parameter that is being verified.</param>
        /// <param name="property">The property that provided the parameter value.</param>
        public bool EnforceConstraint(object value, IRouteParameter parameter = null, MemberInfo property = null)
        {
            return NumericStringConstraint.Verify(value);
        }

        /// <summary>
        /// Test a value for conformance with an enforcing a constraint.
        /// </summary>
        /// <param name="value"></param>
        public static bool Verify(object value)
        {
            return value is string source &&
                VerifyString(source);
        }

        static bool VerifyString(string source)
        {
            if (source == null)
                return false;

            // The value is trimmed first, so an empty or whitespace-only string passes.
            source = source.Trim();
            for (int i = 0; i < source.Length; i++)
            {
                char c = source[i];
                // Only ASCII digits pass, so signs, decimal points and separators fail: "-1" and
                // "1.5" are rejected.
                if (c < '0' || c > '9')
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Create a copy of this instance.
        /// </summary>
        public IRouteParameterConstraint Copy()
        {
            return new NumericStringConstraint();
        }
    }
}
