/*
 * Converts, parses and combines 64-bit integers for the dynamic cast and operation layer. Explicit
 * casts from a boxed Int64 to the numeric types and string are written out as C# conversions.
 * Implicit casts accept strings and the integer types that widen to Int64 without loss. Anything
 * else goes to the PrimitiveCast base, which generates and caches a delegate. Parsing returns 0
 * for blank text and uses a NumberStyles value that DynamicCast derives from the format string.
 * PerformOperation dispatches on the runtime type of the right operand to one Against method per
 * type, each applying C#'s own promotion rules.
 */
#region

using System;
using System.Globalization;
using Foundation.Reflection.Primitives;

#endregion

namespace Foundation.Reflection.Primitives
{
    public class Int64Primitive : PrimitiveCast
    {
        private static readonly Type _primitiveType = typeof(Int64);

        public override Type TypeInfo
        {
            get
            {
                return _primitiveType;
            }
        }


        public override Boolean IsParsable
        {
            get
            {
                return true;
            }
        }


        public override Boolean TryExplicitCast(Object value,
                                                Type resultType,
                                                out Object result)
        {
            try
            {
                // Unboxing needs an exact Int64 box. A boxed Int32 such as (object)5 throws
                // InvalidCastException here, and the catch sends it to the base class instead.
                var number = (Int64)value;

                // Narrowing cases run in the default unchecked context and keep only the low bits:
                // 300 to Byte gives 44, and -1 to UInt64 gives 18446744073709551615. Result types
                // without a case here, such as Boolean or Char, leave the switch and go to the
                // base lookup.
                switch (Type.GetTypeCode(resultType))
                {
                    case TypeCode.String:
                        result = number.ToString();
                        return true;

                    case TypeCode.Byte:
                        result = (Byte)number;
                        return true;

                    case TypeCode.Int16:
                        result = (Int16)number;
                        return true;

                    case TypeCode.Int32:
                        result = (Int32)number;
                        return true;

                    case TypeCode.Int64:
                        result = number;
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

                    case TypeCode.SByte:
                        result = (SByte)number;
                        return true;

                    case TypeCode.Decimal:
                        // Decimal holds every Int64 exactly. Single and Double below round
                        // magnitudes past 2^24 and 2^53 respectively.
                        result = (Decimal)number;
                        return true;

                    case TypeCode.Single:
                        result = (Single)number;
                        return true;

                    case TypeCode.Double:
                        result = (Double)number;
                        return true;
                }
            }

            catch
            {}

            result = 0;

            return base.TryExplicitCast(value, resultType, out result);
        }


        public override Boolean TryImplicitCast(Object value,
                                                out Object result)
        {
            try
            {
                var outValue = (Int64)0;

                // Only the source types listed below are handled here. UInt64, Decimal, Single,
                // Double, Boolean and the rest fall through to the base implicit lookup; UInt64
                // values above Int64.MaxValue and fractional values have no exact Int64 form.
                switch (Type.GetTypeCode(value.GetType()))
                {
                    case TypeCode.String:
                        // Int64.Parse uses the current culture and throws FormatException, or
                        // OverflowException for text such as "9223372036854775808". The catch
                        // turns either one into a call to the base lookup.
                        result = Int64.Parse((String)value);
                        return true;

                    case TypeCode.Byte:
                        // Each of these source types widens to Int64 with no loss of value, so the
                        // conversion cannot fail once the unboxing matches.
                        var ut8 = (Byte)value;
                        outValue = ut8;

                        result = (Int64)ut8;
                        return true;

                    case TypeCode.Int16:
                        var i16 = (Int16)value;
                        outValue = i16;

                        result = (Int64)i16;
                        return true;

                    case TypeCode.Int32:
                        var i32 = (Int32)value;
                        outValue = i32;

                        result = (Int64)i32;
                        return true;

                    case TypeCode.Int64:
                        result = (Int64)value;
                        return true;

                    case TypeCode.UInt16:
                        var ui16 = (UInt16)value;
                        outValue = ui16;

                        result = (Int64)ui16;
                        return true;

                    case TypeCode.UInt32:
                        var ui32 = (UInt32)value;
                        outValue = ui32;

                        result = (Int64)ui32;
                        return true;

                    case TypeCode.SByte:
                        var i8 = (SByte)value;
                        outValue = i8;

                        result = (Int64)i8;
                        return true;
                }
            }

            catch
            {}

            result = 0;

            return base.TryImplicitCast(value, out result);
        }


