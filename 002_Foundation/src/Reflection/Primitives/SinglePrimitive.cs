/*
 * Converts boxed Single values to and from other primitive types, parses them from strings, and
 * evaluates binary operators with a Single on the left. The cast methods unbox the input, pick a
 * conversion by the TypeCode of the target or source, and hand every unhandled type or failed
 * conversion to the base PrimitiveCast. The Parse and TryParse overloads treat null or whitespace
 * text as 0f and differ only in how they pick number styles and the format provider.
 * PerformOperation sends a string right operand to StringPrimitive. For any other operand it
 * dispatches on the right operand's runtime type to one Against method per numeric type, falling
 * back to DynamicCast.TryOpenCast before it gives up.
 */
using System;
using System.Globalization;

namespace Foundation.Reflection.Primitives
{
    /// <summary>
    ///     Performs operations on <see cref="Single"/> values.
    /// </summary>
    public class SinglePrimitive : PrimitiveCast {

        #region Members

        /// <summary>
        /// Cached Type object returned by TypeInfo, so the property returns the same instance on
        /// each call.
        /// </summary>
        private static readonly Type _primitiveType = typeof(Single);

        #endregion Members

        #region Properties

        /// <summary>
        ///     Gets the type associated with the class.
        /// </summary>
        /// <value>
        ///     <see cref="Single"/>
        /// </value>
        public override Type TypeInfo {
            get { return _primitiveType; }
        }

        /// <summary>
        /// Always reports that string parsing is supported; the Parse and TryParse overloads below
        /// supply it.
        /// </summary>
        public override bool IsParsable {
            get { return true; }
        }

        #endregion Properties

        #region Conversions

        /// <summary>
        /// Converts a boxed Single to the type named by resultType, choosing the conversion by that
        /// type's TypeCode. Types with no case, such as Boolean, Char or DateTime, and any
        /// conversion that throws, fall through to the base implementation, whose result and return
        /// value are used.
        /// </summary>
        public override bool TryExplicitCast(object value, Type resultType, out object result) {
            try {
                // The unboxing cast succeeds only when value is exactly a boxed Single; any other
                // boxed type throws InvalidCastException, which the catch below swallows so the
                // base class can try instead.
                var number = (Single)value;
                switch (Type.GetTypeCode(resultType)) {
                    case TypeCode.String:
                        // Formats with the current culture, so 1.5f can become "1.5" or "1,5"
                        // depending on the thread culture.
                        result = number.ToString();
                        return true;
                    case TypeCode.Byte:
                        // Narrowing to an integral type drops the fraction toward zero: 3.7f gives
                        // 3 and -3.7f gives -3.
                        result = (Byte)number;
                        return true;
                    case TypeCode.Int16:
                        result = (Int16)number;
                        return true;
                    case TypeCode.Int32:
                        result = (Int32)number;
                        return true;
                    case TypeCode.Int64:
                        result = (Int64)number;
                        return true;
                    case TypeCode.SByte:
                        result = (SByte)number;
                        return true;
                    case TypeCode.UInt16:
                        result = (UInt16)number;
                        return true;
                    case TypeCode.UInt32:
                        result = (UInt32)number;
                        return true;
                    case TypeCode.UInt64:
                        result = (UInt64)number;
                        return true;
                    case TypeCode.Decimal:
                        // Converting to Decimal throws OverflowException for NaN, infinities or
                        // values beyond Decimal's range; the catch routes those cases to the base
                        // class.
                        result = (Decimal)number;
                        return true;
                    case TypeCode.Single:
                        result = (Single)number;
                        return true;
                    case TypeCode.Double:
                        result = (Double)number;
                        return true;
                }
            } catch { }
            result = 0f;
            return base.TryExplicitCast(value, resultType, out result);
        }

