/*
 * Converts, parses and compares TimeSpan values for the reflection casting layer. TryExplicitCast
 * turns a TimeSpan into text, a DateTime or a DateTimeOffset built from its ticks. TryImplicitCast
 * builds a TimeSpan from text, or from the time of day of a DateTime or DateTimeOffset. Both casts
 * pass any failure or unmatched type to the PrimitiveCast base. Each Parse overload calls its
 * TryParse twin and throws FormatException on false, and each TryParse applies TimeSpan rules
 * before DateTime rules.
 */
using System;
using System.Reflection;
using System.Globalization;

namespace Enterprise.Reflection
{
    public class TimeSpanPrimitive : PrimitiveCast
    {
        private Type _baseType = typeof(TimeSpan);
        private TypeInfo _typeInfo = typeof(TimeSpan).GetTypeInfo();
        public override Type TypeBase
        {
            get { return _baseType; }
        }

        public override TypeInfo TypeDetail
        {
            get { return _typeInfo; }
        }

        public override bool IsParsable
        {
            get {
                return true;
            }
        }

        /// <summary>
        /// Shared by both cast directions to recognise DateTimeOffset, which is matched by Type
        /// comparison in their default branches.
        /// </summary>
        static Type _offsetType = typeof(DateTimeOffset);

        public override bool TryExplicitCast(object value, Type resultType, out object result)
        {
            try
            {
                // Unboxing throws for anything but a boxed TimeSpan; the empty catch then passes
                // the value to the base cast.
                TimeSpan v = (TimeSpan)value;

                switch (OpenIdentifier.GetIdentifierCode(resultType))
                {
                    // ToString uses the constant format, so 90 minutes gives "01:30:00".
                    case IdentifierType.String: { result = v.ToString(); return true; }
                    // The tick count is added to DateTime.MinValue, so 90 minutes becomes MinValue
                    // plus 90 minutes; a negative TimeSpan makes the constructor throw and the
                    // base is tried.
                    case IdentifierType.DateTime: { result = new DateTime(v.Ticks); return true; }
                    default:
                        {
                            if (resultType == TypeBase) { result = v; return true; }
                            // Same tick count, with a zero UTC offset.
                            if (resultType == _offsetType) { result = new DateTimeOffset(v.Ticks, TimeSpan.Zero); return true; }
                            break;
                        }
                }
            }
            catch
            { }

            result = TimeSpan.Zero;
            return base.TryExplicitCast(value, resultType, out result);
        }

        public override bool TryImplicitCast(object value, out object result)
        {
            try
            {
                // A null value throws here and reaches the base cast through the catch.
                Type valueType = value.GetType();

                switch (OpenIdentifier.GetIdentifierCode(valueType))
                {
                    case IdentifierType.String: { result = TimeSpan.Parse((String)value); return true; }
                    // Only the time of day is kept, so a DateTime at 14:30 gives 14:30:00 and its
                    // date is dropped.
                    case IdentifierType.DateTime: { result = ((DateTime)value).TimeOfDay; return true; }
                    default:
                        {
                            if (valueType == TypeBase) { result = (TimeSpan)value; return true; }
                            if (valueType == _offsetType) { result = ((DateTimeOffset)value).TimeOfDay; return true; }
                            break;
                        }
                }
            }
            catch
            { }

            result = TimeSpan.Zero;
            return base.TryImplicitCast(value, out result);
        }

        public override object Parse(String value)
        {
            Object result;
            if (TryParse(value, out result)) { return result; }
            // Every Parse overload wraps the matching TryParse, so the same TimeSpan-then-DateTime
            // fallback applies.
            throw new FormatException("String was not recognized as a valid TimeSpan.");
        }

        public override object Parse(String value, String format)
        {
            Object result;
            if (TryParse(value, format, out result)) { return result; }
            throw new FormatException("String was not recognized as a valid TimeSpan.");
        }

        public override object Parse(String value, IFormatProvider provider)
        {
            Object result;
            if (TryParse(value, provider, out result)) { return result; }
            throw new FormatException("String was not recognized as a valid TimeSpan.");
        }

        public override object Parse(String value, String format, IFormatProvider provider)
        {
            Object result;
            if (TryParse(value, format, provider, out result)) { return result; }
            throw new FormatException("String was not recognized as a valid TimeSpan.");
        }

        public override bool TryParse(String value, out object result)
        {
            TimeSpan ts;
            // TimeSpan rules come first, so "12:00" is twelve hours; text that only DateTime
            // accepts, such as "2:30 PM" under a culture with PM designators, yields its time of
            // day, 14:30. Null fails both and returns false.
            if (TimeSpan.TryParse(value, out ts)) { result = ts; return true; }

            DateTime dt;
            if (DateTime.TryParse(value, out dt)) { result = dt.TimeOfDay; return true; }

            result = null;
            return false;
        }

        public override bool TryParse(String value, String format, out object result)
        {
            // A null provider means the current culture for both exact parsers.
            return TryParse(value, format, ((IFormatProvider)null), out result);
        }

        public override bool TryParse(String value, IFormatProvider provider, out object result)
        {
            TimeSpan ts;
            if (TimeSpan.TryParse(value, provider, out ts)) { result = ts; return true; }

            DateTime dt;
            if (DateTime.TryParse(value, provider, DateTimeStyles.None, out dt)) { result = dt.TimeOfDay; return true; }

            result = null;
            return false;
        }

        public override bool TryParse(String value, String format, IFormatProvider provider, out object result)
        {
            TimeSpan ts;
            // One format string is tried as a TimeSpan format, then as a DateTime format, whose
            // specifiers differ; the first match wins.
            if (TimeSpan.TryParseExact(value, format, provider, out ts)) { result = ts; return true; }

            DateTime dt;
            if (DateTime.TryParseExact(value, format, provider, DateTimeStyles.None, out dt)) { result = dt.TimeOfDay; return true; }

            result = null;
            return false;
        }

        public override object PerformOperation(object left, BinaryOperationType operation, object right)
        {
            // right must be a TimeSpan, and left is unboxed without a check, so any other left
            // type throws InvalidCastException.
            if (!(right is TimeSpan)) { throw DynamicOperation.CannotPerform(left, operation, right); }

            TimeSpan l = (TimeSpan)left;
            TimeSpan r = (TimeSpan)right;

            if (operation == BinaryOperationType.Equals) { return l == r; }
            if (operation == BinaryOperationType.NotEquals) { return l != r; }
            if (operation == BinaryOperationType.LessThan) { return l < r; }
            if (operation == BinaryOperationType.LessThanOrEqual) { return l <= r; }
            if (operation == BinaryOperationType.GreaterThan) { return l > r; }
            if (operation == BinaryOperationType.GreaterThanOrEqual) { return l >= r; }

            // Add and Subtract return a TimeSpan and throw OverflowException past
            // TimeSpan.MaxValue or MinValue; Multiply, Divide and other operations reach
            // CannotPerform.
            if (operation == BinaryOperationType.Add) { return l + r; }
            if (operation == BinaryOperationType.Subtract) { return l - r; }
            
            throw DynamicOperation.CannotPerform(left, operation, right);
        }
    }
}