        public override Object Parse(String value)
        {
            // Blank text, including null and whitespace, parses to 0 rather than failing. Other
            // bad text throws from Int64.Parse.
            if (String.IsNullOrWhiteSpace(value))
            {
                return 0L;
            }

            return Int64.Parse(value);
        }


        /// <summary>
        /// All Parse overloads share the blank-to-0 rule. Invalid text throws FormatException, and
        /// out-of-range text throws OverflowException.
        /// </summary>
        public override Object Parse(String value,
                                     String format)
        {
            if (String.IsNullOrWhiteSpace(value))
            {
                return 0L;
            }

            // GetNumberStyle turns the format string into an optional NumberStyles. Without a
            // value the parse uses the default integer style; if it yields NumberStyles.HexNumber,
            // "FF" parses to 255.
            var styles = DynamicCast.GetNumberStyle(format);

            if (styles.HasValue)
            {
                return Int64.Parse(value, styles.Value);
            }

            return Int64.Parse(value);
        }


        public override Object Parse(String value,
                                     IFormatProvider provider)
        {
            if (String.IsNullOrWhiteSpace(value))
            {
                return 0L;
            }

            // A null provider here makes Int64.Parse use the current culture.
            return Int64.Parse(value, provider);
        }


        public override Object Parse(String value,
                                     String format,
                                     IFormatProvider provider)
        {
            if (String.IsNullOrWhiteSpace(value))
            {
                return 0L;
            }

            var styles = DynamicCast.GetNumberStyle(format);

            if (styles.HasValue)
            {
                return Int64.Parse(value, styles.Value, provider);
            }

            // With no style, a null provider falls back to the plain parse, and otherwise the
            // provider's number format is used with the default style.
            if (provider is null)
            {
                return Int64.Parse(value);
            }

            return Int64.Parse(value, provider);
        }


        public override Boolean TryParse(String value,
                                         out Object result)
        {
            // Blank text succeeds with 0, matching Parse. Failure sets result to null rather than
            // 0, so in this overload a boxed Int64 in result goes only with a true return.
            if (String.IsNullOrWhiteSpace(value))
            {
                result = 0L;
                return true;
            }

            // Int64.TryParse applies NumberStyles.Integer and the current culture, so " -12 "
            // succeeds while "1,000" fails because thousands separators are not allowed.
            if (Int64.TryParse(value, out var output))
            {
                result = output;
                return true;
            }

            result = null;
            return false;
        }


        public override Boolean TryParse(String value,
                                         String format,
                                         out Object result)
        {
            // Both shorter overloads route to the four-argument form, passing null for the missing
            // argument.
            return TryParse(value, format, null, out result);
        }


        public override Boolean TryParse(String value,
                                         IFormatProvider provider,
                                         out Object result)
        {
            return TryParse(value, null, provider, out result);
        }


        public override Boolean TryParse(String value,
                                         String format,
                                         IFormatProvider provider,
                                         out Object result)
        {
            if (String.IsNullOrWhiteSpace(value))
            {
                result = 0L;
                return true;
            }

            var styles = DynamicCast.GetNumberStyle(format);

            // With neither a style nor a provider, this reduces to the two-argument TryParse.
            if (!styles.HasValue &&
                provider is null)
            {
                return TryParse(value, out result);
            }

            // If only a provider is given, the style defaults to NumberStyles.Integer. For
            // example, " 42 " parses to 42, because Integer allows leading and trailing white
            // space and a leading sign.
            if (Int64.TryParse(value,
                               styles ?? NumberStyles.Integer,
                               provider,
                               out var output))
            {
                result = output;
                return true;
            }

            result = null;
            return false;
        }


