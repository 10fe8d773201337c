using Foundation.Configuration;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace Foundation.Routing.Constraints
{
    /// <summary>
    /// An object that enforces a minimum or maximum length the target of
    /// a route variable.
    /// </summary>
    public class LengthConstraint
        : IRouteParameterConstraint,
        ICommandInitialize
    {
        /// <summary>
        /// Gets or sets a minimum length allowed.
        /// </summary>
        public long? Minimum { get; set; }

        /// <summary>
        /// Gets or sets a maximum length allowed.
        /// </summary>
        public long? Maximum { get; set; }

        /// <summary>
        /// Initializes a range constraint configuration instance.
        /// </summary>
        /// <param name="args">
        /// args[0] = The minimum length to enforce
        /// args[1] = The maximum length to enforce
        /// </param>
        public virtual void Initialize(IList<object> args)
        {
            if (args == null || args.Count == 0)
                return;

            // An unparsable minimum leaves Minimum unchanged.
            if (Int64.TryParse(args[0]?.ToString(), out long min))
                Minimum = min;
            // One argument means an exact length: "5" gives Minimum = Maximum = 5. Two arguments
            // give an inclusive range. An unparsable second argument leaves Maximum unchanged.
            if(args.Count > 1)
            {
                if (Int64.TryParse(args[1]?.ToString(), out long max))
                    Maximum = max;
            }
            else
            {
                // to enforce an exact length provide one value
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
            return Verify(value, Minimum, Maximum);
        }

        /// <summary>
        /// Test a value for conformance with an enforcing a constraint.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="minimum"></param>
        /// <param name="maximum"></param>
        public static bool Verify(object value, long? minimum, long? maximum)
        {
            // Null always fails, even when no bounds are set.
            if (value == null)
                return false;

            long total;
            // String length is measured after trimming, so "  ab " has a length of 2.
            if(value is string str)
            {
                // validate a string value
                total = str.Trim().Length;
            }
            else if(value is Stream stream)
            {
                // validate a streams length
                total = stream.Length;
            }
            else if(value is Array array)
            {
                total = array.Length;
            }
            else if(value is System.Collections.ICollection col)
            {
                // Any other type fails, because its length cannot be measured.
                total = col.Count;
            }
            else
            {
                // unable to validate the length of this object
                return false;
            }

            // validate the length
            if (minimum.HasValue && total < minimum)
                return false;
            // Both bounds are inclusive. With a minimum of 2 and a maximum of 4, lengths 2 and 4
            // pass and 5 fails.
            if (maximum.HasValue && total > maximum)
                return false;
            return true;
        }

        /// <summary>
        /// Create a copy of this instance.
        /// </summary>
        public IRouteParameterConstraint Copy()
        {
            return new LengthConstraint()
            {
                Minimum = Minimum,
                Maximum = Maximum
            };
        }
    }
}
