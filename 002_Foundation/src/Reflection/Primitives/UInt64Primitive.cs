/*
 * Adapts the ulong type to a dynamic conversion and evaluation layer. It casts boxed ulong values
 * to other numeric types or to strings, accepts strings and unsigned values as ulong, parses text
 * with an optional number style and culture, and evaluates binary operators with a ulong on the
 * left. Conversions that match no case, or that throw, fall back to the PrimitiveCast base class.
 * PerformOperation picks a typed helper from the right operand's runtime type, and each helper
 * lists only the operators C# defines for that pair of types.
 */
using System;
using System.Globalization;

namespace Foundation.Reflection.Primitives
{
    public class UInt64Primitive : PrimitiveCast
    {
        static readonly Type _primitiveType = typeof(UInt64);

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
        /// Expects value to be a boxed ulong. Unboxing anything else, even a boxed uint, throws and
        /// is caught, so the base class decides. Result types outside the listed codes leave the
        /// switch and also go to the base class.
        /// </summary>
        public override bool TryExplicitCast(object value, Type resultType, out object result)
        {
            try
            {
                UInt64 u64value = (UInt64)value;
                switch (Type.GetTypeCode(resultType))
                {
                    case TypeCode.String:
                        // Formats with the current culture.
                        result = u64value.ToString();
                        return true;

                    case TypeCode.Byte:
                        // Narrowing targets get whatever the C# cast yields under the build's
                        // overflow checking. If the cast throws, the catch below hands the request
                        // to the base class.
                        result = (Byte)u64value;
                        return true;

                    case TypeCode.Int16:
                        result = (Int16)u64value;
                        return true;

                    case TypeCode.Int32:
                        result = (Int32)u64value;
                        return true;

                    case TypeCode.Int64:
                        result = (Int64)u64value;
                        return true;

                    case TypeCode.UInt16:
                        result = (UInt16)u64value;
                        return true;

                    case TypeCode.UInt32:
                        result = (UInt32)u64value;
                        return true;

                    case TypeCode.UInt64:
                        result = (UInt64)u64value;
                        return true;

                    case TypeCode.SByte:
                        result = (SByte)u64value;
                        return true;

                    case TypeCode.Decimal:
                        result = (Decimal)u64value;
                        return true;

                    case TypeCode.Single:
                        // Floating-point targets can lose precision; for example, 2^64 - 1 becomes
                        // about 1.8E19.
                        result = (Single)u64value;
                        return true;

                    case TypeCode.Double:
                        result = (Double)u64value;
                        return true;
                }
            }
            catch
            {
            }

            // result is reset before the base call, which assigns it again through the out
            // parameter.
            result = 0UL;
            return base.TryExplicitCast(value, resultType, out result);
        }

        /// <summary>
        /// Accepts only strings and the unsigned types no wider than ulong. A null value throws on
        /// GetType, is caught, and goes to the base class like any other unlisted type.
        /// </summary>
        public override bool TryImplicitCast(object value, out object result)
        {
            try
            {
                UInt64 u64value = 0UL;
                switch (Type.GetTypeCode(value.GetType()))
                {
                    case TypeCode.String:
                        // A string that isn't a plain integer, or that is outside ulong range such
                        // as "-1", throws FormatException or OverflowException; both are caught
                        // here.
                        result = UInt64.Parse((string)value);
                        return true;

                    case TypeCode.Byte:
                        // Assigning through u64value widens the value first, so a Byte 7 comes
                        // back boxed as 7UL, not as a Byte.
                        result = u64value = (Byte)value;
                        return true;

                    case TypeCode.UInt16:
                        result = u64value = (UInt16)value;
                        return true;

                    case TypeCode.UInt32:
                        result = u64value = (UInt32)value;
                        return true;

                    case TypeCode.UInt64:
                        // A ulong input is returned as the same value, boxed again.
                        result = u64value = (UInt64)value;
                        return true;
                }
            }
            catch
            {
            }

            result = 0UL;
            return base.TryImplicitCast(value, out result);
        }