        public override Object PerformOperation(Object left,
                                                BinaryOperationType operation,
                                                Object right)
        {
            // A string right operand is handed to StringPrimitive with the operands in swapped
            // order, so StringPrimitive decides the result. The left value is not unboxed on this
            // path.
            if (right is String)
            {
                return new StringPrimitive().PerformOperationInverted(right,
                                                                      operation,
                                                                      left);
            }

            // Left must be a boxed Int64. Any other boxed type, or null, fails here with an
            // exception before the right type is examined.
            var number = (Int64)left;

            // The checks go by the exact runtime type of the right operand, and a null right
            // matches none of them.
            if (right is Byte)
            {
                return AgainstByte(number, operation, (Byte)right);
            }

            if (right is Int16)
            {
                return AgainstInt16(number, operation, (Int16)right);
            }

            if (right is Int32)
            {
                return AgainstInt32(number, operation, (Int32)right);
            }

            if (right is Int64)
            {
                return AgainstInt64(number, operation, (Int64)right);
            }

            if (right is Decimal)
            {
                return AgainstDecimal(number, operation, (Decimal)right);
            }

            if (right is Single)
            {
                return AgainstSingle(number, operation, (Single)right);
            }
            if (right is Double)
            {
                return AgainstDouble(number, operation, (Double)right);
            }
            if (right is SByte)
            {
                return AgainstSByte(number, operation, (SByte)right);
            }
            if (right is UInt16)
            {
                return AgainstUInt16(number, operation, (UInt16)right);
            }
            if (right is UInt32)
            {
                return AgainstUInt32(number, operation, (UInt32)right);
            }

            // Types without a dedicated method, such as UInt64 or Boolean, are tried through
            // DynamicCast.TryOpenCast to Int64. If that succeeds, the operation runs as Int64
            // against Int64.
            if (DynamicCast.TryOpenCast(right,
                                        typeof(Int64),
                                        out var implicitRight))
            {
                return AgainstInt64(number,
                                    operation,
                                    (Int64)implicitRight);
            }

            // Reached when no dedicated type matched and TryOpenCast reported failure.
            throw DynamicOperation.CannotPerform(left, operation, right);
        }

#region AgainstByte

        /// <summary>
        /// The byte widens to Int64, so arithmetic results are boxed Int64 and comparisons are
        /// boxed Boolean. In an unchecked build, Add and Multiply wrap on overflow: Int64.MaxValue
        /// + 1 gives Int64.MinValue. The logical operation types map to the bitwise operators
        /// &amp;, ^ and |.
        /// </summary>
        private Object AgainstByte(Int64 left,
                                   BinaryOperationType operation,
                                   Byte right)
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
                    // Integer division truncates: 7 / (byte)2 gives 3 and 7 % 2 gives 1. A zero
                    // byte throws DivideByZeroException for both Divide and Remainder.
                    return left / right;

                case BinaryOperationType.Remainder:
                    return left % right;

                // The shift count is converted to int, and C# uses only its low six bits for a
                // 64-bit shift, so 1 << 65 gives 2, not 0.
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

            throw DynamicOperation.CannotPerform(left,
                                                 operation,
                                                 right);
        }

#endregion


#region AgainstInt16

        /// <summary>
        /// Same promotions as AgainstByte, but the right value can be negative. Integer division
        /// truncates toward zero, so -7 / 2 gives -3 and -7 % 2 gives -1.
        /// </summary>
        private Object AgainstInt16(Int64 left,
                                    BinaryOperationType operation,
                                    Int16 right)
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

                // A negative count is masked too: 1 << -1 shifts by 63 and yields Int64.MinValue.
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

            throw DynamicOperation.CannotPerform(left,
                                                 operation,
                                                 right);
        }

#endregion


#region AgainstInt32

        /// <summary>
        /// Int32 widens to Int64 before the operation, so a sum such as 2147483647 + 1 gives
        /// 2147483648 instead of wrapping as Int32 arithmetic would.
        /// </summary>
        private Object AgainstInt32(Int64 left,
                                    BinaryOperationType operation,
                                    Int32 right)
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
                    return left | right;
            }

            throw DynamicOperation.CannotPerform(left,
                                                 operation,
                                                 right);
        }

#endregion


