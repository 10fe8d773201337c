using System;


// This is a generated library class.
// If you edit it, your changes will be overwritten the next time you run Fabricate.
// Changes should be made in T4 template (*.tt) directly.
namespace Foundation.Reflection.Primitives
{
    /// <summary>
    /// A primitive cast for bool values.
    /// Also provides parsing methods for casting.
    ///   - Extends default parsing to accept off/on
    /// </summary>
    public class BoolPrimitive : PrimitiveCast
    {
        // Exact underlying value type.
        private static readonly Type _primitiveType = typeof (bool);

        /// <summary>
        /// Reference type for underlying value.
        /// </summary>
        /// <value>The type info.</value>
        public override Type TypeInfo { get { return _primitiveType; } }

        /// <summary>
        /// Indicates the type can be parsed.
        /// </summary>
        /// <value>If TRUE the type supports parsing, if FALSE not.</value>
        public override bool IsParsable { get { return true; } }

        /// <summary>
        /// Attempts to cast the specified value to the specified type with a result.
        /// </summary>
        /// <remarks>
        /// This is the method called to explicitly cast a value if <see cref="ICaster.CanCast(object, Type)" /> is true.
        /// If this method returns FALSE indicating the value is not castable, a <see cref="CouldNotCastException" />
        /// will be thrown by the caster. Therefore, ensure this method adheres to the contract for correct behavior.
        /// </remarks>
        /// <param name="value">The original value to cast from.</param>
        /// <param name="resultType">The type to cast the original value to.</param>
        /// <param name="result">The result of the cast.</param>
        /// <returns>TRUE if the cast was successful, FALSE if it was not.</returns>
        public override bool TryExplicitCast(object value, Type resultType, out object result)
        {
            // Any exception from the cast or conversion is swallowed here, so the base class
            // always gets the final say on whether the value can be cast.
            try
            {
                // Unboxing succeeds only when the boxed value is exactly a bool. Any other boxed
                // type throws, is caught below, and falls through to the base cast.
                var castValue = (bool) value ? (byte) 1 : (byte) 0;

                // The target is chosen by the TypeCode of resultType. Target types without a case
                // here fall through to the base cast.
                switch(Type.GetTypeCode(resultType))
                {
                    case TypeCode.String: result = ((bool) value).ToString(); return true;
                    case TypeCode.Byte:   result = (byte) castValue;  return true;
                    case TypeCode.Int16:  result = (short) castValue; return true;
                    case TypeCode.Int32:  result = (int) castValue; return true;
                    case TypeCode.Int64:  result = (long) castValue;  return true;
                    case TypeCode.UInt16: result = (ushort) castValue; return true;
                    case TypeCode.UInt32: result = (uint) castValue; return true;
                    case TypeCode.UInt64: result = (ulong) castValue; return true;
                    case TypeCode.SByte: result = (sbyte) castValue; return true;
                    case TypeCode.Decimal: result = (decimal) castValue; return true;
                    case TypeCode.Single: result = (float) castValue; return true;
                    case TypeCode.Double: result = (double) castValue; return true;
                }
            }
            catch {}

            // This placeholder is replaced by whatever the base cast writes into result.
            result = default(byte);

            return base.TryExplicitCast(value, resultType, out result);
        }

        /// <summary>
        /// Attempts to cast the specified value to the dynamic type with a result.
        /// </summary>
        /// <param name="value">The value to cast.</param>
        /// <param name="result">Receieves the result of the cast.</param>
        /// <returns>TRUE if the cast was successful, FALSE if it was not.</returns>
        public override bool TryImplicitCast(object value, out object result)
        {
            // A null value throws on GetType(). That exception is caught, and the base cast then
            // decides the outcome.
            try
            {
                switch (Type.GetTypeCode(value.GetType()))
                {
                    case TypeCode.Boolean: result = (bool) value; return true;
                    // Strings go through the lenient parser. Unrecognised text therefore becomes
                    // false rather than failing the cast.
                    case TypeCode.String: result = Parse((string) value); return true;
                }
            }
            catch {}

            result = default(bool);

            return base.TryImplicitCast(value, out result);
        }

	/// <summary>
        /// Parses a string representation of a boolean value using extended regional values.
        /// </summary>
        /// <param name="value">String representation of a boolean value to parse.</param>
        /// <returns>TRUE or FALSE depending on the content of value.</returns>
        public override object Parse(string value) { return ParseExtended(value); }

