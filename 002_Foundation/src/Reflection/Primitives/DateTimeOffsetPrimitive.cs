/*
 * Converts, parses and computes with boxed DateTimeOffset values for a reflection layer that works
 * on object. The two cast methods handle a few known source or target types themselves and hand
 * everything else, including every exception, to the PrimitiveCast base. The parse overloads share
 * DateTimePrimitive.CheckFormat to expand the "date" and "time" aliases. When the format or
 * provider is null, an overload falls back to the simpler one, and blank input yields MinValue
 * instead of an error. PerformOperation picks comparisons or arithmetic from the right operand's
 * runtime type.
 */
using System;
using System.Globalization;

namespace Foundation.Reflection.Primitives
{
    public class DateTimeOffsetPrimitive:
        PrimitiveCast
    {
        private static readonly Type _primitiveType = typeof(DateTimeOffset);
        public override Type TypeInfo => _primitiveType;
        public override bool IsParsable => true;

        /// <summary>
        /// Handles three targets: DateTime, a string in the current culture's default format, and
        /// DateTimeOffset itself. Any other target, a value that is not a DateTimeOffset, or null
        /// ends in the base call.
        /// </summary>
        public override bool TryExplicitCast(object value, Type resultType, out object result)
        {
            try
            {
                // Unboxing throws for null or for any other boxed type, and the catch turns that
                // into the base fallback.
                var preValue = (DateTimeOffset)value;
                // GetTypeCode of DateTimeOffset is TypeCode.Object, so a DateTimeOffset target is
                // matched by the type check below rather than by this switch.
                switch (Type.GetTypeCode(resultType))
                {
                    case TypeCode.DateTime:
                        // The DateTime property keeps the clock time as written and drops the
                        // offset, so the result's Kind is Unspecified.
                        result = preValue.DateTime;
                        return true;
                    case TypeCode.String:
                        result = preValue.ToString();
                        return true;
                }
                if (resultType == TypeInfo)
                {
                    result = preValue;
                    return true;
                }
            }
            catch
            {
                // if it fails, it goes to the below.
            }
            result = DateTimeOffset.MinValue;
            return base.TryExplicitCast(value, resultType, out result);
        }

        public override bool TryImplicitCast(object value, out object result)
        {
            try
            {
                // A null value throws here and also reaches the base.
                var valueType = value.GetType();
                switch (Type.GetTypeCode(valueType))
                {
                    case TypeCode.DateTime:
                        // The constructor reads Kind: a UTC value gets a zero offset, while Local
                        // or Unspecified gets the machine's local offset at that time.
                        result = new DateTimeOffset((DateTime)value);
                        return true;
                    case TypeCode.String:
                        // Parses with the current culture; a malformed string throws
                        // FormatException, which the catch sends to the base.
                        result = DateTimeOffset.Parse((string)value, null, DateTimeStyles.RoundtripKind);
                        return true;
                }
                if (valueType == TypeInfo)
                {
                    result = (DateTimeOffset)value;
                    return true;
                }
            }
            catch
            {
                // if it fails, it goes to the below.
            }
            result = DateTimeOffset.MinValue;
            return base.TryImplicitCast(value, out result);
        }

        /// <summary>
        /// Blank or whitespace input yields DateTimeOffset.MinValue instead of throwing; other
        /// unparseable text throws FormatException.
        /// </summary>
        public override object Parse(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return DateTimeOffset.MinValue;
            }
            else
            {
                return DateTimeOffset.Parse(value, null, DateTimeStyles.RoundtripKind);
            }
        }

        public override object Parse(string value, string format)
        {
            // Expands the "date" and "time" aliases; a blank format becomes null and takes the
            // general culture-based parse.
            format = DateTimePrimitive.CheckFormat(format);
            if (format == null)
                return Parse(value);
            if (string.IsNullOrWhiteSpace(value))
            {
                return DateTimeOffset.MinValue;
            }
            else
            {
                // The text must match the pattern exactly under the current culture, or
                // FormatException is thrown.
                return DateTimeOffset.ParseExact(value, format, DateTimeFormatInfo.CurrentInfo, DateTimeStyles.RoundtripKind);
            }
        }

        public override object Parse(string value, IFormatProvider provider)
        {
            // A null provider means the current culture, which is what the single-argument
            // overload uses anyway.
            if (provider == null)
                return Parse(value);
            if (string.IsNullOrWhiteSpace(value))
            {
                return DateTimeOffset.MinValue;
            }
            else
            {
                return DateTimeOffset.Parse(value, provider, DateTimeStyles.RoundtripKind);
            }
        }

