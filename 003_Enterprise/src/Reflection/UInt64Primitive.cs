/*
 * The UInt64 member of a family of PrimitiveCast handlers. It converts UInt64 values out to other
 * numeric types or to string, accepts lossless inputs in, parses strings with an optional format
 * name and provider, and evaluates binary operators whose left operand is a UInt64. Any conversion
 * it cannot complete is handed to the PrimitiveCast base. PerformOperation picks one Against*
 * helper by the runtime type of the right operand. A string right operand goes to StringPrimitive
 * with the operands swapped. Other types are converted through DynamicCast.TryOpenCast before a
 * DynamicOperation.CannotPerform exception is thrown.
 */
namespace Enterprise.Reflection
{
    using System;
    using System.Globalization;
    using System.Reflection;

    public class UInt64Primitive : PrimitiveCast
    {
        /// <summary>
        /// Both fields describe UInt64 and are returned by TypeBase and TypeDetail.
        /// </summary>
        private Type        _baseType = typeof(UInt64);
        private TypeInfo    _typeInfo = typeof(UInt64).GetTypeInfo();

        public override Type TypeBase
        {
            get
            {
                return _baseType;
            }
        }

        public override TypeInfo TypeDetail
        {
            get
            {
                return _typeInfo;
            }
        }

        /// <summary>
        /// Always true, declaring that the Parse and TryParse overloads below are supported.
        /// </summary>
        public override Boolean IsParsable
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Value must be a boxed UInt64. Unboxing any other type, such as a boxed Int32, or null
        /// throws, is caught, and falls to the base. Result types with no case here leave the
        /// switch and also reach the base.
        /// </summary>
        public override Boolean TryExplicitCast(Object value, Type resultType, out Object result)
        {
            try
            {
                var typed = (UInt64)value;

                switch(OpenIdentifier.GetIdentifierCode(resultType))
                {
                    case IdentifierType.String:
                        {
                            result  = typed.ToString();
                            return true;
                        }
                    // Narrowing keeps the low bits unless checked arithmetic is enabled for the
                    // build, so 300UL gives 44. Under checked arithmetic the overflow throws and
                    // is caught.
                    case IdentifierType.Byte:
                        {
                            result  = (Byte)typed;
                            return true;
                        }
                    case IdentifierType.Int16:
                        {
                            result  = (Int16)typed;
                            return true;
                        }
                    // Values above Int32.MaxValue wrap negative when unchecked: 2147483648UL
                    // becomes -2147483648.
                    case IdentifierType.Int32:
                        {
                            result  = (Int32)typed;
                            return true;
                        }
                    case IdentifierType.Int64:
                        {
                            result  = (Int64)typed;
                            return true;
                        }
                    case IdentifierType.UInt16:
                        {
                            result  = (UInt16)typed;
                            return true;
                        }
                    case IdentifierType.UInt32:
                        {
                            result  = (UInt32)typed;
                            return true;
                        }
                    case IdentifierType.UInt64:
                        {
                            result  = (UInt64)typed;
                            return true;
                        }
                    case IdentifierType.SByte:
                        {
                            result  = (SByte)typed;
                            return true;
                        }
                    // Every UInt64 fits exactly in Decimal.
                    case IdentifierType.Decimal:
                        {
                            result  = (Decimal)typed;
                            return true;
                        }
                    // Single holds 24 bits of mantissa, so large values round: 16777217UL becomes
                    // 16777216.
                    case IdentifierType.Single:
                        {
                            result  = (Single)typed;
                            return true;
                        }
                    // Double holds 53 bits, so 9007199254740993UL becomes 9007199254740992.
                    case IdentifierType.Double:
                        {
                            result  = (Double)typed;
                            return true;
                        }
                }
            }
            catch
            {
                // ignored
            }

            result = 0UL;

            // The base's answer, including its result, becomes this method's answer for anything
            // not handled above.
            return base.TryExplicitCast(value, resultType, out result);
        }

