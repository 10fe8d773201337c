using System;
using System.Reflection;
using Foundation.Configuration;

namespace Foundation.Routing.Constraints
{
    /// <summary>
    /// A route constraint that ensures a string only contains alpha values.
    /// </summary>
    public class AlphaConstraint : IRouteParameterConstraint
    {
        /// <summary>
        /// Enforce the constraint against the provided value.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="parameter">The parameter that is being verified.</param>
        /// <param name="property">The property that provided the parameter value.</param>
        public bool EnforceConstraint(object value, IRouteParameter parameter = null, MemberInfo property = null)
        {
            return AlphaConstraint.Verify(value);
        }

        /// <summary>
        /// Test a value for conformance with an enforcing a constraint.
        /// </summary>
        /// <param name="value"></param>
        public static bool Verify(object value)
        {
            // Values that are not strings, including null, always fail.
            return value is string source &&
                VerifyString(source);
        }

        static bool VerifyString(string source)
        {
            if (source == null)
                return false;

            // The value is trimmed first, so surrounding whitespace is allowed. An empty or
            // whitespace-only string passes because the loop never runs.
            source = source.Trim();
            for (int i = 0; i < source.Length; i++)
            {
                char c = source[i];
                // Only ASCII letters pass; accented and other Unicode letters are rejected.
                if (c < 'a' || c > 'z')
                {
                    if (c < 'A' || c > 'Z')
                        return false;
                }
            }
            return true;
        }
        
        /// <summary>
        /// Create a copy of this instance.
        /// </summary>
        public IRouteParameterConstraint Copy()
        {
            return new AlphaConstraint();
        }
    }
}