        /// <summary>
        /// Converts an arbitrary boxed value into a Single, choosing the path by the TypeCode of
        /// the value's runtime type. Double and Decimal have no case, so they go to the base class
        /// along with parse failures.
        /// </summary>
        public override bool TryImplicitCast(object value, out object result) {
            try {
                var number = 0f;
                // A null value makes GetType throw NullReferenceException, which is caught, so
                // null also ends in the base implementation.
                switch (Type.GetTypeCode(value.GetType())) {
                    case TypeCode.String:
                        // Parses with the current culture; text that does not parse throws inside
                        // the try, and the base class gets the value.
                        result = Single.Parse((String)value);
                        return true;
                    case TypeCode.Byte:
                        // Assigning through the float local converts the integral value to Single
                        // before it is boxed; assigning the unboxed Byte straight to result would
                        // box a Byte instead.
                        result = number = (Byte)value;
                        return true;
                    case TypeCode.Int16:
                        result = number = (Int16)value;
                        return true;
                    case TypeCode.Int32:
                        result = number = (Int32)value;
                        return true;
                    case TypeCode.Int64:
                        // Long values convert with rounding to 24 bits of precision: 16777217
                        // becomes 16777216f.
                        result = number = (Int64)value;
                        return true;
                    case TypeCode.UInt16:
                        result = number = (UInt16)value;
                        return true;
                    case TypeCode.UInt32:
                        result = number = (UInt32)value;
                        return true;
                    case TypeCode.UInt64:
                        result = number = (UInt64)value;
                        return true;
                    case TypeCode.Single:
                        // Already a Single, so it is returned as is without passing through the
                        // local.
                        result = (Single)value;
                        return true;
                    case TypeCode.SByte:
                        result = number = (SByte)value;
                        return true;
                }
            } catch { }
            result = 0f;
            return base.TryImplicitCast(value, out result);
        }

        #endregion Conversions

        #region IStringParsable
        
        /// <summary>
        /// Null or whitespace text yields 0f instead of an exception; any other unparsable text
        /// throws from Single.Parse using the current culture.
        /// </summary>
        public override object Parse(String value) {
            if (String.IsNullOrWhiteSpace(value)) return 0f;
            return Single.Parse(value);
        }

        public override object Parse(String value, String format) {
            if (String.IsNullOrWhiteSpace(value)) return 0f;

            // When DynamicCast.GetNumberStyle yields a style for the format, that style drives the
            // parse; otherwise the default styles of Single.Parse apply.
            var styles = DynamicCast.GetNumberStyle(format);
            if (styles != null) {
                return Single.Parse(value, (NumberStyles)styles);
            }
            return Single.Parse(value);
        }

        /// <summary>
        /// A null provider makes Single.Parse use the current culture.
        /// </summary>
        public override object Parse(String value, IFormatProvider provider) {
            if (String.IsNullOrWhiteSpace(value)) return 0f;
            return Single.Parse(value, provider);
        }

        public override object Parse(String value, String format, IFormatProvider provider) {
            if (String.IsNullOrWhiteSpace(value)) return 0f;

            var styles = DynamicCast.GetNumberStyle(format);
            if (styles != null) {
                return Single.Parse(value, (NumberStyles)styles, provider);
            }
            // Without a style, a null provider picks the single-argument overload; a non-null
            // provider is passed through with default styles.
            return provider == null ? Single.Parse(value) : Single.Parse(value, provider);
        }

        /// <summary>
        /// Reports success for null or whitespace text with 0f as the result, so it differs from
        /// Single.TryParse. On a parse failure, result is null rather than a number.
        /// </summary>
        public override bool TryParse(String value, out object result) {
            if (String.IsNullOrWhiteSpace(value)) {
                result = 0f;
                return true;
            }
            if (Single.TryParse(value, out Single single)) {
                result = single;
                return true;
            }
            result = null;
            return false;
        }

        public override bool TryParse(String value, String format, out object result) {
            // Delegates with a null provider, so a format that yields no style ends in the
            // single-argument overload.
            return TryParse(value, format, null, out result);
        }

        public override bool TryParse(String value, IFormatProvider provider, out object result) {
            // Delegates with a null format; with a non-null provider this parses using the default
            // styles and that provider.
            return TryParse(value, null, provider, out result);
        }