#region AgainstInt64

        /// <summary>
        /// There are no shift cases because C# shift counts must be int and Int64 has no implicit
        /// conversion to int, so LeftShift and RightShift reach the exception below.
        /// </summary>
        private Object AgainstInt64(Int64 left,
                                    BinaryOperationType operation,
                                    Int64 right)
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

                case BinaryOperationType.LogicalAnd:
                    return left & right;

                case BinaryOperationType.LogicalExclusiveOr:
                    return left ^ right;

                case BinaryOperationType.LogicalOr:
                    return left | right;
            }

            throw DynamicOperation.CannotPerform(left,
                                                 operation,
                                                 right);
        }

#endregion


#region AgainstDecimal

        /// <summary>
        /// The Int64 converts to Decimal without loss and results are Decimal, so 7 / 2m gives 3.5.
        /// Decimal has no shift or bitwise operators, so only arithmetic and comparisons are
        /// listed. Divide or Remainder by 0 throws DivideByZeroException, and results beyond
        /// Decimal's range throw OverflowException.
        /// </summary>
        private Object AgainstDecimal(Int64 left,
                                      BinaryOperationType operation,
                                      Decimal right)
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
                    // The sign of a Decimal remainder follows the dividend: -7 % 2m gives -1.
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

            throw DynamicOperation.CannotPerform(left,
                                                 operation,
                                                 right);
        }

#endregion


#region AgainstSingle

        /// <summary>
        /// Both operands become Single, which keeps 24 significant bits: 16777217 + 0f gives
        /// 16777216. Division by zero yields infinity or NaN instead of throwing. Equals compares
        /// after the rounding, so 16777217 == 16777216f is true.
        /// </summary>
        private Object AgainstSingle(Int64 left,
                                     BinaryOperationType operation,
                                     Single right)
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

                // Floating remainder keeps the dividend's sign and allows fractional divisors: 7 %
                // 2.5f gives 2.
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

            throw DynamicOperation.CannotPerform(left,
                                                 operation,
                                                 right);
        }

#endregion


#region AgainstDouble

        /// <summary>
        /// Both operands become Double, which is exact for integers up to 2^53. Past that,
        /// 9007199254740993 converts to 9007199254740992, so Equals can report two distinct Int64
        /// values as equal to the same Double. Divide or Remainder by 0 returns infinity or NaN
        /// rather than throwing.
        /// </summary>
        private Object AgainstDouble(Int64 left,
                                     BinaryOperationType operation,
                                     Double right)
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

            throw DynamicOperation.CannotPerform(left,
                                                 operation,
                                                 right);
        }

#endregion


#region AgainstSByte

        /// <summary>
        /// Mirrors AgainstInt16 for an 8-bit signed right value, including negative shift counts
        /// masked to six bits. For example, Int64.MinValue &gt;&gt; -1 shifts by 63 and, being an
        /// arithmetic shift, gives -1.
        /// </summary>
        private Object AgainstSByte(Int64 left,
                                    BinaryOperationType operation,
                                    SByte right)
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
                    return left | right;
            }

            throw DynamicOperation.CannotPerform(left,
                                                 operation,
                                                 right);
        }

#endregion


#region AgainstUInt16

        /// <summary>
        /// UInt16 widens to Int64 as a non-negative value, so 0 - (ushort)1 gives -1 as Int64 with
        /// no unsigned wrap-around. Shift counts go through int as in AgainstByte.
        /// </summary>
        private Object AgainstUInt16(Int64 left,
                                     BinaryOperationType operation,
                                     UInt16 right)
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
                    return left | right;
            }

            throw DynamicOperation.CannotPerform(left,
                                                 operation,
                                                 right);
        }

#endregion


#region AgainstUInt32

        /// <summary>
        /// UInt32 and Int64 both promote to Int64, so mixed signs compare correctly: -1 against
        /// 4294967295u makes LessThan true. There are no shift cases because a UInt32 count has no
        /// implicit conversion to int.
        /// </summary>
        private Object AgainstUInt32(Int64 left,
                                     BinaryOperationType operation,
                                     UInt32 right)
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

                // The right operand widens with zero high bits, so -1 & 4294967295u gives
                // 4294967295.
                case BinaryOperationType.LogicalAnd:
                    return left & right;

                case BinaryOperationType.LogicalExclusiveOr:
                    return left ^ right;

                case BinaryOperationType.LogicalOr:
                    return left | right;
            }

            throw DynamicOperation.CannotPerform(left,
                                                 operation,
                                                 right);
        }

#endregion
    }
}
