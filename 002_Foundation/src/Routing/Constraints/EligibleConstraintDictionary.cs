/*
 * Maps constraint names to delegates that each build a new constraint instance, so every lookup
 * gives its own copy whose Initialize settings are not shared with other routes. Keys compare with
 * OrdinalIgnoreCase in both constructors, so "Alpha" and "alpha" are one entry. BuildDefaults
 * fills a fresh dictionary with the built-in names and returns it.
 */
using System;
using System.Collections.Generic;

namespace Foundation.Routing.Constraints
{
    /// <summary>
    /// An object that maps a constraint string name to a delegate that builds
    /// a new constraint instance.
    /// </summary>
    public class EligibleConstraintDictionary : Dictionary<String, Func<IRouteParameterConstraint>>
    {
        /// <summary>
        /// Initializes an eligible constraint dictionary.
        /// </summary>
        public EligibleConstraintDictionary()
            : base(StringComparer.OrdinalIgnoreCase)
        { }

        /// <summary>
        /// Initializes an eligible constraint dictionary.
        /// </summary>
        public EligibleConstraintDictionary(int capacity)
            : base(capacity, StringComparer.OrdinalIgnoreCase)
        { }

        /// <summary>
        /// Build a dictionary containing all default route constraints.
        /// </summary>
        public static EligibleConstraintDictionary BuildDefaults()
        {
            // Add throws ArgumentException on a duplicate key, so each name below must be distinct
            // ignoring case.
            EligibleConstraintDictionary dict = new EligibleConstraintDictionary();

            // language values
            dict.Add("alpha", () => new AlphaConstraint());
            dict.Add("alphanumeric", () => new AlphaNumericConstraint());
            dict.Add("numeric", () => new NumericStringConstraint());
            // Until Initialize gets a pattern, Expression stays null and RegexConstraint.Verify
            // accepts any value.
            dict.Add("regex", () => new RegexConstraint());

            // size values
            dict.Add("length", () => new LengthConstraint());
            dict.Add("minlength", () => new MinLengthConstraint());
            dict.Add("maxlength", () => new MaxLengthConstraint());
            // With a single argument, Initialize copies Minimum into Maximum; for example, args
            // ["5"] accept only 5.
            dict.Add("range", () => new RangeConstraint());
            dict.Add("min", () => new MinConstraint());
            dict.Add("max", () => new MaxConstraint());

            // TypeConstraint tests the value's runtime type with IsAssignableFrom and does not
            // parse it; the string "42" fails "int", and null fails every value type here.
            dict.Add("bool", () => new TypeConstraint(typeof(bool)));
            dict.Add("datetime", () => new TypeConstraint(typeof(DateTime)));
            dict.Add("guid", () => new TypeConstraint(typeof(Guid)));
            dict.Add("decimal", () => new TypeConstraint(typeof(decimal)));
            dict.Add("double", () => new TypeConstraint(typeof(double)));
            dict.Add("float", () => new TypeConstraint(typeof(float)));
            dict.Add("short", () => new TypeConstraint(typeof(short)));
            dict.Add("int", () => new TypeConstraint(typeof(int)));
            dict.Add("long", () => new TypeConstraint(typeof(long)));
            dict.Add("ushort", () => new TypeConstraint(typeof(ushort)));
            dict.Add("uint", () => new TypeConstraint(typeof(uint)));
            dict.Add("ulong", () => new TypeConstraint(typeof(ulong)));

            return dict;
        }
    }
}