        public override object Parse(string value, string format, IFormatProvider provider)
        {
            format = DateTimePrimitive.CheckFormat(format);
            // A format with a null provider still gets here and uses the current culture. A null
            // format goes to the provider-based general parse.
            if (format == null)
                return Parse(value, provider);
            if (string.IsNullOrWhiteSpace(value))
            {
                return DateTimeOffset.MinValue;
            }
            else
            {
                // ParseExact with a null provider uses the current culture.
                return DateTimeOffset.ParseExact(value, format, provider, DateTimeStyles.RoundtripKind);
            }
        }

        /// <summary>
        /// Blank input counts as success with MinValue. Unparseable text returns false with a null
        /// result, not MinValue.
        /// </summary>
        public override bool TryParse(string value, out object result)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                result = DateTimeOffset.MinValue;
                return true;
            }
            if (DateTimeOffset.TryParse(value, null, DateTimeStyles.RoundtripKind, out var temp))
            {
                result = temp;
                return true;
            }
            result = null;
            return false;
        }

        public override bool TryParse(string value, string format, out object result)
        {
            format = DateTimePrimitive.CheckFormat(format);
            if (format == null)
                return TryParse(value, out result);
            // Passes a null provider, so the exact parse uses the current culture. CheckFormat
            // runs again there but leaves an already expanded format unchanged.
            return TryParse(value, format, null, out result);
        }

        public override bool TryParse(string value, IFormatProvider provider, out object result)
        {
            if (provider == null)
                return TryParse(value, out result);
            if (string.IsNullOrWhiteSpace(value))
            {
                result = DateTimeOffset.MinValue;
                return true;
            }
            if (DateTimeOffset.TryParse(value, provider, DateTimeStyles.RoundtripKind, out var temp))
            {
                result = temp;
                return true;
            }
            result = null;
            return false;
        }

        public override bool TryParse(string value, string format, IFormatProvider provider, out object result)
        {
            format = DateTimePrimitive.CheckFormat(format);
            // Same rule as the matching Parse: a null format goes to the provider-based general
            // parse.
            if (format == null)
                return TryParse(value, provider, out result);
            if (string.IsNullOrWhiteSpace(value))
            {
                result = DateTimeOffset.MinValue;
                return true;
            }
            // Unlike the exact Parse overload, a mismatch returns false instead of throwing.
            if (DateTimeOffset.TryParseExact(value, format, provider, DateTimeStyles.RoundtripKind, out var temp))
            {
                result = temp;
                return true;
            }
            result = null;
            return false;
        }

        /// <summary>
        /// Unboxing the left operand throws InvalidCastException if it is not a DateTimeOffset, and
        /// NullReferenceException if it is null. Any right operand other than the three matched
        /// types throws the CannotPerform error.
        /// </summary>
        public override object PerformOperation(object left, BinaryOperationType operation, object right)
        {
            var leftDateTimeOff = (DateTimeOffset)left;
            switch (right)
            {
                case DateTimeOffset rightDTO:
                    return AgainstDateTimeOffset(leftDateTimeOff, operation, rightDTO);
                case DateTime rightDT:
                    // The DateTime converts implicitly to DateTimeOffset, so a non-UTC value takes
                    // the local offset before it is compared.
                    return AgainstDateTimeOffset(leftDateTimeOff, operation, rightDT);
                case TimeSpan rightTS:
                    return AgainstTimeSpan(leftDateTimeOff, operation, rightTS);
                default:
                    throw DynamicOperation.CannotPerform(left, operation, right);
            }
        }

        /// <summary>
        /// Comparisons use the UTC instant, so 10:00 +02:00 equals 08:00 +00:00. Subtraction
        /// returns a TimeSpan.
        /// </summary>
        private object AgainstDateTimeOffset(DateTimeOffset left, BinaryOperationType operation, DateTimeOffset right)
        {
            switch (operation)
            {
                case BinaryOperationType.Equals:
                    return left == right;
                case BinaryOperationType.NotEquals:
                    return left != right;
                case BinaryOperationType.LessThan:
                    return left < right;
                case BinaryOperationType.LessThanOrEqual:
                    return left <= right;
                case BinaryOperationType.GreaterThan:
                    return left > right;
                case BinaryOperationType.GreaterThanOrEqual:
                    return left >= right;
                case BinaryOperationType.Subtract:
                    return left - right;
                default:
                    throw DynamicOperation.CannotPerform(left, operation, right);
            }
        }
        /// <summary>
        /// Returns a DateTimeOffset that keeps the left operand's offset. A result outside the
        /// representable range throws ArgumentOutOfRangeException.
        /// </summary>
        private object AgainstTimeSpan(DateTimeOffset left, BinaryOperationType operation, TimeSpan right)
        {
            switch (operation)
            {
                case BinaryOperationType.Add:
                    return left + right;
                case BinaryOperationType.Subtract:
                    return left - right;
                default:
                    throw DynamicOperation.CannotPerform(left, operation, right);
            }
        }
    }
}