	/// <summary>
        /// Parses a string representation of a boolean value using extended regional values.
        /// </summary>
        /// <param name="value">String representation of a boolean value to parse.</param>
        /// <param name="format">Formatting style to use when parsing the value.</param>
        /// <returns>TRUE or FALSE depending on the content of value.</returns>
        public override object Parse(string value, string format) { return ParseExtended(value); }

	/// <summary>
        /// Parses a string representation of a boolean value using extended regional values.
        /// </summary>
        /// <param name="value">String representation of a boolean value to parse.</param>
        /// <param name="provider">A <see cref="System.IFormatProvider"/> instance to apply regional information.</param>
        /// <returns>TRUE or FALSE depending on the content of value.</returns>
        public override object Parse(string value, System.IFormatProvider provider) { return ParseExtended(value); }

	/// <summary>
        /// Parses a string representation of a boolean value using extended regional values.
        /// </summary>
        /// <param name="value">String representation of a boolean value to parse.</param>
        /// <param name="format">Formatting style to use when parsing the value.</param>
        /// <param name="provider">A <see cref="System.IFormatProvider"/> instance to apply regional information.</param>
        /// <returns>TRUE or FALSE depending on the content of value.</returns>
        public override object Parse(string value, string format, System.IFormatProvider provider) { return ParseExtended(value); }

	/// <summary>
        /// Parses a boolean (TRUE/FALSE) value from its string representation using extended formatting.
        /// </summary>
        /// <param name="value">String representation of a boolean value to parse.</param>
        /// <returns>TRUE or FALSE depending on the content of value.</returns>
        public static bool ParseExtended(string value)
        {
            // Null, empty and whitespace-only input yield false instead of throwing.
            if(!String.IsNullOrWhiteSpace(value))
            {
                // Trimming lets padded input such as " on " match the tokens below.
                value = value.Trim();

                // Ordinal, case-insensitive comparison means "TRUE" and "Yes" match with no
                // culture rules applied.
                if(string.Compare("true", value, StringComparison.OrdinalIgnoreCase) == 0) return true;
                if(string.Compare("1", value, StringComparison.OrdinalIgnoreCase) == 0) return true;
                if(string.Compare("yes", value, StringComparison.OrdinalIgnoreCase) == 0) return true;
                if(string.Compare("y", value, StringComparison.OrdinalIgnoreCase) == 0) return true;
                if(string.Compare("on", value, StringComparison.OrdinalIgnoreCase) == 0) return true;
            }
            // Every input that is not a true token lands here, including "no", "off" and
            // unrecognised text like "maybe". Parse therefore never reports a failure.
            return false;
        }


        /// <summary>
        /// Tries to parse a string representation of a boolean value using extended formatting.
        /// </summary>
        /// <param name="value">String representation of a boolean value to parse.</param>
        /// <param name="result">An output parameter set to <see langword="true"/> if <paramref name="value"/> was parsed successfully;
        /// otherwise set to <see langword="false"/>.</param>
        /// <returns>TRUE if value was converted successfully; otherwise, false.</returns>
        public static bool TryParseExtended(string value, out bool result)
        {
            // Blank input counts as a successful parse to false, unlike unrecognised text.
            if (string.IsNullOrWhiteSpace(value))
            {
                result = false;
                return true;
            }

            value = value.Trim();

            // The false tokens are listed explicitly so that "off" succeeds with false while
            // "maybe" reports failure.
            if(string.Compare("true", value, StringComparison.OrdinalIgnoreCase) == 0) { result = true; return true; }
            if(string.Compare("false", value, StringComparison.OrdinalIgnoreCase) == 0) { result = false; return true; }
            if(string.Compare("1", value, StringComparison.OrdinalIgnoreCase) == 0) { result = true; return true; }
            if(string.Compare("0", value, StringComparison.OrdinalIgnoreCase) == 0) { result = false; return true; }
            if(string.Compare("yes", value, StringComparison.OrdinalIgnoreCase) == 0) { result = true; return true; }
            if(string.Compare("no", value, StringComparison.OrdinalIgnoreCase) == 0) { result = false; return true; }
            if(string.Compare("y", value, StringComparison.OrdinalIgnoreCase) == 0) { result = true; return true; }
            if(string.Compare("n", value, StringComparison.OrdinalIgnoreCase) == 0) { result = false; return true; }
            if(string.Compare("on", value, StringComparison.OrdinalIgnoreCase) == 0) { result = true; return true; }
            if(string.Compare("off", value, StringComparison.OrdinalIgnoreCase) == 0) { result = false; return true; }

            // Text matching none of the tokens reports failure. Only this path returns FALSE.
            result = false;
            return false;
        }

