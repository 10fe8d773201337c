/*
 * Provides the reflection layer's handling of short (Int16) values. It converts a boxed short to
 * other primitive types and converts other values into a short. It parses strings with an optional
 * number style and culture, and it evaluates binary operators with a short on the left. Each
 * conversion method tries its own cases first; after any exception or for an unlisted type it
 * hands the same call to the PrimitiveCast base. Parsing reads a style from
 * DynamicCast.GetNumberStyle and treats null or whitespace input as zero, while PerformOperation
 * picks a private helper by the right operand's exact runtime type and otherwise tries
 * DynamicCast.TryOpenCast before DynamicOperation.CannotPerform.
 */
namespace Foundation.Reflection.Primitives
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    /// <summary>
    /// Holds no per-instance state, only the shared static type. Operator results follow C# numeric
    /// promotion and are not narrowed back to short.
    /// </summary>
    public class Int16Primitive : PrimitiveCast
    {
        /// <summary>
        /// Created once for the class so TypeInfo returns the same Type object on every call.
        /// </summary>
        private static readonly Type _primitiveType = typeof(short);

        public override Type TypeInfo
        {
            get { return Int16Primitive._primitiveType; }
        }
        /// <summary>
        /// Always true for short; every Parse and TryParse overload below is implemented.
        /// </summary>
        public override bool IsParsable
        {
            get { return true; }
        }

        /// <summary>
        /// Converts a boxed short to the primitive named by resultType, or to its string form, and
        /// returns true; anything it cannot handle goes to the base implementation.
        /// </summary>
        public override bool TryExplicitCast(object value, Type resultType, out object result)
        {
            try
            {
                // Unboxing needs the box to hold exactly a short. A boxed int or a null value
                // throws here, the empty catch swallows it, and the call goes on to the base.
                var left = (short)value;
                // Type.GetTypeCode of a null resultType is TypeCode.Empty. That code and unlisted
                // ones such as Boolean, Char, DateTime or Object match no case, so they also reach
                // the base call.
                switch (Type.GetTypeCode(resultType))
                {
                    case TypeCode.String:
                        // Uses the current culture's number formatting, so a negative value's sign
                        // follows that culture.
                        result = left.ToString();
                        return true;
                    // Narrowing follows the project's overflow context. Unchecked, (byte)(short)-1
                    // gives 255 and (sbyte)(short)300 gives 44. If checked, these throw
                    // OverflowException, which the catch turns into a base fallback.
                    case TypeCode.Byte:
                        result = (byte)left;
                        return true;
                    case TypeCode.Int16:
                        result = (short)left;
                        return true;
                    case TypeCode.Int32:
                        result = (int)left;
                        return true;
                    case TypeCode.Int64:
                        result = (long)left;
                        return true;
                    // Unsigned targets sign-extend first, so when unchecked (ushort)(short)-1 is
                    // 65535 and (ulong)(short)-1 is 18446744073709551615.
                    case TypeCode.UInt16:
                        result = (ushort)left;
                        return true;
                    case TypeCode.UInt32:
                        result = (uint)left;
                        return true;
                    case TypeCode.UInt64:
                        result = (ulong)left;
                        return true;
                    case TypeCode.SByte:
                        result = (sbyte)left;
                        return true;
                    // Widening to decimal, float or double is exact for every short value.
                    case TypeCode.Decimal:
                        result = (decimal)left;
                        return true;
                    case TypeCode.Single:
                        result = (float)left;
                        return true;
                    case TypeCode.Double:
                        result = (double)left;
                        return true;
                }
            }
            catch
            {
            }

            // Reached for unlisted target types or after any exception. The base method's out
            // parameter overwrites this placeholder, so the base alone decides the final result.
            result = default(short);
            return (base.TryExplicitCast(value, resultType, out result));
        }

        /// <summary>
        /// Converts into a short only from sources that fit without loss (byte, short, sbyte) or
        /// from a string, and leaves every other source type to the base.
        /// </summary>
        public override bool TryImplicitCast(object value, out object result)
        {
            try
            {
                // value.GetType() throws when value is null; the catch below sends that case to
                // the base as well.
                switch (Type.GetTypeCode(value.GetType()))
                {
                    case TypeCode.Byte:
                        // Unboxed to its exact type first, because unboxing a boxed byte directly
                        // as short would throw.
                        var b = (byte)value;
                        result = (short)b;
                        return true;
                    case TypeCode.Int16:
                        result = (short)value;
                        return true;
                    case TypeCode.SByte:
                        var s = (sbyte)value;
                        result = (short)s;
                        return true;
                    case TypeCode.String:
                        // Parses with the current culture and the default integer style. Text such
                        // as "40000" overflows and "abc" fails; either exception routes the call
                        // to the base instead of leaving this method.
                        result = short.Parse((string)value);
                        return true;
                }
            }
            catch
            {
            }

            result = default(short);
            return (base.TryImplicitCast(value, out result));
        }

        /// <summary>
        /// Null, empty or whitespace input yields 0 rather than an exception; any other invalid
        /// text throws from short.Parse.
        /// </summary>
        public override object Parse(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
                return default(short);

            return short.Parse(value);
        }
        public override object Parse(string value, string format)
        {
            if (string.IsNullOrWhiteSpace(value))
                return default(short);

            // When GetNumberStyle gives no style, the format is ignored and plain current-culture
            // parsing is used.
            NumberStyles? style = DynamicCast.GetNumberStyle(format);

            if (style.HasValue)
                return short.Parse(value, style.Value);

            return short.Parse(value);
        }
        /// <summary>
        /// short.Parse treats a null provider as the current culture.
        /// </summary>
        public override object Parse(string value, IFormatProvider provider)
        {
            if (string.IsNullOrWhiteSpace(value))
                return default(short);

            return short.Parse(value, provider);
        }
        public override object Parse(string value, string format, IFormatProvider provider)
        {
            if (string.IsNullOrWhiteSpace(value))
                return default(short);

            NumberStyles? style = DynamicCast.GetNumberStyle(format);

            // The provider is passed along with the style; a null provider here again means the
            // current culture.
            if (style.HasValue)
                return short.Parse(value, style.Value, provider);

            // Reached only when no style was found; a null provider then means plain
            // current-culture parsing.
            if (null == provider)
                return short.Parse(value);

            return short.Parse(value, provider);
        }

        /// <summary>
        /// Unlike Parse, a failure returns false with a null result instead of throwing. Blank
        /// input still counts as success with 0, so the return value does not tell blank text from
        /// "0".
        /// </summary>
        public override bool TryParse(string value, out object result)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                result = default(short);
                return true;
            }

            short parsedResult;
            if (short.TryParse(value, out parsedResult))
            {
                result = parsedResult;
                return true;
            }

            result = null;
            return false;
        }
        /// <summary>
        /// Delegates to the four-argument overload with no provider, so the format's style applies
        /// with the current culture.
        /// </summary>
        public override bool TryParse(string value, string format, out object result)
        {
            return (this.TryParse(value, format, null, out result));
        }
        /// <summary>
        /// Passes a null format, so parsing depends on what GetNumberStyle returns for null
        /// together with the given provider.
        /// </summary>
        public override bool TryParse(string value, IFormatProvider provider, out object result)
        {
            return (this.TryParse(value, null, provider, out result));
        }
        public override bool TryParse(string value, string format, IFormatProvider provider, out object result)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                result = default(short);
                return true;
            }

            NumberStyles? style = DynamicCast.GetNumberStyle(format);

            // With neither a style nor a provider, the call is the same as the two-argument
            // overload, so it delegates there.
            if (!style.HasValue && null == provider)
                return this.TryParse(value, out result);

            short parsedResult;
            // A missing style defaults to NumberStyles.Integer, and a null provider means the
            // current culture. If short.TryParse rejects the style combination, such as the hex
            // flag mixed with sign or decimal-point flags, it throws ArgumentException instead of
            // returning false.
            if (short.TryParse(value, style.GetValueOrDefault(NumberStyles.Integer), provider, out parsedResult))
            {
                result = parsedResult;
                return true;
            }

            result = null;
            return false;
        }

        /// <summary>
        /// Evaluates left operation right, where left must be a boxed short. If unboxing left
        /// fails, the exception is not caught: a wrong box throws InvalidCastException and null
        /// throws NullReferenceException.
        /// </summary>
        public override object PerformOperation(object left, BinaryOperationType operation, object right)
        {
            // A string on the right goes to StringPrimitive.PerformOperationInverted, with right
            // passed first and left passed last.
            if (right is string)
                return (new StringPrimitive()).PerformOperationInverted(right, operation, left);

            var s = (short)left;
            // Each is test matches only the exact boxed type, so a boxed int never reaches
            // AgainstInt16, and each value matches at most one test. The types ulong, char and
            // bool are not tested here.
            if (right is byte) return AgainstByte(s, operation, (byte)right);
            if (right is short) return AgainstInt16(s, operation, (short)right);
            if (right is int) return AgainstInt32(s, operation, (int)right);
            if (right is long) return AgainstInt64(s, operation, (long)right);
            if (right is decimal) return AgainstDecimal(s, operation, (decimal)right);
            if (right is float) return AgainstSingle(s, operation, (float)right);
            if (right is double) return AgainstDouble(s, operation, (double)right);
            if (right is sbyte) return AgainstSByte(s, operation, (sbyte)right);
            if (right is ushort) return AgainstUInt16(s, operation, (ushort)right);
            if (right is uint) return AgainstUInt32(s, operation, (uint)right);

            object result;
            // Other right operands are offered to DynamicCast.TryOpenCast; if it yields a short,
            // the operation runs as short against short.
            if (DynamicCast.TryOpenCast(right, typeof(short), out result))
            {
                return AgainstInt16(s, operation, (short)result);
            }

            // DynamicOperation.CannotPerform builds the exception, and this method throws it.
            throw DynamicOperation.CannotPerform(left, operation, right);
        }

        /// <summary>
        /// Both operands promote to int, so every arithmetic and bitwise result is a boxed int,
        /// never a short. For example, 32767 + (byte)200 gives 32967 rather than wrapping, and -7 %
        /// 2 gives -1. A zero byte on divide or remainder throws DivideByZeroException out of
        /// PerformOperation.
        /// </summary>
        private object AgainstByte(short left, BinaryOperationType operation, byte right)
        {
            switch (operation)
            {
                case BinaryOperationType.Add:
                    return left + right;
                case BinaryOperationType.Subtract:
                    return left - right;
                case BinaryOperationType.Multiply:
                    return left * right;
                case BinaryOperationType.Divide:
                    return left / right;
                case BinaryOperationType.Remainder:
                    return left % right;

                // Because the left side is an int, the shift count is masked to its low five bits,
                // so shifting 1 left by 33 gives 2.
                case BinaryOperationType.LeftShift:
                    return left << right;
                case BinaryOperationType.RightShift:
                    return left >> right;

                // Comparisons return boxed bool values rather than numbers.
                case BinaryOperationType.LessThan:
                    return left < right;
                case BinaryOperationType.LessThanOrEqual:
                    return left <= right;
                case BinaryOperationType.GreaterThan:
                    return left > right;
                case BinaryOperationType.GreaterThanOrEqual:
                    return left >= right;
                case BinaryOperationType.Equals:
                    return left == right;
                case BinaryOperationType.NotEquals:
                    return left != right;

                // These are bitwise, not boolean, operations on the promoted ints: 6 & 3 gives 2,
                // 6 ^ 3 gives 5 and 6 | 3 gives 7.
                case BinaryOperationType.LogicalAnd:
                    return left & right;
                case BinaryOperationType.LogicalExclusiveOr:
                    return left ^ right;
                case BinaryOperationType.LogicalOr:
                    return left | right;
            }
            throw DynamicOperation.CannotPerform(left, operation, right);
        }
        /// <summary>
        /// Uses the same int promotion as the byte helper. 30000 + 30000 returns 60000 and
        /// short.MinValue / -1 returns 32768, both as ints. A zero right operand throws
        /// DivideByZeroException on divide or remainder.
        /// </summary>
        private object AgainstInt16(short left, BinaryOperationType operation, short right)
        {
            switch (operation)
            {
                case BinaryOperationType.Add:
                    return left + right;
                case BinaryOperationType.Subtract:
                    return left - right;
                case BinaryOperationType.Multiply:
                    return left * right;
                case BinaryOperationType.Divide:
                    return left / right;
                case BinaryOperationType.Remainder:
                    return left % right;

                // A negative count is masked too, so 1 << -1 shifts by 31 and gives int.MinValue.
                case BinaryOperationType.LeftShift:
                    return left << right;
                case BinaryOperationType.RightShift:
                    return left >> right;

                case BinaryOperationType.LessThan:
                    return left < right;
                case BinaryOperationType.LessThanOrEqual:
                    return left <= right;
                case BinaryOperationType.GreaterThan:
                    return left > right;
                case BinaryOperationType.GreaterThanOrEqual:
                    return left >= right;
                case BinaryOperationType.Equals:
                    return left == right;
                case BinaryOperationType.NotEquals:
                    return left != right;

                case BinaryOperationType.LogicalAnd:
                    return left & right;
                case BinaryOperationType.LogicalExclusiveOr:
                    return left ^ right;
                case BinaryOperationType.LogicalOr:
                    return left | right;
            }
            throw DynamicOperation.CannotPerform(left, operation, right);
        }
        /// <summary>
        /// left widens to int, so this is plain int arithmetic and can wrap in an unchecked
        /// context: 2 + int.MaxValue gives -2147483647.
        /// </summary>
        private object AgainstInt32(short left, BinaryOperationType operation, int right)
        {
            switch (operation)
            {
                case BinaryOperationType.Add:
                    return left + right;
                case BinaryOperationType.Subtract:
                    return left - right;
                case BinaryOperationType.Multiply:
                    return left * right;
                case BinaryOperationType.Divide:
                    return left / right;
                case BinaryOperationType.Remainder:
                    return left % right;

                // The whole int count is masked to five bits, so a count of 32 leaves the value
                // unchanged.
                case BinaryOperationType.LeftShift:
                    return left << right;
                case BinaryOperationType.RightShift:
                    return left >> right;

                case BinaryOperationType.LessThan:
                    return left < right;
                case BinaryOperationType.LessThanOrEqual:
                    return left <= right;
                case BinaryOperationType.GreaterThan:
                    return left > right;
                case BinaryOperationType.GreaterThanOrEqual:
                    return left >= right;
                case BinaryOperationType.Equals:
                    return left == right;
                case BinaryOperationType.NotEquals:
                    return left != right;

                case BinaryOperationType.LogicalAnd:
                    return left & right;
                case BinaryOperationType.LogicalExclusiveOr:
                    return left ^ right;
                case BinaryOperationType.LogicalOr:
                    return left | right;
            }
            throw DynamicOperation.CannotPerform(left, operation, right);
        }
        /// <summary>
        /// left widens to long, and every numeric result is a boxed long. There is no shift case,
        /// so LeftShift and RightShift with a long count end in CannotPerform.
        /// </summary>
        private object AgainstInt64(short left, BinaryOperationType operation, long right)
        {
            switch (operation)
            {
                case BinaryOperationType.Add:
                    return left + right;
                case BinaryOperationType.Subtract:
                    return left - right;
                case BinaryOperationType.Multiply:
                    return left * right;
                case BinaryOperationType.Divide:
                    return left / right;
                case BinaryOperationType.Remainder:
                    return left % right;

                case BinaryOperationType.LessThan:
                    return left < right;
                case BinaryOperationType.LessThanOrEqual:
                    return left <= right;
                case BinaryOperationType.GreaterThan:
                    return left > right;
                case BinaryOperationType.GreaterThanOrEqual:
                    return left >= right;
                case BinaryOperationType.Equals:
                    return left == right;
                case BinaryOperationType.NotEquals:
                    return left != right;

                // Bitwise operators act on the sign-extended long, so (short)-1 & 0xFFL gives
                // 255L.
                case BinaryOperationType.LogicalAnd:
                    return left & right;
                case BinaryOperationType.LogicalExclusiveOr:
                    return left ^ right;
                case BinaryOperationType.LogicalOr:
                    return left | right;
            }
            throw DynamicOperation.CannotPerform(left, operation, right);
        }
        /// <summary>
        /// left converts exactly to decimal, and results are decimal. Only arithmetic and
        /// comparisons are handled, so shift and bitwise operations fall to CannotPerform. 7 / 2m
        /// gives 3.5m, and dividing by 0m throws DivideByZeroException.
        /// </summary>
        private object AgainstDecimal(short left, BinaryOperationType operation, decimal right)
        {
            switch (operation)
            {
                case BinaryOperationType.Add:
                    return left + right;
                case BinaryOperationType.Subtract:
                    return left - right;
                case BinaryOperationType.Multiply:
                    return left * right;
                case BinaryOperationType.Divide:
                    return left / right;
                case BinaryOperationType.Remainder:
                    return left % right;

                case BinaryOperationType.LessThan:
                    return left < right;
                case BinaryOperationType.LessThanOrEqual:
                    return left <= right;
                case BinaryOperationType.GreaterThan:
                    return left > right;
                case BinaryOperationType.GreaterThanOrEqual:
                    return left >= right;
                case BinaryOperationType.Equals:
                    return left == right;
                case BinaryOperationType.NotEquals:
                    return left != right;
            }
            throw DynamicOperation.CannotPerform(left, operation, right);
        }
        /// <summary>
        /// left converts to float, and results are float or bool. Division by zero does not throw:
        /// 1 / 0f is positive infinity and 0 / 0f is NaN. A NaN operand makes every comparison
        /// false except NotEquals.
        /// </summary>
        private object AgainstSingle(short left, BinaryOperationType operation, float right)
        {
            switch (operation)
            {
                case BinaryOperationType.Add:
                    return left + right;
                case BinaryOperationType.Subtract:
                    return left - right;
                case BinaryOperationType.Multiply:
                    return left * right;
                case BinaryOperationType.Divide:
                    return left / right;
                case BinaryOperationType.Remainder:
                    // Floating remainder keeps the dividend's sign and fraction: 7 % 2.5f gives 2,
                    // and -7 % 2.5f gives -2.
                    return left % right;

                case BinaryOperationType.LessThan:
                    return left < right;
                case BinaryOperationType.LessThanOrEqual:
                    return left <= right;
                case BinaryOperationType.GreaterThan:
                    return left > right;
                case BinaryOperationType.GreaterThanOrEqual:
                    return left >= right;
                case BinaryOperationType.Equals:
                    return left == right;
                case BinaryOperationType.NotEquals:
                    return left != right;
            }
            throw DynamicOperation.CannotPerform(left, operation, right);
        }
        /// <summary>
        /// Follows the same rules as the float helper but in double precision, so results are boxed
        /// doubles and 1 / 3.0 stays a fraction.
        /// </summary>
        private object AgainstDouble(short left, BinaryOperationType operation, double right)
        {
            switch (operation)
            {
                case BinaryOperationType.Add:
                    return left + right;
                case BinaryOperationType.Subtract:
                    return left - right;
                case BinaryOperationType.Multiply:
                    return left * right;
                case BinaryOperationType.Divide:
                    return left / right;
                case BinaryOperationType.Remainder:
                    return left % right;

                case BinaryOperationType.LessThan:
                    return left < right;
                case BinaryOperationType.LessThanOrEqual:
                    return left <= right;
                case BinaryOperationType.GreaterThan:
                    return left > right;
                case BinaryOperationType.GreaterThanOrEqual:
                    return left >= right;
                case BinaryOperationType.Equals:
                    return left == right;
                case BinaryOperationType.NotEquals:
                    return left != right;
            }
            throw DynamicOperation.CannotPerform(left, operation, right);
        }
        /// <summary>
        /// Both sides promote to int with the sign kept, so (short)5 - (sbyte)-3 gives 8 as an int.
        /// A negative shift count is masked like any other, so shifting by (sbyte)-1 shifts by 31.
        /// </summary>
        private object AgainstSByte(short left, BinaryOperationType operation, sbyte right)
        {
            switch (operation)
            {
                case BinaryOperationType.Add:
                    return left + right;
                case BinaryOperationType.Subtract:
                    return left - right;
                case BinaryOperationType.Multiply:
                    return left * right;
                case BinaryOperationType.Divide:
                    return left / right;
                case BinaryOperationType.Remainder:
                    return left % right;

                case BinaryOperationType.LeftShift:
                    return left << right;
                case BinaryOperationType.RightShift:
                    return left >> right;

                case BinaryOperationType.LessThan:
                    return left < right;
                case BinaryOperationType.LessThanOrEqual:
                    return left <= right;
                case BinaryOperationType.GreaterThan:
                    return left > right;
                case BinaryOperationType.GreaterThanOrEqual:
                    return left >= right;
                case BinaryOperationType.Equals:
                    return left == right;
                case BinaryOperationType.NotEquals:
                    return left != right;

                case BinaryOperationType.LogicalAnd:
                    return left & right;
                case BinaryOperationType.LogicalExclusiveOr:
                    return left ^ right;
                case BinaryOperationType.LogicalOr:
                    // Widening the sbyte to short keeps its sign, so the result equals or-ing the
                    // promoted sbyte: 0x0F with (sbyte)-2 gives -1.
                    short shift = (short)right;
                    return left | shift;
            }
            throw DynamicOperation.CannotPerform(left, operation, right);
        }
        /// <summary>
        /// ushort promotes to int without a sign, so (short)-1 + (ushort)65535 gives 65534 and
        /// (short)-1 &lt; (ushort)1 is true; numeric results are ints.
        /// </summary>
        private object AgainstUInt16(short left, BinaryOperationType operation, ushort right)
        {
            switch (operation)
            {
                case BinaryOperationType.Add:
                    return left + right;
                case BinaryOperationType.Subtract:
                    return left - right;
                case BinaryOperationType.Multiply:
                    return left * right;
                case BinaryOperationType.Divide:
                    return left / right;
                case BinaryOperationType.Remainder:
                    return left % right;

                // The ushort count is masked to five bits after promotion, so a count of 65535
                // shifts by 31.
                case BinaryOperationType.LeftShift:
                    return left << right;
                case BinaryOperationType.RightShift:
                    return left >> right;

                case BinaryOperationType.LessThan:
                    return left < right;
                case BinaryOperationType.LessThanOrEqual:
                    return left <= right;
                case BinaryOperationType.GreaterThan:
                    return left > right;
                case BinaryOperationType.GreaterThanOrEqual:
                    return left >= right;
                case BinaryOperationType.Equals:
                    return left == right;
                case BinaryOperationType.NotEquals:
                    return left != right;

                case BinaryOperationType.LogicalAnd:
                    return left & right;
                case BinaryOperationType.LogicalExclusiveOr:
                    return left ^ right;
                case BinaryOperationType.LogicalOr:
                    return left | right;
            }
            throw DynamicOperation.CannotPerform(left, operation, right);
        }
        /// <summary>
        /// Mixing short with uint makes C# promote both operands to long, so results are longs and
        /// nothing wraps as unsigned. (short)-1 + 1u gives 0L, (short)-1 - 1u gives -2L, and
        /// (short)-1 &lt; 1u is true. There is no shift case, so shifts end in CannotPerform.
        /// </summary>
        private object AgainstUInt32(short left, BinaryOperationType operation, uint right)
        {
            switch (operation)
            {
                case BinaryOperationType.Add:
                    return left + right;
                case BinaryOperationType.Subtract:
                    return left - right;
                case BinaryOperationType.Multiply:
                    return left * right;
                case BinaryOperationType.Divide:
                    return left / right;
                case BinaryOperationType.Remainder:
                    return left % right;

                case BinaryOperationType.LessThan:
                    return left < right;
                case BinaryOperationType.LessThanOrEqual:
                    return left <= right;
                case BinaryOperationType.GreaterThan:
                    return left > right;
                case BinaryOperationType.GreaterThanOrEqual:
                    return left >= right;
                case BinaryOperationType.Equals:
                    return left == right;
                case BinaryOperationType.NotEquals:
                    return left != right;

                // Bitwise results use the sign-extended long: (short)-1 & 5u gives 5L and
                // (short)-1 | 0u gives -1L.
                case BinaryOperationType.LogicalAnd:
                    return left & right;
                case BinaryOperationType.LogicalExclusiveOr:
                    return left ^ right;
                case BinaryOperationType.LogicalOr:
                    return left | right;
            }
            throw DynamicOperation.CannotPerform(left, operation, right);
        }
    }
}