        /// <summary>
        /// Only sources that fit in UInt64 without loss are accepted here: string, Byte, UInt16,
        /// UInt32 and UInt64. Signed types and null go to the base, with null failing first at
        /// GetType.
        /// </summary>
        public override Boolean TryImplicitCast(Object value, out Object result)
        {
            try
            {
                var    eval    = 0UL;

                switch(OpenIdentifier.GetIdentifierCode(value.GetType()))
                {
                    case IdentifierType.String:
                        {
                            // Parses with the current culture. Input such as "-1", "abc" or a
                            // value above 18446744073709551615 throws, is caught and goes to the
                            // base.
                            result  = UInt64.Parse((String)value);

                            return true;
                        }
                    case IdentifierType.Byte:
                        {
                            // Assigning through eval widens the unboxed Byte to UInt64 before
                            // boxing. Without it, result would hold a boxed Byte rather than a
                            // UInt64.
                            result  = eval = (Byte)value;

                            return true;
                        }
                    case IdentifierType.UInt16:
                        {
                            result = eval = (UInt16)value;

                            return true;
                        }
                    case IdentifierType.UInt32:
                        {
                            result  = eval = (UInt32)value;

                            return true;
                        }
                    case IdentifierType.UInt64:
                        {
                            result = (UInt64)value;

                            return true;
                        }
                }
            }
            catch
            {
                // ignored
            }

            result = 0UL;

            return base.TryImplicitCast(value, out result);
        }

        /// <summary>
        /// Throws FormatException or OverflowException on bad input, unlike the TryParse overloads.
        /// </summary>
        public override Object Parse(String value)
        {
            return UInt64.Parse(value);
        }

        /// <summary>
        /// DynamicCast turns the format name into NumberStyles. When it yields none, the default
        /// style of UInt64.Parse applies.
        /// </summary>
        public override Object Parse(String value, String format)
        {
            var    style =   DynamicCast.GetNumberStyle(format);

            return style != null ? UInt64.Parse(value, style.Value) : UInt64.Parse(value);
        }

        public override Object Parse(String value, IFormatProvider provider)
        {
            return UInt64.Parse(value, provider);
        }

        public override Object Parse(String value, String format, IFormatProvider provider)
        {
            var     style   =   DynamicCast.GetNumberStyle(format);

            return style != null ? UInt64.Parse(value, style.Value, provider) : UInt64.Parse(value, provider);
        }

        /// <summary>
        /// On failure result is null, not 0 as in the cast methods, so callers must check the
        /// return value.
        /// </summary>
        public override Boolean TryParse(String value, out Object result)
        {
            UInt64  eval;

            if(UInt64.TryParse(value, out eval))
            {
                result  = eval;

                return true;
            }

            result  = null;

            return false;
        }

        /// <summary>
        /// Both shorter overloads forward here with null for the part they lack.
        /// </summary>
        public override Boolean TryParse(String value, String format, out Object result)
        {
            return TryParse(value, format, null, out result);
        }

        public override Boolean TryParse(String value, IFormatProvider provider, out Object result)
        {
            return TryParse(value, null, provider, out result);
        }

        /// <summary>
        /// A missing style falls back to NumberStyles.Integer, which allows surrounding whitespace
        /// and a leading sign, so " 42 " parses. "1,000" fails because thousands separators are not
        /// allowed. A null provider means the current culture.
        /// </summary>
        public override Boolean TryParse(String value, String format, IFormatProvider provider, out Object result)
        {
            UInt64  eval;
            var     style   =   DynamicCast.GetNumberStyle(format);

            if(UInt64.TryParse(value, style ?? NumberStyles.Integer,  provider, out eval))
            {
                result  = eval;

                return true;
            }

            result  = null;

            return false;
        }

        /// <summary>
        /// Left must be a boxed UInt64. Any other type throws InvalidCastException at the unboxing,
        /// which nothing here catches.
        /// </summary>
        public override Object PerformOperation(Object left, BinaryOperationType operation, Object right)
        {
            if(right is String)
            {
                // A string on the right means a string operation, so StringPrimitive evaluates it
                // with the operands swapped, telling it which side the string was on.
                return new StringPrimitive().PerformOperationInverted(right, operation, left);
            }

            var    l    = (UInt64)left;

            // Type patterns never match null, and Int64 has no case. Either falls through to the
            // conversion attempt below.
            switch(right)
            {
                case Byte rightAsByte:
                {
                    return AgainstByte(l, operation, rightAsByte);
                }
                case Int16 rightAsInt16:
                {
                    return AgainstInt16(l, operation, rightAsInt16);
                }
                case Int32 rightAsInt32:
                {
                    return AgainstInt32(l, operation, rightAsInt32);
                }
                case Decimal rightAsDecimal:
                {
                    return AgainstDecimal(l, operation, rightAsDecimal);
                }
                case Single rightAsSingle:
                {
                    return AgainstSingle(l, operation, rightAsSingle);
                }
                case Double rightAsDouble:
                {
                    return AgainstDouble(l, operation, rightAsDouble);
                }
                case SByte rightAsSByte:
                {
                    return AgainstSByte(l, operation, rightAsSByte);
                }
                case UInt16 rightAsUInt16:
                {
                    return AgainstUInt16(l, operation, rightAsUInt16);
                }
                case UInt32 rightAsUInt32:
                {
                    return AgainstUInt32(l, operation, rightAsUInt32);
                }
                case UInt64 rightAsUInt64:
                {
                    return AgainstUInt64(l, operation, rightAsUInt64);
                }
            }

            Object  r;

            // attempt to cast to another implementation...
            if(DynamicCast.TryOpenCast(right, typeof(UInt64), out r))
            {
                return AgainstUInt64(l, operation, (UInt64)r);
            }

            throw DynamicOperation.CannotPerform(left, operation, right);
        }

