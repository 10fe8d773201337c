/*
 * Converts TimeSpan values to and from strings, DateTime and DateTimeOffset, parses them from
 * text, and evaluates comparisons and additions between two TimeSpans. The cast methods switch on
 * TypeCode for String and DateTime, compare Type objects for TimeSpan and DateTimeOffset, and pass
 * failures to the base PrimitiveCast. Every Parse overload calls the matching TryParse overload
 * and throws FormatException when it fails. Each TryParse overload tries TimeSpan first and then
 * DateTime, keeping only the time of day from a parsed date.
 */
using System;
using System.Globalization;

namespace Foundation.Reflection.Primitives
{
    /// <summary>
    ///     Performs operations on <see cref="TimeSpan"/> values.
    /// </summary>
    public class TimeSpanPrimitive : PrimitiveCast {

        #region Members

        /// <summary>
        /// DateTimeOffset reports TypeCode.Object, so the casts detect it by comparing against this
        /// cached Type.
        /// </summary>
        private static Type _offsetType = typeof(DateTimeOffset);
        private static readonly Type _primitiveType = typeof(TimeSpan);

        #endregion Members

        #region Properties

        /// <summary>
        ///     Gets the type associated with the class.
        /// </summary>
        /// <value>
        ///     <see cref="TimeSpan"/>
        /// </value>
        public override Type TypeInfo {
            get { return _primitiveType; }
        }

        public override bool IsParsable {
            get { return true; }
        }

        #endregion Properties

        #region Conversions

        /// <summary>
        /// Converts a boxed TimeSpan to String, DateTime, TimeSpan or DateTimeOffset; other
        /// targets, non-TimeSpan inputs and conversions that throw fall through to the base class.
        /// </summary>
        public override bool TryExplicitCast(object value, Type resultType, out object result) {
            try {
                var tspan = (TimeSpan)value;
                switch (Type.GetTypeCode(resultType)) {
                    case TypeCode.String:
                        // TimeSpan.ToString uses the culture-invariant constant format, so 90
                        // minutes becomes "01:30:00".
                        result = tspan.ToString();
                        return true;
                    case TypeCode.DateTime:
                        // The span's ticks are counted from DateTime.MinValue, so 90 minutes gives
                        // 01:30 on the minimum date; a negative span throws and goes to the base
                        // class.
                        result = new DateTime(tspan.Ticks);
                        return true;
                }
                if (resultType == TypeInfo) {
                    result = tspan;
                    return true;
                } else if (resultType == _offsetType) {
                    // Built the same way from ticks, with a zero offset.
                    result = new DateTimeOffset(tspan.Ticks, TimeSpan.Zero);
                    return true;
                }
            } catch { }
            result = TimeSpan.Zero;
            return base.TryExplicitCast(value, resultType, out result);
        }

        /// <summary>
        /// Converts strings, DateTime, TimeSpan and DateTimeOffset into a TimeSpan; a null value
        /// makes GetType throw, and like any other failure it ends in the base class.
        /// </summary>
        public override bool TryImplicitCast(object value, out object result) {
            try {
                var type = value.GetType();
                switch (Type.GetTypeCode(type)) {
                    case TypeCode.String:
                        result = TimeSpan.Parse((String)value);
                        return true;
                    case TypeCode.DateTime:
                        // Only the clock time is kept: a DateTime at 14:30 gives 14:30:00 and its
                        // date is dropped.
                        result = ((DateTime)value).TimeOfDay;
                        return true;
                }
                if (type == TypeInfo) {
                    result = (TimeSpan)value;
                    return true;
                } else if (type == _offsetType) {
                    // Takes the clock time as stored in the offset value, not converted to UTC.
                    result = ((DateTimeOffset)value).TimeOfDay;
                    return true;
                }
            } catch { }
            result = TimeSpan.Zero;
            return base.TryImplicitCast(value, out result);
        }

        #endregion Conversions

        #region IStringParsable
        
        /// <summary>
        /// The Parse overloads accept exactly what the matching TryParse accepts, whitespace
        /// included as TimeSpan.Zero, and throw FormatException with a fixed message otherwise.
        /// </summary>
        public override object Parse(String value) {
            if (TryParse(value, out object result)) {
                return result;
            } else {
                throw new FormatException("String was not recognized as a valid TimeSpan.");
            }
        }