        public override bool TryParse(String value, String format, IFormatProvider provider, out object result) {
            if (String.IsNullOrWhiteSpace(value)) {
                result = 0f;
                return true;
            }
            var styles = DynamicCast.GetNumberStyle(format);
            // With neither a style nor a provider there is nothing to customise, so the plain
            // current-culture overload handles it.
            if (styles == null && provider == null) {
                return TryParse(value, out result);
            }

            // The ?? binds looser than |, so the fallback is Float | AllowThousands, the same
            // styles Single.TryParse uses by default. For example, "1,234.5" with the invariant
            // culture and no format gives 1234.5f.
            if (Single.TryParse(value, styles ?? NumberStyles.Float | NumberStyles.AllowThousands, provider, out Single number)) {
                result = number;
                return true;
            }
            result = null;
            return false;
        }

        #endregion IStringParsable

        #region PerformOperation

        /// <summary>
        /// Evaluates left op right where left is a boxed Single. The result is boxed: Boolean for
        /// comparisons, Double when right is a Double, and Single for the other numeric types.
        /// </summary>
        public override object PerformOperation(object left, BinaryOperationType operation, object right) {
            // Checked before left is unboxed. Only Add succeeds there, and it keeps operand order:
            // 2f + "x" gives "2x".
            if (right is String)
                return new StringPrimitive().PerformOperationInverted(right, operation, left);

            // Outside the string case, left must be a boxed Single; anything else throws
            // InvalidCastException here, which is not caught.
            var num = (Single)left;
            if (right is Byte)
                return AgainstByte(num, operation, (Byte)right);
            if (right is Int16)
                return AgainstInt16(num, operation, (Int16)right);
            if (right is Int32)
                return AgainstInt32(num, operation, (Int32)right);
            if (right is Int64)
                return AgainstInt64(num, operation, (Int64)right);
            if (right is Single)
                return AgainstSingle(num, operation, (Single)right);
            if (right is Double)
                return AgainstDouble(num, operation, (Double)right);
            if (right is SByte)
                return AgainstSByte(num, operation, (SByte)right);
            if (right is UInt16)
                return AgainstUInt16(num, operation, (UInt16)right);
            if (right is UInt32)
                return AgainstUInt32(num, operation, (UInt32)right);
            if (right is UInt64)
                return AgainstUInt64(num, operation, (UInt64)right);

            // Right operands of other types, such as Decimal, are handled as Single when
            // DynamicCast.TryOpenCast reports that it converted them.
            if (DynamicCast.TryOpenCast(right, typeof(Single), out object rightCasted))
                return AgainstSingle(num, operation, (Single)rightCasted);

            // Reached when no branch matched and the open cast failed; the exception carries both
            // original operands.
            throw DynamicOperation.CannotPerform(left, operation, right);
        }

        /// <summary>
        /// Each Against method follows the same pattern. The right operand converts to float,
        /// arithmetic yields a boxed Single, and comparisons yield a boxed Boolean. Operations
        /// without a case throw through DynamicOperation.CannotPerform.
        /// </summary>
        private object AgainstByte(Single left, BinaryOperationType operation, Byte right) {
            switch (operation) {
                case BinaryOperationType.Add: return left + right;
                case BinaryOperationType.Subtract: return left - right;
                case BinaryOperationType.Multiply: return left * right;
                // Floating-point division never throws: 1f / 0 gives positive infinity and 0f / 0
                // gives NaN.
                case BinaryOperationType.Divide: return left / right;
                // The remainder takes the sign of left: -5.5f % 2 gives -1.5f.
                case BinaryOperationType.Remainder: return left % right;
                case BinaryOperationType.LessThan: return left < right;
                case BinaryOperationType.LessThanOrEqual: return left <= right;
                case BinaryOperationType.GreaterThan: return left > right;
                case BinaryOperationType.GreaterThanOrEqual: return left >= right;
                // When left is NaN every comparison returns false except NotEquals, which returns
                // true.
                case BinaryOperationType.Equals: return left == right;
                case BinaryOperationType.NotEquals: return left != right;
                default: throw DynamicOperation.CannotPerform(left, operation, right);
            }
        }

