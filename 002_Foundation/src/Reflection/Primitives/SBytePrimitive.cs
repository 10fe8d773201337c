/*
 * Supplies the sbyte behaviour for the PrimitiveCast framework. It converts a boxed sbyte to other
 * primitive types, turns a string or sbyte into an sbyte, parses text with optional styles and
 * culture, and evaluates binary operators that have an sbyte on the left. Each cast and parse path
 * first handles the cases it knows. When the value or target does not fit, or a conversion throws,
 * it hands the same arguments to the base class implementation. PerformOperation routes by the
 * runtime type of the right operand to one private Against method per numeric type, and each of
 * those applies C#'s own promoted operators, so results come back boxed as int, long, uint, float,
 * double, decimal or bool rather than sbyte. Blank strings parse to zero rather than failing, and
 * style strings are resolved through DynamicCast.GetNumberStyle.
 */
using System;
using System.Globalization;

using Foundation.Collections;

namespace Foundation.Reflection.Primitives
{
    public class SBytePrimitive : PrimitiveCast
    {
        private static readonly Type _primitiveType = typeof(sbyte);

        /// <summary>
        /// The type is held once in a static field, so every instance reports the same Type object.
        /// </summary>
        public override Type TypeInfo
        {
            get
            {
                return _primitiveType;
            }
        }

        public override bool IsParsable
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Converts a value that must already be a boxed sbyte to the primitive named by
        /// resultType, returning true with the converted value boxed.
        /// </summary>
        public override bool TryExplicitCast(object value, Type resultType, out object result)
        {
            try
            {
                // Unboxing needs the exact sbyte type, so a boxed int or a null value throws here;
                // the empty catch swallows that and the base class gets the call instead.
                sbyte initial = (sbyte)value;

                // Type.GetTypeCode returns TypeCode.Empty for a null resultType and Object for
                // non-primitive types, so those match no case and fall through to the base class.
                switch (Type.GetTypeCode(resultType))
                {
                    case TypeCode.String:
                        // Formats with the current culture, so the minus sign of a negative value
                        // follows that culture's number format.
                        result = initial.ToString();
                        return true;
                    case TypeCode.Byte:
                        // The sign-changing conversions here and for ushort, uint and ulong follow
                        // the build's overflow context: unchecked, -1 becomes 255 here; checked,
                        // the OverflowException is swallowed and the base class is asked instead.
                        result = (byte)initial;
                        return true;
                    case TypeCode.Int16:
                        result = (short)initial;
                        return true;
                    case TypeCode.Int32:
                        result = (int)initial;
                        return true;
                    case TypeCode.Int64:
                        result = (long)initial;
                        return true;
                    case TypeCode.UInt16:
                        result = (ushort)initial;
                        return true;
                    case TypeCode.UInt32:
                        result = (uint)initial;
                        return true;
                    case TypeCode.UInt64:
                        result = (ulong)initial;
                        return true;
                    case TypeCode.SByte:
                        // The same target type returns the unboxed value boxed again, so the
                        // result is equal to value but a separate box.
                        result = initial;
                        return true;
                    case TypeCode.Decimal:
                        // Decimal, float and double each hold every value from -128 to 127
                        // exactly, so these three cases lose no precision.
                        result = (decimal)initial;
                        return true;
                    case TypeCode.Single:
                        result = (float)initial;
                        return true;
                    case TypeCode.Double:
                        result = (double)initial;
                        return true;
                }
            }
            catch
            {
            }

            result = default(sbyte);
            // Reached when value is not a boxed sbyte, resultType has no case above, or a
            // conversion threw; the base call overwrites the out result.
            return base.TryExplicitCast(value, resultType, out result);
        }

        /// <summary>
        /// Produces an sbyte without a target type. An sbyte passes through and a string is parsed;
        /// anything else, null included, goes to the base class.
        /// </summary>
        public override bool TryImplicitCast(object value, out object result)
        {
            try
            {
                sbyte destination = default(sbyte);

                // A null value throws at GetType, and the catch absorbs it so the base class
                // handles null.
                switch (Type.GetTypeCode(value.GetType()))
                {
                    case TypeCode.SByte:
                        result = destination = (sbyte)value;
                        return true;
                    case TypeCode.String:
                        // Uses the current culture and integer style. Unlike Parse below, blank
                        // text is not mapped to zero: it throws, as does out-of-range text such as
                        // "200", and both end in the base fallback.
                        result = sbyte.Parse((string)value);
                        return true;
                }
            }
            catch
            {
            }

            result = default(sbyte);
            return base.TryImplicitCast(value, out result);
        }

        /// <summary>
        /// Blank text (null, empty or whitespace only) yields a boxed zero. Other text goes to
        /// sbyte.Parse, which throws FormatException on non-numeric text and OverflowException
        /// outside -128 to 127, for example on "128".
        /// </summary>
        public override object Parse(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return default(sbyte);
            }

