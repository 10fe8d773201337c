/*
 * Converts, parses and computes with boxed DateTime values, alongside the DateTimeOffset handler
 * that reuses this class's CheckFormat. Casts handle DateTime, string and DateTimeOffset directly
 * and send everything else, including any exception, to the PrimitiveCast base. Parse and TryParse
 * overloads fall back to simpler ones when the format or provider is null, and they treat blank
 * text as DateTime.MinValue. Static helpers test for the extreme dates, strip fractional seconds
 * and move a value into another zone.
 */
using System;
using System.Globalization;

namespace Foundation.Reflection.Primitives
{
    public class DateTimePrimitive:
        PrimitiveCast
    {
        private static readonly Type _primitiveType = typeof(DateTime);
        /// <summary>
        /// DateTimeOffset is the one non-primitive type this class converts in both cast
        /// directions.
        /// </summary>
        private static Type _offsetType = typeof(DateTimeOffset);
        public override Type TypeInfo => _primitiveType;
        public override bool IsParsable => true;

        /// <summary>
        /// Handles three targets: DateTime, a current-culture string, and DateTimeOffset. Other
        /// targets, a non-DateTime value or null go to the base.
        /// </summary>
        public override bool TryExplicitCast(object value, Type resultType, out object result)
        {
            try
            {
                var preValue = (DateTime)value;
                switch (Type.GetTypeCode(resultType))
                {
                    case TypeCode.DateTime:
                        result = preValue;
                        return true;
                    case TypeCode.String:
                        result = preValue.ToString();
                        return true;
                }
                if (resultType == _offsetType)
                {
                    // The constructor uses Kind: UTC gives a zero offset, while Local or
                    // Unspecified gives the local offset.
                    result = new DateTimeOffset(preValue);
                    return true;
                }
            }
            catch
            {
                // if it fails, it goes to the below.
            }
            result = DateTime.MinValue;
            return base.TryExplicitCast(value, resultType, out result);
        }

        public override bool TryImplicitCast(object value, out object result)
        {
            try
            {
                // A null value throws here, and the catch sends it to the base.
                var valueType = value.GetType();
                switch (Type.GetTypeCode(valueType))
                {
                    case TypeCode.DateTime:
                        result = (DateTime)value;
                        return true;
                    case TypeCode.String:
                        // RoundtripKind keeps the zone marker in the text, so a trailing Z gives a
                        // UTC DateTime. A malformed string throws and goes to the base.
                        result = DateTime.Parse((string)value, null, DateTimeStyles.RoundtripKind);
                        return true;
                }
                if (valueType == _offsetType)
                {
                    // Keeps the clock time as written and drops the offset; 10:00 +02:00 becomes
                    // 10:00 with Kind Unspecified.
                    result = ((DateTimeOffset)value).DateTime;
                    return true;
                }
            }
            catch
            {
                // if it fails, it goes to the below.
            }
            result = DateTime.MinValue;
            return base.TryImplicitCast(value, out result);
        }

        /// <summary>
        /// Returns null for a blank format, so callers fall back to their culture-based parse.
        /// "date" in any case, with surrounding spaces ignored, becomes the fixed pattern
        /// yyyy-MM-dd, and "time" becomes the standard long-time pattern "T". Any other format
        /// comes back untrimmed and unchanged. Every output maps to itself, so running it twice
        /// gives the same format.
        /// </summary>
        internal static string CheckFormat(string format)
        {
            if (string.IsNullOrWhiteSpace(format))
                return null;
            if (string.Equals(format.Trim(), "date", StringComparison.OrdinalIgnoreCase))
            {
                return "yyyy-MM-dd";
            }
            if (string.Equals(format.Trim(), "time", StringComparison.OrdinalIgnoreCase))
            {
                return "T";
            }
            return format;
        }


        /// <summary>
        /// Blank input yields MinValue; other unparseable text throws FormatException.
        /// </summary>
        public override object Parse(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return DateTime.MinValue;
            }
            else
            {
                return DateTime.Parse(value, null, DateTimeStyles.RoundtripKind);
            }
        }

        public override object Parse(string value, string format)
        {
            format = CheckFormat(format);
            if (format == null)
                return Parse(value);
            if (string.IsNullOrWhiteSpace(value))
            {
                return DateTime.MinValue;
            }
            else
            {
                // With the "date" alias, the text must be a four-digit year, a two-digit month and
                // a two-digit day joined by hyphens.
                return DateTime.ParseExact(value, format, DateTimeFormatInfo.CurrentInfo, DateTimeStyles.RoundtripKind);
            }
        }

        public override object Parse(string value, IFormatProvider provider)
        {
            if (provider == null)
                return Parse(value);
            if (string.IsNullOrWhiteSpace(value))
            {
                return DateTime.MinValue;
            }
            else
            {
                return DateTime.Parse(value, provider, DateTimeStyles.RoundtripKind);
            }
        }