        /// <summary>
        /// Byte widens to UInt64, so the arithmetic is unsigned 64-bit. Subtraction wraps when
        /// unchecked: 1 - 2 gives 18446744073709551615. Division or remainder by 0 throws
        /// DivideByZeroException. Shift counts use only their low 6 bits, so 1 &lt;&lt; 65 gives 2.
        /// LogicalAnd, LogicalOr and LogicalExclusiveOr are bitwise here: 12 &amp; 10 gives 8.
        /// Comparisons return a boxed Boolean.
        /// </summary>
        private Object AgainstByte(UInt64 left, BinaryOperationType operation, Byte right)
        {
            switch(operation)
            {
                case BinaryOperationType.Add:
                {
                    return left + right;
                }
                case BinaryOperationType.Subtract:
                {
                    return left - right;
                }
                case BinaryOperationType.Multiply:
                {
                    return left * right;
                }
                case BinaryOperationType.Divide:
                {
                    return left / right;
                }
                case BinaryOperationType.Remainder:
                {
                    return left % right;
                }
                case BinaryOperationType.LeftShift:
                {
                    return left << right;
                }
                case BinaryOperationType.RightShift:
                {
                    return left >> right;
                }
                case BinaryOperationType.LessThan:
                {
                    return left < right;
                }
                case BinaryOperationType.LessThanOrEqual:
                {
                    return left <= right;
                }
                case BinaryOperationType.GreaterThan:
                {
                    return left > right;
                }
                case BinaryOperationType.GreaterThanOrEqual:
                {
                    return left >= right;
                }
                case BinaryOperationType.Equals:
                {
                    return left == right;
                }
                case BinaryOperationType.NotEquals:
                {
                    return left != right;
                }
                case BinaryOperationType.LogicalAnd:
                {
                    return left & right;
                }
                case BinaryOperationType.LogicalExclusiveOr:
                {
                    return left ^ right;
                }
                case BinaryOperationType.LogicalOr:
                {
                    return left | right;
                }
                default:
                {
                    throw DynamicOperation.CannotPerform(left, operation, right);
                }
            }
        }

        /// <summary>
        /// C# defines no arithmetic, comparison or bitwise operator between ulong and a signed
        /// integer, so only shifts are offered. The count is masked to 6 bits, so a count of -1
        /// acts as 63 and 1 &lt;&lt; -1 gives 9223372036854775808.
        /// </summary>
        private Object AgainstInt16(UInt64 left, BinaryOperationType operation, Int16 right)
        {
            switch(operation)
            {
                case BinaryOperationType.LeftShift:
                {
                    return left << right;
                }
                case BinaryOperationType.RightShift:
                {
                    return left >> right;
                }
                default:
                {
                    throw DynamicOperation.CannotPerform(left, operation, right);
                }
            }
        }

        /// <summary>
        /// Same restriction as Int16: only shifts, with the count masked to its low 6 bits, so 1
        /// &lt;&lt; 64 gives 1.
        /// </summary>
        private Object AgainstInt32(UInt64 left, BinaryOperationType operation, Int32 right)
        {
            switch(operation)
            {
                case BinaryOperationType.LeftShift:
                {
                    return left << right;
                }
                case BinaryOperationType.RightShift:
                {
                    return left >> right;
                }
                default:
                {
                    throw DynamicOperation.CannotPerform(left, operation, right);
                }
            }
        }

