using System;
using System.Reflection;
using Foundation.Configuration;

namespace Foundation.Routing.Constraints
{
    /// <summary>
    /// A route constraint that ensures a string only contains alpha-numeric values.
    /// </summary>
    public class AlphaNumericConstraint : IRouteParameterConstraint
    {
        /// <summary>
        /// Enforce the constraint against the provided value.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="parameter">The parameter that is being verified.</param>
        /// <param name="property">The property that provided the parameter value.</param>
        public bool EnforceConstraint(object value, IRouteParameter parameter = null, MemberInfo property = null)
        {
            return AlphaNumericConstraint.Verify(value);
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

            // The value is trimmed first, so an empty or whitespace-only string passes.
            source = source.Trim();
            for (int i = 0; i < source.Length; i++)
            {
                char c = source[i];
                // Only ASCII letters and digits pass; for example "ab12" passes and "ab-12" fails.
                if (c < 'a' || c > 'z')
                {
                    if (c < 'A' || c > 'Z')
                    {
                        if (c < '0' || c > '9')
                            return false;
                    }
                }
            }
            return true;
        }
        
        /// <summary>
        /// Create a copy of this instance.
        /// </summary>
        public IRouteParameterConstraint Copy()
        {
            return new AlphaNumericConstraint();
        }
    }
}