        public override object Parse(string value, string format, IFormatProvider provider)
        {
            format = CheckFormat(format);
            if (format == null)
                return Parse(value, provider);
            if (string.IsNullOrWhiteSpace(value))
            {
                return DateTime.MinValue;
            }
            else
            {
                return DateTime.ParseExact(value, format, provider, DateTimeStyles.RoundtripKind);
            }
        }

        /// <summary>
        /// Blank input succeeds with MinValue. A parse failure returns false with a null result.
        /// </summary>
        public override bool TryParse(string value, out object result)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                result = DateTime.MinValue;
                return true;
            }
            if (DateTime.TryParse(value, null, DateTimeStyles.RoundtripKind, out var temp))
            {
                result = temp;
                return true;
            }
            result = null;
            return false;
        }

        public override bool TryParse(string value, string format, out object result)
        {
            format = CheckFormat(format);
            if (format == null)
                return TryParse(value, out result);
            // Passes a null provider, so TryParseExact uses the current culture. CheckFormat runs
            // again there, which leaves the expanded format unchanged.
            return TryParse(value, format, null, out result);
        }

        public override bool TryParse(string value, IFormatProvider provider, out object result)
        {
            if (provider == null)
                return TryParse(value, out result);
            if (string.IsNullOrWhiteSpace(value))
            {
                result = DateTime.MinValue;
                return true;
            }
            if (DateTime.TryParse(value, provider, DateTimeStyles.RoundtripKind, out var temp))
            {
                result = temp;
                return true;
            }
            result = null;
            return false;
        }

        public override bool TryParse(string value, string format, IFormatProvider provider, out object result)
        {
            format = CheckFormat(format);
            if (format == null)
                return TryParse(value, provider, out result);
            if (string.IsNullOrWhiteSpace(value))
            {
                result = DateTime.MinValue;
                return true;
            }
            if (DateTime.TryParseExact(value, format, provider, DateTimeStyles.RoundtripKind, out var temp))
            {
                result = temp;
                return true;
            }
            result = null;
            return false;
        }


        /// <summary>
        /// Unboxing the left operand throws if it is not a DateTime. A DateTimeOffset right operand
        /// is not matched here and throws the CannotPerform error.
        /// </summary>
        public override object PerformOperation(object left, BinaryOperationType operation, object right)
        {
            var leftDateTime = (DateTime)left;
            switch (right)
            {
                case DateTime rightDT:
                    return AgainstDateTime(leftDateTime, operation, rightDT);
                case TimeSpan rightTS:
                    return AgainstTimeSpan(leftDateTime, operation, rightTS);
                default:
                    throw DynamicOperation.CannotPerform(left, operation, right);
            }
        }
        /// <summary>
        /// DateTime comparison and subtraction use ticks only and ignore Kind, so a UTC value and a
        /// Local value with the same clock time compare equal.
        /// </summary>
        private object AgainstDateTime(DateTime left, BinaryOperationType operation, DateTime right)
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
        /// Adding or subtracting past the DateTime range throws ArgumentOutOfRangeException.
        /// </summary>
        private object AgainstTimeSpan(DateTime left, BinaryOperationType operation, TimeSpan right)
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

        /// <summary>
        /// Only the date part is compared, so 0001-01-01 at 13:45 also counts as the minimum.
        /// </summary>
        public static bool IsMinimum(DateTime instance)
        {
            return instance.Date == DateTime.MinValue.Date;
        }
        /// <summary>
        /// Any time on 9999-12-31 counts, not only the exact MaxValue tick.
        /// </summary>
        public static bool IsMaximum(DateTime instance)
        {
            return instance.Date == DateTime.MaxValue.Date;
        }
        /// <summary>
        /// Drops the fractional second and keeps Kind; 10:15:30.750 becomes 10:15:30. TotalSeconds
        /// stays below 86400, so the int cast cannot overflow.
        /// </summary>
        public static DateTime NoPrecision(DateTime instance)
        {
            var seconds = (int)instance.TimeOfDay.TotalSeconds;
            return DateTime.SpecifyKind(instance.Date.AddSeconds(seconds), instance.Kind);
        }
        /// <summary>
        /// ToUniversalTime treats Local and Unspecified values as local time, and then the fixed
        /// offset is added; 12:00 UTC with +02:00 gives 14:00. The result is marked Unspecified
        /// because no runtime zone is attached to it.
        /// </summary>
        public static DateTime ToTimeZone(DateTime value, TimeSpan timeZoneOffset)
        {
            return DateTime.SpecifyKind(value.ToUniversalTime().Add(timeZoneOffset), DateTimeKind.Unspecified);
        }
        public static DateTime ToTimeZone(DateTime value, string id)
        {
            // FindSystemTimeZoneById throws TimeZoneNotFoundException for an unknown id.
            var targetZone = TimeZoneInfo.FindSystemTimeZoneById(id);
            if (targetZone == null)
                throw new ArgumentException("The provided time zone is not available: " + id);
            // The value is normalized to UTC first so that its Kind matches the UTC source zone
            // passed to ConvertTime.
            return TimeZoneInfo.ConvertTime(value.ToUniversalTime(), TimeZoneInfo.Utc, targetZone);
        }
    }
}
