using Foundation.Configuration;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;

namespace Foundation.Routing.Constraints
{
    /// <summary>
    /// A constraint that is enforced by an object that applies a regular
    /// expression to a route variable
    /// </summary>
    public class RegexConstraint
        : IRouteParameterConstraint,
        ICommandInitialize
    {
        /// <summary>
        /// Gets or sets the expression that is to be enforced.
        /// </summary>
        public Regex Expression { get; set; }

        /// <summary>
        /// Initializes the constraint with the expression provided as the
        /// first argument.
        /// </summary>
        public void Initialize(IList<object> args)
        {
            // The expression is compiled once here. Singleline lets '.' match newlines. A null
            // first argument leaves no expression set.
            if (args != null && args.Count > 0 && args[0] != null)
                Expression = new Regex(args[0].ToString(), RegexOptions.Compiled | RegexOptions.Singleline);
        }

        /// <summary>
        /// Enforce the constraint against the provided value.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="parameter">The parameter that is being verified.</param>
        /// <param name="property">The property that provided the parameter value.</param>
        public bool EnforceConstraint(object value, IRouteParameter parameter = null, MemberInfo property = null)
        {
            return RegexConstraint.Verify(Expression, value);
        }
        
        /// <summary>
        /// Test a value using the provided regular expression.
        /// </summary>
        /// <param name="expression"></param>
        /// <param name="value"></param>
        public static bool Verify(Regex expression, object value)
        {
            // With no expression, every value passes, including null and non-strings.
            if (expression == null)
                return true;

            string str = value as string;
            if (str == null)
                return false;

            // The match runs on the trimmed string. IsMatch finds a match anywhere in the string
            // unless the pattern itself is anchored.
            str = str.Trim();
            return expression.IsMatch(str);
        }

        /// <summary>
        /// Create a copy of this instance.
        /// </summary>
        public IRouteParameterConstraint Copy()
        {
            // The copy shares the same Regex instance instead of recompiling it.
            return new RegexConstraint()
            {
                Expression = this.Expression
            };
        }
    }
}