            return sbyte.Parse(value);
        }

        public override object Parse(string value, string format)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return default(sbyte);
            }

            // When GetNumberStyle returns no value, the format is ignored and the plain integer
            // parse runs.
            NumberStyles? styles = DynamicCast.GetNumberStyle(format);

            if (styles.HasValue)
            {
                return sbyte.Parse(value, styles.Value);
            }

            return sbyte.Parse(value);
        }

        /// <summary>
        /// The provider supplies culture symbols such as the negative sign; blank text still yields
        /// zero before the provider is consulted.
        /// </summary>
        public override object Parse(string value, IFormatProvider provider)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return default(sbyte);
            }

            // A null provider makes sbyte.Parse use the current culture.
            return sbyte.Parse(value, provider);
        }

        public override object Parse(string value, string format, IFormatProvider provider)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return default(sbyte);
            }

            // Same style lookup as the two-argument overload, and the provider applies to
            // whichever parse runs.
            NumberStyles? styles = DynamicCast.GetNumberStyle(format);

            if (styles.HasValue)
            {
                return sbyte.Parse(value, styles.Value, provider);
            }

            return sbyte.Parse(value, provider);
        }

        /// <summary>
        /// Mirrors Parse(string) without throwing. Blank text succeeds with zero, while unparsable
        /// or out-of-range text returns false with a null result rather than a zero sbyte.
        /// </summary>
        public override bool TryParse(string value, out object result)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                result = default(sbyte);
                return true;
            }

            sbyte destination;

            if (sbyte.TryParse(value, out destination))
            {
                result = destination;
                return true;
            }

            result = null;
            return false;
        }

        /// <summary>
        /// Both partial overloads forward to the four-argument TryParse with the missing argument
        /// set to null, so the blank-text and style rules live in one place.
        /// </summary>
        public override bool TryParse(string value, string format, out object result)
        {
            return TryParse(value, format, null, out result);
        }

        public override bool TryParse(string value, IFormatProvider provider, out object result)
        {
            return TryParse(value, null, provider, out result);
        }

        public override bool TryParse(string value, string format, IFormatProvider provider, out object result)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                result = default(sbyte);
                return true;
            }

            sbyte destination;

            NumberStyles? styles = DynamicCast.GetNumberStyle(format);

            // NumberStyles.Integer is the style plain sbyte.Parse uses, so with no resolved format
            // this behaves like the one-argument TryParse. A null provider again means the current
            // culture.
            if (sbyte.TryParse(value, styles ?? NumberStyles.Integer, provider, out destination))
            {
                result = destination;
                return true;
            }

            result = null;
            return false;
        }

        /// <summary>
        /// Evaluates left operation right, where left must be a boxed sbyte. Exceptions from
        /// unboxing, from integer or decimal division by zero, or from CannotPerform all propagate,
        /// because this method has no catch.
        /// </summary>
        public override object PerformOperation(object left, BinaryOperationType operation, object right)
        {
            // Strings are checked before left is unboxed and passed to StringPrimitive's inverted
            // entry point with the arguments in reversed order, so string rules decide the result.
            if (right is string)
            {
                return new StringPrimitive().PerformOperationInverted(right, operation, left);
            }

            // Throws InvalidCastException if left is anything other than a boxed sbyte.
            sbyte type = (sbyte)left;

            // ulong, char and bool have no branch here and reach the open cast below.
            if (right is byte)
            {
                return AgainstByte(type, operation, (byte)right);
            }
            if (right is short)
            {
                return AgainstInt16(type, operation, (short)right);
            }
            if (right is int)
            {
                return AgainstInt32(type, operation, (int)right);
            }
            if (right is long)
            {
                return AgainstInt64(type, operation, (long)right);
            }
            if (right is decimal)
            {
                return AgainstDecimal(type, operation, (decimal)right);
            }
            if (right is float)
            {
                return AgainstSingle(type, operation, (float)right);
            }
            if (right is double)
            {
                return AgainstDouble(type, operation, (double)right);
            }
            if (right is sbyte)
            {
                return AgainstSByte(type, operation, (sbyte)right);
            }
            if (right is ushort)
            {
                return AgainstUInt16(type, operation, (ushort)right);
            }
            if (right is uint)
            {
                return AgainstUInt32(type, operation, (uint)right);
            }

            object destination;

            // As a last resort, DynamicCast.TryOpenCast tries to turn right into an sbyte; on
            // success the pair is evaluated as two sbytes.
            if (DynamicCast.TryOpenCast(right, typeof(sbyte), out destination))
            {
                return AgainstSByte(type, operation, (sbyte)destination);
            }

            throw DynamicOperation.CannotPerform(left, operation, right);
        }

        /// <summary>
        /// Both operands promote to int, so every arithmetic and bitwise result is an int: 100 +
        /// 100 gives 200 rather than wrapping, and -1 - 255 gives -256.
        /// </summary>
        private object AgainstByte(sbyte left, BinaryOperationType operation, byte right)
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
                    // Integer division truncates toward zero and throws DivideByZeroException when
                    // right is 0; -7 / 2 gives -3 and -7 % 2 gives -1.
                    return left / right;
                case BinaryOperationType.Remainder:
                    return left % right;
                case BinaryOperationType.LeftShift:
                    // The result is an int, so the shift count is masked to its low five bits: a
                    // right of 33 shifts by 1, and 1 << 33 gives 2.
                    return left << right;
                case BinaryOperationType.RightShift:
                    // >> on a negative int keeps the sign, so -8 >> 1 gives -4.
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
                    // left is sign-extended to int, so -1 & 200 gives 200 and -1 ^ 200 gives -201.
                    return left & right;
                case BinaryOperationType.LogicalExclusiveOr:
                    return left ^ right;
                case BinaryOperationType.LogicalOr:
                    // As in the other bitwise cases, right is widened without sign extension, so
                    // 0 | 200 gives 200, matching 0 ^ 200.
                    int other = right;
                    return left | other;
            }

            throw DynamicOperation.CannotPerform(left, operation, right);
        }

        /// <summary>
        /// short and sbyte both promote to int, so add, subtract and multiply cannot overflow: -128
        /// * -32768 gives 4194304.
        /// </summary>
        private object AgainstInt16(sbyte left, BinaryOperationType operation, short right)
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
                    // Both operands are sign-extended, so -1 | 0 gives -1.
                    return left | right;
            }

            throw DynamicOperation.CannotPerform(left, operation, right);
        }

        /// <summary>
        /// Arithmetic runs in int, so large right values can overflow: 2 * int.MaxValue wraps to -2
        /// when unchecked and throws OverflowException when checked.
        /// </summary>
        private object AgainstInt32(sbyte left, BinaryOperationType operation, int right)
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
                // right is used directly as the shift count and masked to five bits, so a negative
                // count still shifts: 1 << -1 gives int.MinValue.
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
        /// Operands promote to long, and every result is a long or a bool. There are no shift cases
        /// because a C# shift count must be an int and a long cannot serve as one, so shifts reach
        /// the throw below.
        /// </summary>
        private object AgainstInt64(sbyte left, BinaryOperationType operation, long right)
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

            throw DynamicOperation.CannotPerform(left, operation, right);
        }

        /// <summary>
        /// left converts exactly to decimal and results are decimal or bool. Decimal has no shift
        /// or bitwise operators, so those throw CannotPerform, and dividing by a zero decimal
        /// throws DivideByZeroException.
        /// </summary>
        private object AgainstDecimal(sbyte left, BinaryOperationType operation, decimal right)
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
        /// Results are float. Dividing by zero gives an infinity or NaN instead of throwing, and
        /// with NaN every comparison, Equals included, is false, while NotEquals is true.
        /// </summary>
        private object AgainstSingle(sbyte left, BinaryOperationType operation, float right)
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
                    // Float remainder keeps the sign of left, so -7 % 2.5f gives -2.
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
        /// Same rules as the float handler but with double results; shift and bitwise operations
        /// are likewise rejected.
        /// </summary>
        private object AgainstDouble(sbyte left, BinaryOperationType operation, double right)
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
        /// Two sbytes promote to int, so results outside the sbyte range come back unwrapped: 127 +
        /// 1 gives 128, -128 * -128 gives 16384, and -128 / -1 gives 128.
        /// </summary>
        private object AgainstSByte(sbyte left, BinaryOperationType operation, sbyte right)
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
                    // The count is masked to five bits after int promotion, so a negative sbyte
                    // count such as -1 shifts by 31.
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
        /// ushort promotes to int alongside the sbyte, so arithmetic, shifts, &amp; and ^ return
        /// ints; 1 - 65535 gives -65534.
        /// </summary>
        private object AgainstUInt16(sbyte left, BinaryOperationType operation, ushort right)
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
                    // left is first converted to ushort, so a negative left contributes only its
                    // low 16 bits: unchecked, -1 | 0 gives 65535 as an int.
                    ushort other = (ushort)left;
                    return other | right;
            }

            throw DynamicOperation.CannotPerform(left, operation, right);
        }

        /// <summary>
        /// sbyte and uint both promote to long, so arithmetic, &amp; and ^ return longs: -1 + 1u
        /// gives 0, and -1 &lt; 1u is true. A uint cannot be a shift count, so shifts reach the
        /// throw.
        /// </summary>
        private object AgainstUInt32(sbyte left, BinaryOperationType operation, uint right)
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
                    // Converting left to uint makes this case return a uint: unchecked, -1 | 0
                    // gives 4294967295.
                    uint other = (uint)left;
                    return other | right;
            }

            throw DynamicOperation.CannotPerform(left, operation, right);
        }
    }
}
