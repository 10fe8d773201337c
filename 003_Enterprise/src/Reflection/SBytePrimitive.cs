using System;
using System.Globalization;
using System.Reflection;

namespace Enterprise.Reflection
{
    /// <summary>
    /// Provides method information for best casting an object to type SByte.
    /// </summary>
    public class SBytePrimitive : PrimitiveCast
    {
        #region Variables

        /// <summary>
        /// The two fields are set once per instance and only read back through TypeBase and
        /// TypeDetail.
        /// </summary>
        private Type _baseType = typeof(SByte);
        private TypeInfo _typeInfo = typeof(SByte).GetTypeInfo();

        #endregion

        #region Properties

        /// <summary>
        /// Provides the type reference for SByte.
        /// </summary>
        public override Type TypeBase
        {
            get { return _baseType; }
        }

        /// <summary>
        /// Provides detailed type information for SByte.
        /// </summary>
        public override TypeInfo TypeDetail
        {
            get { return _typeInfo; }
        }

        /// <summary>
        /// Identifies if the object type has parsing options.
        /// </summary>
        public override bool IsParsable
        {
            get { return true; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Tries to cast the value to the output type, 
        /// usually can cause exceptions to occur.
        /// </summary>
        /// <param name="value">The value to cast.</param>
        /// <param name="resultType">The output conversion type for results.</param>
        /// <param name="result">Outputs the result of the cast.</param>
        /// <returns>True if the cast was successful otherwise false.</returns>
        public override bool TryExplicitCast(object value, Type resultType, out object result)
        {
            // Any exception inside this block is swallowed, and the request then goes to the base
            // class. A wrong input type or an overflowing conversion makes this method fall back
            // rather than throw.
            try
            {
                // Unboxing needs the exact boxed type. A boxed Int32 or Byte throws
                // InvalidCastException here even when its value fits in a signed byte, and that
                // case is handled by the base class.
                SByte holder = (SByte)value;
                // The target type is mapped to an identifier code. Any code with no case below
                // leaves the try block without returning and goes to the base-class fallback.
                switch (OpenIdentifier.GetIdentifierCode(resultType))
                {
                    case IdentifierType.String:
                        // The text comes from the current culture's number format, so the minus
                        // sign for -5 depends on the thread culture.
                        result = holder.ToString();
                        return true;
                    // In an unchecked context a negative value wraps rather than failing. For
                    // example, -1 becomes 255.
                    case IdentifierType.Byte:
                        result = (Byte)holder;
                        return true;
                    case IdentifierType.Int16:
                        result = (Int16)holder;
                        return true;
                    case IdentifierType.Int32:
                        result = (Int32)holder;
                        return true;
                    case IdentifierType.Int64:
                        result = (Int64)holder;
                        return true;
                    // In an unchecked context the sign is extended before truncation. For example,
                    // -1 becomes 65535.
                    case IdentifierType.UInt16:
                        result = (UInt16)holder;
                        return true;
                    // In an unchecked context, -1 becomes 4294967295.
                    case IdentifierType.UInt32:
                        result = (UInt32)holder;
                        return true;
                    // In an unchecked context, -1 becomes 18446744073709551615.
                    case IdentifierType.UInt64:
                        result = (UInt64)holder;
                        return true;
                    // The value is returned still boxed as a signed byte, so callers get the same
                    // type they passed in.
                    case IdentifierType.SByte:
                        result = holder;
                        return true;
                    // Every signed byte value (-128 to 127) is exact in Decimal, Single and
                    // Double, so these three cases never lose precision.
                    case IdentifierType.Decimal:
                        result = (Decimal)holder;
                        return true;
                    case IdentifierType.Single:
                        result = (Single)holder;
                        return true;
                    case IdentifierType.Double:
                        result = (Double)holder;
                        return true;
                }
            }
            catch
            {
            }
            // The base call is given result as an out argument, so it always assigns the final
            // value. This zero is only the starting value on the fallback path.
            result = (SByte)0;
            // This is reached when unboxing fails, when the target type has no case above, or when
            // a conversion throws. The base class decides the outcome.
            return base.TryExplicitCast(value, resultType, out result);
        }

        /// <summary>
        /// Tries to cast the value to the output type, should never cause
        /// an exception or data breach from casting to the destination type.
        /// </summary>
        /// <param name="value">The value to cast.</param>
        /// <param name="result">Outputs the result of the cast.</param>
        /// <returns>True if the cast was successful otherwise false.</returns>
        public override bool TryImplicitCast(object value, out object result)
        {
            // Exceptions from a null value, a malformed string or an out-of-range string are
            // swallowed here, and the base class gets the value next.
            try
            {
                SByte holder = 0;
                // A null value throws NullReferenceException at GetType. It is caught below, so
                // null goes to the base-class fallback.
                switch (OpenIdentifier.GetIdentifierCode(value.GetType()))
                {
                    case IdentifierType.SByte:
                        // Only a value already boxed as a signed byte is accepted without parsing.
                        // Other numeric types go to the base class even when they would fit.
                        result = holder = (SByte)value;
                        return true;
                    case IdentifierType.String:
                        // Parsing uses the current culture and the Integer style. "127" succeeds,
                        // while "128" throws OverflowException and "1.0" throws FormatException,
                        // and both exceptions end in the fallback.
                        result = SByte.Parse((String)value);
                        return true;
                }
            }
            catch
            {
            }
            result = (SByte)0;
            // Strings that cannot be parsed and values of any other type get their outcome from
            // the base class.
            return base.TryImplicitCast(value, out result);
        }

        /// <summary>
        /// Converts the object to SByte.
        /// </summary>
        /// <param name="value">The object to convert.</param>
        /// <returns>SByte object.</returns>
        public override object Parse(string value)
        {
            // This throws ArgumentNullException for null, FormatException for text that is not an
            // integer, and OverflowException outside -128 to 127. It uses the current culture.
            return SByte.Parse(value);
        }

        /// <summary>
        /// Converts the string to SByte.
        /// </summary>
        /// <param name="value">The string being parsed.</param>
        /// <param name="format">The number styles formatting information.</param>
        /// <returns>SByte value of object.</returns>
        public override object Parse(string value, string format)
        {
            // When the format does not map to a number style, parsing uses the default Integer
            // style instead of failing.
            NumberStyles? style = DynamicCast.GetNumberStyle(format);
            if (style.HasValue)
                return SByte.Parse(value, style.Value);
            return SByte.Parse(value);
        }

        /// <summary>
        /// Converts the string to SByte.
        /// </summary>
        /// <param name="value">The string being parsed.</param>
        /// <param name="provider">The formatting methods to use for the conversion.</param>
        /// <returns>SByte value of object.</returns>
        public override object Parse(string value, IFormatProvider provider)
        {
            // The provider controls only the culture symbols, such as the negative sign. The style
            // stays Integer, so thousands separators like "1,000" are rejected.
            return SByte.Parse(value, provider);
        }

        /// <summary>
        /// Converts the string to SByte.
        /// </summary>
        /// <param name="value">The string being parsed.</param>
        /// <param name="format">The number styles formatting information.</param>
        /// <param name="provider">The formatting methods to use for the conversion.</param>
        /// <returns>SByte value of object.</returns>
        public override object Parse(string value, string format, IFormatProvider provider)
        {
            // This follows the same fallback as the two-argument format overload, with the
            // provider applied on both paths.
            NumberStyles? style = DynamicCast.GetNumberStyle(format);
            if (style.HasValue)
                return SByte.Parse(value, style.Value, provider);
            return SByte.Parse(value, provider);
        }

        /// <summary>
        /// Attempts to convert the object to SByte.
        /// </summary>
        /// <param name="value">The object to convert.</param>
        /// <param name="result">Outputs the resulting object.</param>
        /// <returns>True if conversion was successful, otherwise false.</returns>
        public override bool TryParse(string value, out object result)
        {
            SByte T;
            // Parsing uses the current culture and the Integer style. Values outside -128 to 127
            // return false here instead of throwing.
            if (SByte.TryParse(value, out T))
            {
                result = T;
                return true;
            }
            // On failure the output is null, not a boxed zero, so callers must check the return
            // value before using result.
            result = null;
            return false;
        }

        /// <summary>
        /// Attempts to convert the object to SByte.
        /// </summary>
        /// <param name="value">The object to convert.</param>
        /// <param name="format">The number styles formatting information.</param>
        /// <param name="result">Outputs the resulting object.</param>
        /// <returns>True if conversion was successful, otherwise false.</returns>
        public override bool TryParse(string value, string format, out object result)
        {
            // A null provider passed to the framework TryParse means the current culture.
            return TryParse(value, format, null, out result);
        }

        /// <summary>
        /// Attempts to convert the object to SByte.
        /// </summary>
        /// <param name="value">The object to convert.</param>
        /// <param name="provider">The formatting methods to use for the conversion.</param>
        /// <param name="result">Outputs the resulting object.</param>
        /// <returns>True if conversion was successful, otherwise false.</returns>
        public override bool TryParse(string value, IFormatProvider provider, out object result)
        {
            // With no format the style becomes Integer, so this matches the single-argument
            // TryParse apart from the provider.
            return TryParse(value, null, provider, out result);
        }

        /// <summary>
        /// Attempts to convert the object to SByte.
        /// </summary>
        /// <param name="value">The object to convert.</param>
        /// <param name="format">The number styles formatting information.</param>
        /// <param name="provider">The formatting methods to use for the conversion.</param>
        /// <param name="result">Outputs the resulting object.</param>
        /// <returns>True if conversion was successful, otherwise false.</returns>
        public override bool TryParse(string value, string format, IFormatProvider provider, out object result)
        {
            NumberStyles? style = DynamicCast.GetNumberStyle(format);
            SByte T;
            // Integer allows leading and trailing white space and a leading sign only. " -12 "
            // parses, while "0x10" and "1,000" do not unless the format gives a wider style.
            if (SByte.TryParse(value, style ?? NumberStyles.Integer, provider, out T))
            {
                result = T;
                return true;
            }
            result = null;
            return false;
        }

        /// <summary>
        /// Performs a basic operation between two objects.
        /// </summary>
        /// <param name="left">The left object to perform the operation on.</param>
        /// <param name="operation">The operator for the actions.</param>
        /// <param name="right">The right object to perform the operation with.</param>
        /// <returns>The result of the operation between the two objects.</returns>
        public override object PerformOperation(object left, BinaryOperationType operation, object right)
        {
            // This check runs before left is unboxed, so any operation with text on the right goes
            // to the string handler with the operands swapped back into place.
            if (right is String)
                return new StringPrimitive().PerformOperationInverted(right, operation, left);
            // Unboxing throws InvalidCastException unless left is a boxed signed byte. Callers
            // must only send this class values of its own type.
            SByte data = (SByte)left;
            // Each check matches the exact boxed type, so the order of these checks does not
            // change which handler runs.
            if (right is Byte)
                return AgainstByte(data, operation, (Byte)right);
            if (right is Int16)
                return AgainstInt16(data, operation, (Int16)right);
            if (right is Int32)
                return AgainstInt32(data, operation, (Int32)right);
            if (right is Int64)
                return AgainstInt64(data, operation, (Int64)right);
            if (right is Decimal)
                return AgainstDecimal(data, operation, (Decimal)right);
            if (right is Single)
                return AgainstSingle(data, operation, (Single)right);
            if (right is Double)
                return AgainstDouble(data, operation, (Double)right);
            if (right is SByte)
                return AgainstSByte(data, operation, (SByte)right);
            if (right is UInt16)
                return AgainstUInt16(data, operation, (UInt16)right);
            if (right is UInt32)
                return AgainstUInt32(data, operation, (UInt32)right);
            // Anything not matched above, including UInt64 (which has no predefined operator with
            // a signed byte in C#), is converted to a signed byte and handled as a signed byte
            // pair.
            object holder;
            if (DynamicCast.TryOpenCast(right, typeof(SByte), out holder))
                return AgainstSByte(data, operation, (SByte)holder);
            // This is reached only when right cannot be converted to a signed byte, for example a
            // UInt64 above 127.
            throw DynamicOperation.CannotPerform(left, operation, right);
        }

        /// <summary>
        /// Performs an operation against a Byte type.
        /// </summary>
        /// <param name="left">The left operand.</param>
        /// <param name="operation">The operation being performed.</param>
        /// <param name="right">The right operand.</param>
        /// <returns>The result of the operation.</returns>
        private object AgainstByte(SByte left, BinaryOperationType operation, Byte right)
        {
            // Both operands are promoted to Int32 before any operator, so arithmetic results are
            // boxed Int32 and never wrap at 8 bits. For example, 127 + 255 = 382.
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
                    // right is 0. For example, -7 / 2 = -3.
                    return left / right;
                case BinaryOperationType.Remainder:
                    // The remainder takes the sign of left. For example, -7 % 2 = -1, and a right
                    // of 0 throws DivideByZeroException.
                    return left % right;
                case BinaryOperationType.LeftShift:
                    // The shift count is masked to its low five bits because the promoted left is
                    // Int32. For example, 1 << 33 gives 2, not 0.
                    return left << right;
                case BinaryOperationType.RightShift:
                    // The right shift is arithmetic on the sign-extended value. For example, -8 >>
                    // 1 gives -4.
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
                    // The comparison is made on the promoted values, so -1 never equals 255.
                    return left == right;
                case BinaryOperationType.NotEquals:
                    return left != right;
                case BinaryOperationType.LogicalAnd:
                    // The signed byte is sign-extended before masking. For example, -1 & 255 gives
                    // 255 as an Int32.
                    return left & right;
                case BinaryOperationType.LogicalExclusiveOr:
                    return left ^ right;
                case BinaryOperationType.LogicalOr:
                    return left | right;
            }
            throw DynamicOperation.CannotPerform(left, operation, right);
        }

        /// <summary>
        /// Performs an operation against a Int16 type.
        /// </summary>
        /// <param name="left">The left operand.</param>
        /// <param name="operation">The operation being performed.</param>
        /// <param name="right">The right operand.</param>
        /// <returns>The result of the operation.</returns>
        private object AgainstInt16(SByte left, BinaryOperationType operation, Int16 right)
        {
            // Int16 and the signed byte both promote to Int32, so results are Int32. For example,
            // -128 * 32767 = -4194176 fits without overflow.
            switch (operation)
            {
                case BinaryOperationType.Add:
                    return left + right;
                case BinaryOperationType.Subtract:
                    return left - right;
                case BinaryOperationType.Multiply:
                    return left * right;
                case BinaryOperationType.Divide:
                    // A right of 0 throws DivideByZeroException. Truncation is toward zero.
                    return left / right;
                case BinaryOperationType.Remainder:
                    return left % right;
                case BinaryOperationType.LeftShift:
                    // Only the low five bits of the Int16 count are used, so a negative count such
                    // as -1 shifts by 31.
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
                    // Both operands are sign-extended to 32 bits first. For example, -1 & -256
                    // gives -256.
                    return left & right;
                case BinaryOperationType.LogicalExclusiveOr:
                    return left ^ right;
                case BinaryOperationType.LogicalOr:
                    return left | right;
            }
            throw DynamicOperation.CannotPerform(left, operation, right);
        }

        /// <summary>
        /// Performs an operation against a Int32 type.
        /// </summary>
        /// <param name="left">The left operand.</param>
        /// <param name="operation">The operation being performed.</param>
        /// <param name="right">The right operand.</param>
        /// <returns>The result of the operation.</returns>
        private object AgainstInt32(SByte left, BinaryOperationType operation, Int32 right)
        {
            // The arithmetic is Int32. Add and Subtract can exceed the Int32 range only by
            // wrapping in an unchecked context. For example, 127 + Int32.MaxValue wraps to a
            // negative value.
            switch (operation)
            {
                case BinaryOperationType.Add:
                    return left + right;
                case BinaryOperationType.Subtract:
                    return left - right;
                case BinaryOperationType.Multiply:
                    // Int32 multiplication wraps in an unchecked context. For example, 127 *
                    // 20000000 overflows Int32.
                    return left * right;
                case BinaryOperationType.Divide:
                    // Because left is at most 128 in magnitude, this division never hits the
                    // Int32.MinValue / -1 case. Only a right of 0 throws.
                    return left / right;
                case BinaryOperationType.Remainder:
                    return left % right;
                case BinaryOperationType.LeftShift:
                    // The count is masked to its low five bits, so a count of 32 leaves the value
                    // unchanged.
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
        /// Performs an operation against a Int64 type.
        /// </summary>
        /// <param name="left">The left operand.</param>
        /// <param name="operation">The operation being performed.</param>
        /// <param name="right">The right operand.</param>
        /// <returns>The result of the operation.</returns>
        private object AgainstInt64(SByte left, BinaryOperationType operation, Int64 right)
        {
            // The signed byte is widened to Int64, so every result is a boxed Int64 or a bool.
            // Shift operations have no case here and reach the throw below.
            switch (operation)
            {
                case BinaryOperationType.Add:
                    return left + right;
                case BinaryOperationType.Subtract:
                    return left - right;
                case BinaryOperationType.Multiply:
                    return left * right;
                case BinaryOperationType.Divide:
                    // A right of 0 throws DivideByZeroException.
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
                    // The signed byte is sign-extended to 64 bits. For example, -1 & 0xFF gives
                    // 255.
                    return left & right;
                case BinaryOperationType.LogicalExclusiveOr:
                    return left ^ right;
                case BinaryOperationType.LogicalOr:
                    return left | right;
            }
            throw DynamicOperation.CannotPerform(left, operation, right);
        }

        /// <summary>
        /// Performs an operation against a Decimal type.
        /// </summary>
        /// <param name="left">The left operand.</param>
        /// <param name="operation">The operation being performed.</param>
        /// <param name="right">The right operand.</param>
        /// <returns>The result of the operation.</returns>
        private object AgainstDecimal(SByte left, BinaryOperationType operation, Decimal right)
        {
            // The signed byte converts exactly to Decimal. Results are boxed Decimal, and bitwise
            // and shift operations reach the throw below.
            switch (operation)
            {
                case BinaryOperationType.Add:
                    return left + right;
                case BinaryOperationType.Subtract:
                    return left - right;
                case BinaryOperationType.Multiply:
                    return left * right;
                case BinaryOperationType.Divide:
                    // Decimal division by 0 throws DivideByZeroException instead of producing
                    // infinity.
                    return left / right;
                case BinaryOperationType.Remainder:
                    // The Decimal remainder takes the sign of left. For example, -7 % 2.5 = -2.0.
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
        /// Performs an operation against a Single type.
        /// </summary>
        /// <param name="left">The left operand.</param>
        /// <param name="operation">The operation being performed.</param>
        /// <param name="right">The right operand.</param>
        /// <returns>The result of the operation.</returns>
        private object AgainstSingle(SByte left, BinaryOperationType operation, Single right)
        {
            // The arithmetic is done in Single, so results are boxed Single. Division by 0 gives
            // infinity or NaN instead of throwing.
            switch (operation)
            {
                case BinaryOperationType.Add:
                    return left + right;
                case BinaryOperationType.Subtract:
                    return left - right;
                case BinaryOperationType.Multiply:
                    return left * right;
                case BinaryOperationType.Divide:
                    // For example, 1 / 0f gives positive infinity, -1 / 0f gives negative
                    // infinity, and 0 / 0f gives NaN.
                    return left / right;
                case BinaryOperationType.Remainder:
                    // The floating remainder takes the sign of left. For example, -7 % 2.5f = -2,
                    // and x % 0f gives NaN.
                    return left % right;
                // Every ordered comparison with NaN is false, and NotEquals with NaN is true.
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
        /// Performs an operation against a Double type.
        /// </summary>
        /// <param name="left">The left operand.</param>
        /// <param name="operation">The operation being performed.</param>
        /// <param name="right">The right operand.</param>
        /// <returns>The result of the operation.</returns>
        private object AgainstDouble(SByte left, BinaryOperationType operation, Double right)
        {
            // The signed byte widens exactly to Double, and results are boxed Double.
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
                    // A right of 0 gives NaN, not an exception.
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
        /// Performs an operation against a SByte type.
        /// </summary>
        /// <param name="left">The left operand.</param>
        /// <param name="operation">The operation being performed.</param>
        /// <param name="right">The right operand.</param>
        /// <returns>The result of the operation.</returns>
        private object AgainstSByte(SByte left, BinaryOperationType operation, SByte right)
        {
            // Both operands are promoted to Int32, so results are Int32. For example, -128 * -128
            // = 16384 and does not wrap to a signed byte.
            switch (operation)
            {
                case BinaryOperationType.Add:
                    return left + right;
                case BinaryOperationType.Subtract:
                    return left - right;
                case BinaryOperationType.Multiply:
                    return left * right;
                case BinaryOperationType.Divide:
                    // The promoted division does not overflow for -128 / -1, which gives 128. Only
                    // a right of 0 throws.
                    return left / right;
                case BinaryOperationType.Remainder:
                    return left % right;
                case BinaryOperationType.LeftShift:
                    // A negative right is masked to its low five bits. For example, 1 << -1 shifts
                    // by 31.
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
        /// Performs an operation against a UInt16 type.
        /// </summary>
        /// <param name="left">The left operand.</param>
        /// <param name="operation">The operation being performed.</param>
        /// <param name="right">The right operand.</param>
        /// <returns>The result of the operation.</returns>
        private object AgainstUInt16(SByte left, BinaryOperationType operation, UInt16 right)
        {
            // UInt16 and the signed byte both promote to Int32, so results are signed. For
            // example, -1 - 65535 = -65536.
            switch (operation)
            {
                case BinaryOperationType.Add:
                    return left + right;
                case BinaryOperationType.Subtract:
                    return left - right;
                case BinaryOperationType.Multiply:
                    return left * right;
                case BinaryOperationType.Divide:
                    // A right of 0 throws DivideByZeroException.
                    return left / right;
                case BinaryOperationType.Remainder:
                    return left % right;
                case BinaryOperationType.LeftShift:
                    // The UInt16 count is masked to its low five bits, so 65535 shifts by 31.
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
                    // The signed byte is sign-extended before masking. For example, -1 & 65535
                    // gives 65535 as an Int32.
                    return left & right;
                case BinaryOperationType.LogicalExclusiveOr:
                    return left ^ right;
                case BinaryOperationType.LogicalOr:
                    return (UInt16)left | right;
            }
            throw DynamicOperation.CannotPerform(left, operation, right);
        }

        /// <summary>
        /// Performs an operation against a UInt32 type.
        /// </summary>
        /// <param name="left">The left operand.</param>
        /// <param name="operation">The operation being performed.</param>
        /// <param name="right">The right operand.</param>
        /// <returns>The result of the operation.</returns>
        private object AgainstUInt32(SByte left, BinaryOperationType operation, UInt32 right)
        {
            // A signed byte and a UInt32 both promote to Int64 in C#, so results are Int64 and
            // cannot wrap. For example, -1 - 4294967295 = -4294967296. Shifts reach the throw
            // below.
            switch (operation)
            {
                case BinaryOperationType.Add:
                    return left + right;
                case BinaryOperationType.Subtract:
                    return left - right;
                case BinaryOperationType.Multiply:
                    return left * right;
                case BinaryOperationType.Divide:
                    // A right of 0 throws DivideByZeroException. For example, -7 / 2u = -3 as an
                    // Int64.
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
                    // The signed byte is sign-extended to 64 bits. For example, -1 & 4294967295u
                    // gives 4294967295.
                    return left & right;
                case BinaryOperationType.LogicalExclusiveOr:
                    return left ^ right;
                case BinaryOperationType.LogicalOr:
                    return (UInt32)left | right;
            }
            throw DynamicOperation.CannotPerform(left, operation, right);
        }

        #endregion
    }
}