        /// <summary>
        /// Null, empty or whitespace-only input parses as zero instead of throwing. Any other text
        /// is parsed with the current culture and throws on bad input.
        /// </summary>
        public override object Parse(string value)
        {
            if (String.IsNullOrWhiteSpace(value))
                return 0UL;

            return UInt64.Parse(value);
        }

        public override object Parse(string value, string format)
        {
            // Blank input is zero, as in the single-argument overload.
            if (String.IsNullOrWhiteSpace(value))
                return 0UL;

            // A non-null style replaces the default Integer style outright. If it were
            // NumberStyles.HexNumber, "FF" would parse as 255.
            NumberStyles? style = DynamicCast.GetNumberStyle(format);
            if (style != null)
                return UInt64.Parse(value, style.Value);

            // The format is not composed of any number style identifiers. 
            // Therefore this should be considered a value type format identifier.
            // or it can be a culture, but due to no provider value...
            return UInt64.Parse(value);
        }

        public override object Parse(string value, IFormatProvider provider)
        {
            if (String.IsNullOrWhiteSpace(value))
                return 0UL;

            // provider is passed even when it is null, in which case UInt64.Parse uses the current
            // culture.
            return UInt64.Parse(value, provider);
        }

        public override object Parse(string value, string format, IFormatProvider provider)
        {
            if (String.IsNullOrWhiteSpace(value))
                return 0UL;

            NumberStyles? style = DynamicCast.GetNumberStyle(format);
            // Style and provider are applied together; a null provider means the current culture.
            if (style != null)
                return UInt64.Parse(value, style.Value, provider);

            // The format is not composed of any number style identifiers. 
            // Therefore this should be considered a value type format identifier.
            if (provider == null)
                return UInt64.Parse(value);

            return UInt64.Parse(value, provider);
        }

        /// <summary>
        /// Blank input counts as a successful parse of zero. A failed parse, by contrast, reports
        /// false with a null result.
        /// </summary>
        public override bool TryParse(string value, out object result)
        {
            if (String.IsNullOrWhiteSpace(value))
            {
                result = 0UL;
                return true;
            }

            UInt64 u64value;
            if (UInt64.TryParse(value, out u64value))
            {
                result = u64value;
                return true;
            }

            result = null;
            return false;
        }

        /// <summary>
        /// Both shorter overloads funnel into the four-argument version, passing null for the
        /// missing piece.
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
            if (String.IsNullOrWhiteSpace(value))
            {
                result = 0UL;
                return true;
            }

            // With neither a style nor a provider, this reduces to the plain overload. Otherwise a
            // missing style defaults to NumberStyles.Integer and a missing provider to the current
            // culture.
            NumberStyles? style = DynamicCast.GetNumberStyle(format);
            if (style == null && provider == null)
                return TryParse(value, out result);

            UInt64 u64value;
            // With a provider but no recognised format, "1,000" fails, because the Integer style
            // does not allow thousands separators.
            if (UInt64.TryParse(value, style ?? NumberStyles.Integer, provider, out u64value))
            {
                result = u64value;
                return true;
            }

            result = null;
            return false;
        }