        public override object Parse(String value, String format) {
            if (TryParse(value, format, out object result)) {
                return result;
            } else {
                throw new FormatException("String was not recognized as a valid TimeSpan.");
            }
        }

        public override object Parse(String value, IFormatProvider provider) {
            if (TryParse(value, provider, out object result)) {
                return result;
            } else {
                throw new FormatException("String was not recognized as a valid TimeSpan.");
            }
        }

        public override object Parse(String value, String format, IFormatProvider provider) {
            if (TryParse(value, format, provider, out object result)) {
                return result;
            } else {
                throw new FormatException("String was not recognized as a valid TimeSpan.");
            }
        }

        /// <summary>
        /// Null or whitespace gives TimeSpan.Zero and reports success. TimeSpan parsing runs first,
        /// so "14:30" means 14 hours 30 minutes. Only text TimeSpan rejects, such as "2:30 PM" in a
        /// culture that accepts it, falls back to DateTime parsing and yields its time of day.
        /// </summary>
        public override bool TryParse(String value, out object result) {
            if (String.IsNullOrWhiteSpace(value)) {
                result = TimeSpan.Zero;
                return true;
            }
            if (TimeSpan.TryParse(value, out TimeSpan tspan)) {
                result = tspan;
                return true;
            } else if (DateTime.TryParse(value, out DateTime dt)) {
                result = dt.TimeOfDay;
                return true;
            }
            result = null;
            return false;
        }

        /// <summary>
        /// Passes a null provider, so the text must match the format exactly rather than go through
        /// the free-form single-argument parse.
        /// </summary>
        public override bool TryParse(String value, String format, out object result) {
            return TryParse(value, format, null, out result);
        }

        public override bool TryParse(String value, IFormatProvider provider, out object result) {
            if (String.IsNullOrWhiteSpace(value)) {
                result = TimeSpan.Zero;
                return true;
            }
            if (TimeSpan.TryParse(value, provider, out TimeSpan tspan)) {
                result = tspan;
                return true;
            } else if (DateTime.TryParse(value, provider, DateTimeStyles.None, out DateTime dt)) {
                result = dt.TimeOfDay;
                return true;
            }
            result = null;
            return false;
        }

        /// <summary>
        /// Both attempts require an exact match of the format: with @"hh\:mm", "08:15" gives 8
        /// hours 15 minutes. A text that is not a TimeSpan in that format is then tried as a
        /// DateTime in the same format.
        /// </summary>
        public override bool TryParse(String value, String format, IFormatProvider provider, out object result) {
            if (String.IsNullOrWhiteSpace(value)) {
                result = TimeSpan.Zero;
                return true;
            }
            if (TimeSpan.TryParseExact(value, format, provider, out TimeSpan tspan)) {
                result = tspan;
                return true;
            } else if (DateTime.TryParseExact(value, format, provider, DateTimeStyles.None, out DateTime dt)) {
                result = dt.TimeOfDay;
                return true;
            }
            result = null;
            return false;
        }

        #endregion IStringParsable

        #region PerformOperation

        /// <summary>
        /// Both operands must be TimeSpans. The right is checked first, and a non-TimeSpan left
        /// throws InvalidCastException when unboxed. Comparisons return a boxed Boolean, while Add
        /// and Subtract return a TimeSpan and throw OverflowException past TimeSpan's range.
        /// </summary>
        public override object PerformOperation(object left, BinaryOperationType operation, object right) {
            if (!(right is TimeSpan)) {
                throw DynamicOperation.CannotPerform(left, operation, right);
            }
            var t1 = (TimeSpan)left;
            var t2 = (TimeSpan)right;
            switch (operation) {
                case BinaryOperationType.Equals: return t1 == t2;
                case BinaryOperationType.NotEquals: return t1 != t2;
                case BinaryOperationType.LessThan: return t1 < t2;
                case BinaryOperationType.LessThanOrEqual: return t1 <= t2;
                case BinaryOperationType.GreaterThan: return t1 > t2;
                case BinaryOperationType.GreaterThanOrEqual: return t1 >= t2;
                case BinaryOperationType.Add: return t1 + t2;
                case BinaryOperationType.Subtract: return t1 - t2;
                default: throw DynamicOperation.CannotPerform(left, operation, right);
            }
        }

        #endregion PerformOperation
    }
}
