/*
 * Converts values to and from String and gives strings their operator behaviour. TryExplicitCast
 * parses text into numeric, Boolean, DateTime, Guid, DateTimeOffset, TimeSpan or byte-array
 * targets and falls back to the base PrimitiveCast when it cannot. TryImplicitCast turns any
 * non-null value into text, encoding byte arrays through Base64.Url. The Parse family returns its
 * input unchanged. PerformOperation supports concatenation and string equality, and
 * PerformOperationInverted serves other primitives, such as SinglePrimitive, when the string is
 * their right operand.
 */
using System;

using Foundation.Encoding;

namespace Foundation.Reflection.Primitives {
    /// <summary>
    ///     Performs operations on <see cref="String"/> values.
    /// </summary>
    public class StringPrimitive : PrimitiveCast {

        #region Members

        /// <summary>
        /// Target types with TypeCode Object that TryExplicitCast handles after its switch; the
        /// code reads them by index, so reordering the array changes which conversion each type
        /// gets.
        /// </summary>
        private static Type[] _allowed = { typeof(Guid), typeof(DateTimeOffset), typeof(Byte[]), typeof(TimeSpan) };
        private static readonly Type _primitiveType = typeof(string);

        #endregion Members

        #region Properties

        /// <summary>
        ///     Gets the runtime <see cref="Type"/> of the value.
        /// </summary>
        /// <value>
        ///     <see cref="String"/>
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
        /// Parses a string into the type named by resultType. Numeric and DateTime parsing use the
        /// current culture. Any exception is swallowed, and the base class then decides the result.
        /// </summary>
        public override bool TryExplicitCast(object value, Type resultType, out object result) {
            try {
                // A non-string value throws InvalidCastException and goes to the base class. A
                // null value passes the cast and returns null for a String target, while the
                // numeric parses throw on it.
                var text = (String)value;
                switch (Type.GetTypeCode(resultType)) {
                    case TypeCode.String:
                        result = text;
                        return true;
                    case TypeCode.Boolean:
                        // Boolean targets go through BoolPrimitive.ParseExtended rather than
                        // Boolean.Parse.
                        result = BoolPrimitive.ParseExtended(text);
                        return true;
                    case TypeCode.Byte:
                        result = Byte.Parse(text);
                        return true;
                    case TypeCode.Int16:
                        result = Int16.Parse(text);
                        return true;
                    case TypeCode.Int32:
                        result = Int32.Parse(text);
                        return true;
                    case TypeCode.Int64:
                        result = Int64.Parse(text);
                        return true;
                    case TypeCode.UInt16:
                        result = UInt16.Parse(text);
                        return true;
                    case TypeCode.UInt32:
                        result = UInt32.Parse(text);
                        return true;
                    case TypeCode.UInt64:
                        result = UInt64.Parse(text);
                        return true;
                    case TypeCode.SByte:
                        result = SByte.Parse(text);
                        return true;
                    case TypeCode.Decimal:
                        result = Decimal.Parse(text);
                        return true;
                    case TypeCode.Single:
                        result = Single.Parse(text);
                        return true;
                    case TypeCode.Double:
                        result = Double.Parse(text);
                        return true;
                    case TypeCode.DateTime:
                        result = DateTime.Parse(text);
                        return true;
                }
                // These types all report TypeCode.Object, so they can only be matched after the
                // switch by comparing Type objects.
                if (resultType == _allowed[0]) {
                    result = new Guid((String)value);
                    return true;
                }
                if (resultType == _allowed[1]) {
                    result = DateTimeOffset.Parse((String)value);
                    return true;
                }
                if (resultType == _allowed[2]) {
                    // Byte-array targets are produced by Base64.Url.GetBytes from the text.
                    result = Base64.Url.GetBytes((String)value);
                    return true;
                }
                if (resultType == _allowed[3]) {
                    result = TimeSpan.Parse((String)value);
                    return true;
                }
            } catch { }
            result = null;
            return base.TryExplicitCast(value, resultType, out result);
        }

        /// <summary>
        /// Turns any value into a string without consulting the base class. Strings pass through
        /// unchanged, byte arrays are encoded with Base64.Url, and everything else uses ToString.
        /// </summary>
        public override bool TryImplicitCast(object value, out object result) {
            try {
                if (value is String) {
                    result = value;
                } else if (value is Byte[]) {
                    result = ((IByteArrayEncoding)Base64.Url).Encode((byte[])value);
                    return true;
                } else {
                    // A null value throws NullReferenceException here, so the catch reports
                    // failure with a null result.
                    result = value.ToString();
                }
                return true;
            } catch {
                result = null;
                return false;
            }
        }

        #endregion Conversions

        #region IStringParsable
        
        /// <summary>
        /// Each Parse and TryParse overload returns the input unchanged, null included, and ignores
        /// format and provider; every TryParse reports success.
        /// </summary>
        public override object Parse(String value) {
            return value;
        }

        public override object Parse(String value, String format) {
            return value;
        }

        public override object Parse(String value, IFormatProvider provider) {
            return value;
        }

        public override object Parse(String value, String format, IFormatProvider provider) {
            return value;
        }

        public override bool TryParse(String value, out object result) {
            result = value;
            return true;
        }

        public override bool TryParse(String value, String format, out object result) {
            result = value;
            return true;
        }

        public override bool TryParse(String value, IFormatProvider provider, out object result) {
            result = value;
            return true;
        }

        public override bool TryParse(String value, String format, IFormatProvider provider, out object result) {
            result = value;
            return true;
        }

        #endregion IStringParsable

        #region PerformOperation

        /// <summary>
        /// Converts left to text with ToString. Add concatenates right's text, so "ab" + 3 gives
        /// "ab3". Equality operators need a string on the right and compare ordinally. Everything
        /// else, including LessThan, throws.
        /// </summary>
        public override object PerformOperation(object left, BinaryOperationType operation, object right) {
            var str = left.ToString();
            switch (operation) {
                case BinaryOperationType.Add: return str + right.ToString();
                default:
                    // Relational operations other than Equals and NotEquals, and any non-string
                    // right operand, leave the inner switch and reach the throw below.
                    if (DynamicOperation.IsRelational(operation) && (right is String)) {
                        var str2 = right as String;
                        switch (operation) {
                            case BinaryOperationType.Equals: return str == str2;
                            case BinaryOperationType.NotEquals: return str != str2;
                        }
                    }
                    break;
            }
            throw DynamicOperation.CannotPerform(left, operation, right);
        }

        //Used internally when a string is the right operand
        public object PerformOperationInverted(object left, BinaryOperationType operation, object right) {
            // Here left is the string and right is the other operand, so right is written first to
            // restore the caller's order. The error also swaps them back so it reports the
            // operation as written.
            switch (operation) {
                case BinaryOperationType.Add: return right.ToString() + left.ToString();
                default: throw DynamicOperation.CannotPerform(right, operation, left);
            }
        }

        #endregion PerformOperation
    }
}