        /// <summary>
        /// Only the right operand's runtime type selects a helper; the left side is taken to be a
        /// ulong.
        /// </summary>
        public override object PerformOperation(object left, BinaryOperationType operation, object right)
        {
            // A string on the right is handed to StringPrimitive's inverted entry with the
            // operands swapped, before left is unboxed.
            if (right is String)
                return new StringPrimitive().PerformOperationInverted(right, operation, left);

            // Unboxing requires exactly a ulong; a boxed int on the left throws
            // InvalidCastException here instead of being converted.
            var leftValue = (UInt64)left;

            if (right is Byte)
                return AgainstByte(leftValue, operation, (Byte)right);
            if (right is Int16)
                return AgainstInt16(leftValue, operation, (Int16)right);
            if (right is Int32)
                return AgainstInt32(leftValue, operation, (Int32)right);
            if (right is Decimal)
                return AgainstDecimal(leftValue, operation, (Decimal)right);
            if (right is Single)
                return AgainstSingle(leftValue, operation, (Single)right);
            if (right is Double)
                return AgainstDouble(leftValue, operation, (Double)right);
            if (right is SByte)
                return AgainstSByte(leftValue, operation, (SByte)right);
            if (right is UInt16)
                return AgainstUInt16(leftValue, operation, (UInt16)right);
            if (right is UInt32)
                return AgainstUInt32(leftValue, operation, (UInt32)right);
            if (right is UInt64)
                return AgainstUInt64(leftValue, operation, (UInt64)right);

            // Types not matched above, Int64 among them, are tried as an open cast to ulong. If
            // that cast fails, the operation is rejected.
            if (DynamicCast.TryOpenCast(right, typeof(UInt64), out object target))
                return AgainstUInt64(leftValue, operation, (UInt64)target);

            throw DynamicOperation.CannotPerform(left, operation, right);
        }

        /// <summary>
        /// Combining ulong with Byte promotes right to ulong, so arithmetic and bitwise results are
        /// ulong and comparisons are bool. A shift count uses only its low six bits, so 1UL
        /// &lt;&lt; 65 gives 2. Integer division or remainder by zero throws DivideByZeroException.
        /// </summary>
        private object AgainstByte(UInt64 left, BinaryOperationType operation, Byte right)
        {
            switch (operation)
            {
                case BinaryOperationType.Add: return left + right;
                case BinaryOperationType.Subtract: return left - right;
                case BinaryOperationType.Multiply: return left * right;
                case BinaryOperationType.Divide: return left / right;
                case BinaryOperationType.Remainder: return left % right;
                case BinaryOperationType.LeftShift: return left << right;
                case BinaryOperationType.RightShift: return left >> right;
                case BinaryOperationType.LessThan: return left < right;
                case BinaryOperationType.LessThanOrEqual: return left <= right;
                case BinaryOperationType.GreaterThan: return left > right;
                case BinaryOperationType.GreaterThanOrEqual: return left >= right;
                case BinaryOperationType.Equals: return left == right;
                case BinaryOperationType.NotEquals: return left != right;
                case BinaryOperationType.LogicalAnd: return left & right;
                case BinaryOperationType.LogicalExclusiveOr: return left ^ right;
                case BinaryOperationType.LogicalOr: return left | right;
            }
            // Any operation type not listed in the switch ends here.
            throw DynamicOperation.CannotPerform(left, operation, right);
        }

        /// <summary>
        /// C# defines no arithmetic, comparison or bitwise operator between ulong and a signed
        /// integer, so only shifts are offered, with the count converted to int. The count is
        /// masked to its low six bits, so a negative count such as -1 shifts by 63.
        /// </summary>
        private object AgainstInt16(UInt64 left, BinaryOperationType operation, Int16 right)
        {
            switch (operation)
            {
                case BinaryOperationType.LeftShift: return left << right;
                case BinaryOperationType.RightShift: return left >> right;
            }
            throw DynamicOperation.CannotPerform(left, operation, right);
        }

        /// <summary>
        /// Same restriction as the Int16 case: shifts only, with the count masked to six bits.
        /// </summary>
        private object AgainstInt32(UInt64 left, BinaryOperationType operation, Int32 right)
        {
            switch (operation)
            {
                case BinaryOperationType.LeftShift: return left << right;
                case BinaryOperationType.RightShift: return left >> right;
            }
            throw DynamicOperation.CannotPerform(left, operation, right);
        }

        /// <summary>
        /// Right is decimal, so left converts to decimal and arithmetic returns decimal. Decimal
        /// has no bitwise or shift operators. Dividing by 0m throws DivideByZeroException.
        /// </summary>
        private object AgainstDecimal(UInt64 left, BinaryOperationType operation, Decimal right)
        {
            switch (operation)
            {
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
            }
            throw DynamicOperation.CannotPerform(left, operation, right);
        }