        /// <summary>
        /// Tries to parse a string representation of a boolean value using extended formatting.
        /// </summary>
        /// <param name="value">String representation of a boolean value to parse.</param>
        /// <param name="result">An output parameter set to <see langword="true"/> if <paramref name="value"/> was parsed successfully;
        /// otherwise set to <see langword="false"/>.</param>
        /// <returns>TRUE if value was converted successfully; otherwise, false.</returns>
        public override bool TryParse(string value, out object result)
        {
            // The parsed bool is boxed into the object result on success.
            if(TryParseExtended(value, out var parsed))
            {
                result = parsed;
                return true;
            }

            // On failure the result is null, not a boxed false.
            result = null;
            return false;
        }

        /// <summary>
        /// Tries to parse a string representation of a boolean value using extended formatting.
        /// </summary>
        /// <param name="value">String representation of a boolean value to parse.</param>
        /// <param name="format">Formatting style to use when parsing the value.</param>
        /// <param name="result">An output parameter set to <see langword="true"/> if <paramref name="value"/> was parsed successfully;
        /// otherwise set to <see langword="false"/>.</param>
        /// <returns>TRUE if value was converted successfully; otherwise, false.</returns>
        public override bool TryParse(string value, string format, out object result)
        {
            // The format is ignored; the token set is the same for every overload.
            return TryParse(value, out result);
        }

        /// <summary>
        /// Tries to parse a string representation of a boolean value using extended formatting.
        /// </summary>
        /// <param name="value">String representation of a boolean value to parse.</param>
        /// <param name="provider">A <see cref="IFormatProvider"/> instance to apply regional information.</param>
        /// <param name="result">An output parameter set to <see langword="true"/> if <paramref name="value"/> was parsed successfully;
        /// otherwise set to <see langword="false"/>.</param>
        /// <returns>TRUE if value was converted successfully; otherwise, false.</returns>
        public override bool TryParse(string value, IFormatProvider provider, out object result)
        {
            // The provider is ignored, so parsing is culture-independent.
            return TryParse(value, out result);
        }

        /// <summary>
        /// Tries to parse a string representation of a boolean value using extended formatting.
        /// </summary>
        /// <param name="value">String representation of a boolean value to parse.</param>
        /// <param name="format">Formatting style to use when parsing the value.</param>
        /// <param name="provider">A <see cref="IFormatProvider"/> instance to apply regional information.</param>
        /// <param name="result">An output parameter set to <see langword="true"/> if <paramref name="value"/> was parsed successfully;
        /// otherwise set to <see langword="false"/>.</param>
        /// <returns>TRUE if value was converted successfully; otherwise, false.</returns>
        public override bool TryParse(string value, string format, IFormatProvider provider, out object result)
        {
            // Both format and provider are ignored.
            return TryParse(value, out result);
        }

        /// <summary>
        /// Performs an operation for the current type using this type's operational rules.
        /// </summary>
        /// <remarks>
        /// Each type extending primitive cast can utilize the new operator overrides allowing cross-type
        /// operations to be performed.
        /// </remarks>
        /// <param name="left">The left operand value in the operation.</param>
        /// <param name="operation">The operation to perform.</param>
        /// <param name="right">The right operand value in the operation.</param>
        /// <returns>The result of performing the operation.</returns>
        public override object PerformOperation(object left, BinaryOperationType operation, object right)
        {
            // Only the right operand's type is checked. A left operand that is not a boxed bool
            // throws InvalidCastException on the unbox below.
            if(!(right is bool))
            {
                throw DynamicOperation.CannotPerform(left, operation, right);
            }

            var l = (bool) left;
            var r = (bool) right;

            // Both operands are already plain values, so ConditionalAnd and LogicalAnd give
            // identical results here, as do ConditionalOr and LogicalOr.
            if(operation == BinaryOperationType.ConditionalAnd) { return ((l)&&(r)); }
            if(operation == BinaryOperationType.ConditionalOr) { return ((l)||(r)); }
            if(operation == BinaryOperationType.Equals) { return ((l)==(r)); }
            if(operation == BinaryOperationType.NotEquals) { return ((l)!=(r)); }
            if(operation == BinaryOperationType.LogicalAnd) { return ((l)&(r)); }
            if(operation == BinaryOperationType.LogicalOr) { return ((l)|(r)); }
            if(operation == BinaryOperationType.LogicalExclusiveOr) { return ((l)^(r)); }

            // Arithmetic and ordering operations are not defined for bool and end here.
            throw DynamicOperation.CannotPerform(left, operation, right);
        }
    }
} // end of generated code