        private object AgainstInt16(Single left, BinaryOperationType operation, Int16 right) {
            switch (operation) {
                case BinaryOperationType.Add: return left + right;
                case BinaryOperationType.Subtract: return left - right;
                case BinaryOperationType.Multiply: return left * right;
                case BinaryOperationType.Divide: return left / right;
                case BinaryOperationType.Remainder: return left % right;
                case BinaryOperationType.LessThan: return left < right;
                case BinaryOperationType.LessThanOrEqual: return left <= right;
                case BinaryOperationType.GreaterThan: return left > right;
                case BinaryOperationType.GreaterThanOrEqual: return left >= right;
                case BinaryOperationType.Equals: return left == right;
                case BinaryOperationType.NotEquals: return left != right;
                default: throw DynamicOperation.CannotPerform(left, operation, right);
            }
        }

        private object AgainstInt32(Single left, BinaryOperationType operation, Int32 right) {
            switch (operation) {
                case BinaryOperationType.Add: return left + right;
                case BinaryOperationType.Subtract: return left - right;
                case BinaryOperationType.Multiply: return left * right;
                case BinaryOperationType.Divide: return left / right;
                case BinaryOperationType.Remainder: return left % right;
                case BinaryOperationType.LessThan: return left < right;
                case BinaryOperationType.LessThanOrEqual: return left <= right;
                case BinaryOperationType.GreaterThan: return left > right;
                case BinaryOperationType.GreaterThanOrEqual: return left >= right;
                case BinaryOperationType.Equals: return left == right;
                case BinaryOperationType.NotEquals: return left != right;
                default: throw DynamicOperation.CannotPerform(left, operation, right);
            }
        }

        /// <summary>
        /// The long converts to float before the operation, so large values lose precision:
        /// 16777217L == 16777216f is true.
        /// </summary>
        private object AgainstInt64(Single left, BinaryOperationType operation, Int64 right) {
            switch (operation) {
                case BinaryOperationType.Add: return left + right;
                case BinaryOperationType.Subtract: return left - right;
                case BinaryOperationType.Multiply: return left * right;
                case BinaryOperationType.Divide: return left / right;
                case BinaryOperationType.Remainder: return left % right;
                case BinaryOperationType.LessThan: return left < right;
                case BinaryOperationType.LessThanOrEqual: return left <= right;
                case BinaryOperationType.GreaterThan: return left > right;
                case BinaryOperationType.GreaterThanOrEqual: return left >= right;
                case BinaryOperationType.Equals: return left == right;
                case BinaryOperationType.NotEquals: return left != right;
                default: throw DynamicOperation.CannotPerform(left, operation, right);
            }
        }

        /// <summary>
        /// Also reached for any right operand that TryOpenCast converted to Single.
        /// </summary>
        private object AgainstSingle(Single left, BinaryOperationType operation, Single right) {
            switch (operation) {
                case BinaryOperationType.Add: return left + right;
                case BinaryOperationType.Subtract: return left - right;
                case BinaryOperationType.Multiply: return left * right;
                case BinaryOperationType.Divide: return left / right;
                case BinaryOperationType.Remainder: return left % right;
                case BinaryOperationType.LessThan: return left < right;
                case BinaryOperationType.LessThanOrEqual: return left <= right;
                case BinaryOperationType.GreaterThan: return left > right;
                case BinaryOperationType.GreaterThanOrEqual: return left >= right;
                case BinaryOperationType.Equals: return left == right;
                case BinaryOperationType.NotEquals: return left != right;
                default: throw DynamicOperation.CannotPerform(left, operation, right);
            }
        }