        /// <summary>
        /// Left converts to Decimal exactly, and every result is Decimal or Boolean. Shifts and
        /// bitwise operations are not offered. Dividing by 0M throws DivideByZeroException, and a
        /// quotient beyond Decimal's range throws OverflowException.
        /// </summary>
        private Object AgainstDecimal(UInt64 left, BinaryOperationType operation, Decimal right)
        {
            switch(operation)
            {
                case BinaryOperationType.Add:
                {
                    return (Decimal)left + right;
                }
                case BinaryOperationType.Subtract:
                {
                    return (Decimal)left - right;
                }
                case BinaryOperationType.Multiply:
                {
                    return (Decimal)left * right;
                }
                case BinaryOperationType.Divide:
                {
                    return (Decimal)left / right;
                }
                case BinaryOperationType.Remainder:
                {
                    return (Decimal)left % right;
                }
                case BinaryOperationType.LessThan:
                {
                    return (Decimal)left < right;
                }
                case BinaryOperationType.LessThanOrEqual:
                {
                    return (Decimal)left <= right;
                }
                case BinaryOperationType.GreaterThan:
                {
                    return (Decimal)left > right;
                }
                case BinaryOperationType.GreaterThanOrEqual:
                {
                    return (Decimal)left >= right;
                }
                case BinaryOperationType.Equals:
                {
                    return (Decimal)left == right;
                }
                case BinaryOperationType.NotEquals:
                {
                    return (Decimal)left != right;
                }
                default:
                {
                    throw DynamicOperation.CannotPerform(left, operation, right);
                }
            }
        }

        /// <summary>
        /// Left converts to Single and may round, so the results are Single precision. Division by
        /// 0 gives Infinity rather than throwing, and remainder by 0 gives NaN. Any comparison with
        /// NaN is false except NotEquals.
        /// </summary>
        private Object AgainstSingle(UInt64 left, BinaryOperationType operation, Single right)
        {
            switch(operation)
            {
                case BinaryOperationType.Add:
                {
                    return left + right;
                }
                case BinaryOperationType.Subtract:
                {
                    return left - right;
                }
                case BinaryOperationType.Multiply:
                {
                    return left * right;
                }
                case BinaryOperationType.Divide:
                {
                    return left / right;
                }
                case BinaryOperationType.Remainder:
                {
                    return left % right;
                }
                case BinaryOperationType.LessThan:
                {
                    return left < right;
                }
                case BinaryOperationType.LessThanOrEqual:
                {
                    return left <= right;
                }
                case BinaryOperationType.GreaterThan:
                {
                    return left > right;
                }
                case BinaryOperationType.GreaterThanOrEqual:
                {
                    return left >= right;
                }
                case BinaryOperationType.Equals:
                {
                    return left == right;
                }
                case BinaryOperationType.NotEquals:
                {
                    return left != right;
                }
                default:
                {
                    throw DynamicOperation.CannotPerform(left, operation, right);
                }
            }
        }

        /// <summary>
        /// As with Single but in Double. Left values above 2^53 may round before the operation, so
        /// Equals can be true for two different integers, such as 9007199254740993 against
        /// 9007199254740992.0.
        /// </summary>
        private Object AgainstDouble(UInt64 left, BinaryOperationType operation, Double right)
        {
            switch(operation)
            {
                case BinaryOperationType.Add:
                {
                    return left + right;
                }
                case BinaryOperationType.Subtract:
                {
                    return left - right;
                }
                case BinaryOperationType.Multiply:
                {
                    return left * right;
                }
                case BinaryOperationType.Divide:
                {
                    return left / right;
                }
                case BinaryOperationType.Remainder:
                {
                    return left % right;
                }
                case BinaryOperationType.LessThan:
                {
                    return left < right;
                }
                case BinaryOperationType.LessThanOrEqual:
                {
                    return left <= right;
                }
                case BinaryOperationType.GreaterThan:
                {
                    return left > right;
                }
                case BinaryOperationType.GreaterThanOrEqual:
                {
                    return left >= right;
                }
                case BinaryOperationType.Equals:
                {
                    return left == right;
                }
                case BinaryOperationType.NotEquals:
                {
                    return left != right;
                }
                default:
                {
                    throw DynamicOperation.CannotPerform(left, operation, right);
                }
            }
        }

        /// <summary>
        /// Only shifts, for the same signed-operand reason as Int16, with the count masked to its
        /// low 6 bits.
        /// </summary>
        private Object AgainstSByte(UInt64 left, BinaryOperationType operation, SByte right)
        {
            switch(operation)
            {
                case BinaryOperationType.LeftShift:
                {
                    return left << right;
                }
                case BinaryOperationType.RightShift:
                {
                    return left >> right;
                }
                default:
                {
                    throw DynamicOperation.CannotPerform(left, operation, right);
                }
            }
        }