        /// <summary>
        /// Mixing ulong with float gives float arithmetic. Large values lose precision, and
        /// division by zero gives infinity or NaN instead of throwing.
        /// </summary>
        private object AgainstSingle(UInt64 left, BinaryOperationType operation, Single right)
        {
            switch (operation)
            {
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
            }
            throw DynamicOperation.CannotPerform(left, operation, right);
        }

        /// <summary>
        /// Works like the Single case but in double: 5UL / 2.0 gives 2.5, and no integer-only
        /// operators are offered.
        /// </summary>
        private object AgainstDouble(UInt64 left, BinaryOperationType operation, Double right)
        {
            switch (operation)
            {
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
            }
            throw DynamicOperation.CannotPerform(left, operation, right);
        }

        /// <summary>
        /// As with Int16 and Int32, only shifts exist for ulong with SByte.
        /// </summary>
        private object AgainstSByte(UInt64 left, BinaryOperationType operation, SByte right)
        {
            switch (operation)
            {
                case BinaryOperationType.LeftShift: return left << right;
                case BinaryOperationType.RightShift: return left >> right;
            }
            throw DynamicOperation.CannotPerform(left, operation, right);
        }

        /// <summary>
        /// UInt16 converts to int for the shift count, so shifts are available here. UInt32 and
        /// UInt64 values have no implicit conversion to int, so their helpers offer no shifts.
        /// </summary>
        private object AgainstUInt16(UInt64 left, BinaryOperationType operation, UInt16 right)
        {
            switch (operation)
            {
                case BinaryOperationType.Add: return left + right;
                case BinaryOperationType.Subtract: return left - right;
                case BinaryOperationType.Multiply: return left * right;
                case BinaryOperationType.Divide: return left / right;
                case BinaryOperationType.Remainder: return left % right;
                case BinaryOperationType.LeftShift: return left << right;
                case BinaryOperationType.RightShift: return left >> right;
                case BinaryOperationType.LessThan: return left < right;
                case BinaryOperationType.LessThanOrEqual: return left <= right;
                case BinaryOperationType.GreaterThan: return left > right;
                case BinaryOperationType.GreaterThanOrEqual: return left >= right;
                case BinaryOperationType.Equals: return left == right;
                case BinaryOperationType.NotEquals: return left != right;
                case BinaryOperationType.LogicalAnd: return left & right;
                case BinaryOperationType.LogicalExclusiveOr: return left ^ right;
                case BinaryOperationType.LogicalOr: return left | right;
            }
            throw DynamicOperation.CannotPerform(left, operation, right);
        }
        /// <summary>
        /// Offers the full ulong operator set except shifts, because a uint count cannot implicitly
        /// become the int that a shift needs.
        /// </summary>
        private object AgainstUInt32(UInt64 left, BinaryOperationType operation, UInt32 right)
        {
            switch (operation)
            {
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
                case BinaryOperationType.LogicalAnd: return left & right;
                case BinaryOperationType.LogicalExclusiveOr: return left ^ right;
                case BinaryOperationType.LogicalOr: return left | right;
            }
            throw DynamicOperation.CannotPerform(left, operation, right);
        }
        /// <summary>
        /// Both operands are ulong, so arithmetic and bitwise results stay in 64 bits and
        /// comparisons return bool. Integer division by zero throws.
        /// </summary>
        private object AgainstUInt64(UInt64 left, BinaryOperationType operation, UInt64 right)
        {
            switch (operation)
            {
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
                case BinaryOperationType.LogicalAnd: return left & right;
                case BinaryOperationType.LogicalExclusiveOr: return left ^ right;
                case BinaryOperationType.LogicalOr: return left | right;
            }
            throw DynamicOperation.CannotPerform(left, operation, right);
        }
    }
}