        /// <summary>
        /// Here left is widened to Double instead, so results are boxed Double: 0.1f + 0.0 gives
        /// about 0.100000001490116, not 0.1.
        /// </summary>
        private object AgainstDouble(Single left, BinaryOperationType operation, Double right) {
            switch (operation) {
                case BinaryOperationType.Add: return left + right;
                case BinaryOperationType.Subtract: return left - right;
                case BinaryOperationType.Multiply: return left * right;
                case BinaryOperationType.Divide: return left / right;
                case BinaryOperationType.Remainder: return left % right;
                case BinaryOperationType.LessThan: return left < right;
                case BinaryOperationType.LessThanOrEqual: return left <= right;
                case BinaryOperationType.GreaterThan: return left > right;
                case BinaryOperationType.GreaterThanOrEqual: return left >= right;
                case BinaryOperationType.Equals: return left == right;
                case BinaryOperationType.NotEquals: return left != right;
                default: throw DynamicOperation.CannotPerform(left, operation, right);
            }
        }

        private object AgainstSByte(Single left, BinaryOperationType operation, SByte right) {
            switch (operation) {
                case BinaryOperationType.Add: return left + right;
                case BinaryOperationType.Subtract: return left - right;
                case BinaryOperationType.Multiply: return left * right;
                case BinaryOperationType.Divide: return left / right;
                case BinaryOperationType.Remainder: return left % right;
                case BinaryOperationType.LessThan: return left < right;
                case BinaryOperationType.LessThanOrEqual: return left <= right;
                case BinaryOperationType.GreaterThan: return left > right;
                case BinaryOperationType.GreaterThanOrEqual: return left >= right;
                case BinaryOperationType.Equals: return left == right;
                case BinaryOperationType.NotEquals: return left != right;
                default: throw DynamicOperation.CannotPerform(left, operation, right);
            }
        }

        private object AgainstUInt16(Single left, BinaryOperationType operation, UInt16 right) {
            switch (operation) {
                case BinaryOperationType.Add: return left + right;
                case BinaryOperationType.Subtract: return left - right;
                case BinaryOperationType.Multiply: return left * right;
                case BinaryOperationType.Divide: return left / right;
                case BinaryOperationType.Remainder: return left % right;
                case BinaryOperationType.LessThan: return left < right;
                case BinaryOperationType.LessThanOrEqual: return left <= right;
                case BinaryOperationType.GreaterThan: return left > right;
                case BinaryOperationType.GreaterThanOrEqual: return left >= right;
                case BinaryOperationType.Equals: return left == right;
                case BinaryOperationType.NotEquals: return left != right;
                default: throw DynamicOperation.CannotPerform(left, operation, right);
            }
        }

        private object AgainstUInt32(Single left, BinaryOperationType operation, UInt32 right) {
            switch (operation) {
                case BinaryOperationType.Add: return left + right;
                case BinaryOperationType.Subtract: return left - right;
                case BinaryOperationType.Multiply: return left * right;
                case BinaryOperationType.Divide: return left / right;
                case BinaryOperationType.Remainder: return left % right;
                case BinaryOperationType.LessThan: return left < right;
                case BinaryOperationType.LessThanOrEqual: return left <= right;
                case BinaryOperationType.GreaterThan: return left > right;
                case BinaryOperationType.GreaterThanOrEqual: return left >= right;
                case BinaryOperationType.Equals: return left == right;
                case BinaryOperationType.NotEquals: return left != right;
                default: throw DynamicOperation.CannotPerform(left, operation, right);
            }
        }

        /// <summary>
        /// As with Int64, a ulong above 2^24 can round when converted to float before the
        /// operation.
        /// </summary>
        private object AgainstUInt64(Single left, BinaryOperationType operation, UInt64 right) {
            switch (operation) {
                case BinaryOperationType.Add: return left + right;
                case BinaryOperationType.Subtract: return left - right;
                case BinaryOperationType.Multiply: return left * right;
                case BinaryOperationType.Divide: return left / right;
                case BinaryOperationType.Remainder: return left % right;
                case BinaryOperationType.LessThan: return left < right;
                case BinaryOperationType.LessThanOrEqual: return left <= right;
                case BinaryOperationType.GreaterThan: return left > right;
                case BinaryOperationType.GreaterThanOrEqual: return left >= right;
                case BinaryOperationType.Equals: return left == right;
                case BinaryOperationType.NotEquals: return left != right;
                default: throw DynamicOperation.CannotPerform(left, operation, right);
            }
        }

        #endregion PerformOperation
    }
}