        /// <summary>
        /// UInt16 widens to UInt64 for arithmetic and to Int32 for shift counts, so the full set is
        /// available, shifts included. Remainder by 0 throws DivideByZeroException.
        /// </summary>
        private Object AgainstUInt16(UInt64 left, BinaryOperationType operation, UInt16 right)
        {
            switch(operation)
            {
                case BinaryOperationType.Add:
                {
                    return left + right;
                }
                case BinaryOperationType.Subtract:
                {
                    return left - right;
                }
                case BinaryOperationType.Multiply:
                {
                    return left * right;
                }
                case BinaryOperationType.Divide:
                {
                    return left / right;
                }
                case BinaryOperationType.Remainder:
                {
                    return left % right;
                }
                case BinaryOperationType.LeftShift:
                {
                    return left << right;
                }
                case BinaryOperationType.RightShift:
                {
                    return left >> right;
                }
                case BinaryOperationType.LessThan:
                {
                    return left < right;
                }
                case BinaryOperationType.LessThanOrEqual:
                {
                    return left <= right;
                }
                case BinaryOperationType.GreaterThan:
                {
                    return left > right;
                }
                case BinaryOperationType.GreaterThanOrEqual:
                {
                    return left >= right;
                }
                case BinaryOperationType.Equals:
                {
                    return left == right;
                }
                case BinaryOperationType.NotEquals:
                {
                    return left != right;
                }
                case BinaryOperationType.LogicalAnd:
                {
                    return left & right;
                }
                case BinaryOperationType.LogicalExclusiveOr:
                {
                    return left ^ right;
                }
                case BinaryOperationType.LogicalOr:
                {
                    return left | right;
                }
                default:
                {
                    throw DynamicOperation.CannotPerform(left, operation, right);
                }
            }
        }

        /// <summary>
        /// Arithmetic, comparison and bitwise operations run on the widened value. There are no
        /// shift cases, so LeftShift and RightShift reach the default and throw.
        /// </summary>
        private Object AgainstUInt32(UInt64 left, BinaryOperationType operation, UInt32 right)
        {
            switch(operation)
            {
                case BinaryOperationType.Add:
                {
                    return left + right;
                }
                case BinaryOperationType.Subtract:
                {
                    return left - right;
                }
                case BinaryOperationType.Multiply:
                {
                    return left * right;
                }
                case BinaryOperationType.Divide:
                {
                    return left / right;
                }
                case BinaryOperationType.Remainder:
                {
                    return left % right;
                }
                case BinaryOperationType.LessThan:
                {
                    return left < right;
                }
                case BinaryOperationType.LessThanOrEqual:
                {
                    return left <= right;
                }
                case BinaryOperationType.GreaterThan:
                {
                    return left > right;
                }
                case BinaryOperationType.GreaterThanOrEqual:
                {
                    return left >= right;
                }
                case BinaryOperationType.Equals:
                {
                    return left == right;
                }
                case BinaryOperationType.NotEquals:
                {
                    return left != right;
                }
                case BinaryOperationType.LogicalAnd:
                {
                    return left & right;
                }
                case BinaryOperationType.LogicalExclusiveOr:
                {
                    return left ^ right;
                }
                case BinaryOperationType.LogicalOr:
                {
                    return left | right;
                }
                default:
                {
                    throw DynamicOperation.CannotPerform(left, operation, right);
                }
            }
        }

        /// <summary>
        /// Same-type arithmetic. Unless checked arithmetic is enabled, overflow wraps, so
        /// 9223372036854775808 * 2 gives 0. Shifts are not offered here either.
        /// </summary>
        private Object AgainstUInt64(UInt64 left, BinaryOperationType operation, UInt64 right)
        {
            switch(operation)
            {
                case BinaryOperationType.Add:
                {
                    return left + right;
                }
                case BinaryOperationType.Subtract:
                {
                    return left - right;
                }
                case BinaryOperationType.Multiply:
                {
                    return left * right;
                }
                case BinaryOperationType.Divide:
                {
                    return left / right;
                }
                case BinaryOperationType.Remainder:
                {
                    return left % right;
                }
                case BinaryOperationType.LessThan:
                {
                    return left < right;
                }
                case BinaryOperationType.LessThanOrEqual:
                {
                    return left <= right;
                }
                case BinaryOperationType.GreaterThan:
                {
                    return left > right;
                }
                case BinaryOperationType.GreaterThanOrEqual:
                {
                    return left >= right;
                }
                case BinaryOperationType.Equals:
                {
                    return left == right;
                }
                case BinaryOperationType.NotEquals:
                {
                    return left != right;
                }
                case BinaryOperationType.LogicalAnd:
                {
                    return left & right;
                }
                case BinaryOperationType.LogicalExclusiveOr:
                {
                    return left ^ right;
                }
                case BinaryOperationType.LogicalOr:
                {
                    return left | right;
                }
                default:
                {
                    throw DynamicOperation.CannotPerform(left, operation, right);
                }
            }
        }
    }
}
