using System;
using System.Globalization;
using System.Reflection;

namespace Enterprise.Reflection
{
    /// <summary>
    /// Provides method information for best casting an object to type Single.
    /// </summary>
    public class SinglePrimitive : PrimitiveCast
    {
        #region Variables

        /// <summary>
        /// The two fields are set once per instance and only read back through TypeBase and
        /// TypeDetail.
        /// </summary>
        private Type _baseType = typeof(Single);
        private TypeInfo _typeInfo = typeof(Single).GetTypeInfo();

        #endregion

        #region Properties

        /// <summary>
        /// Provides the type reference for Single.
        /// </summary>
        public override Type TypeBase
        {
            get { return _baseType; }
        }

        /// <summary>
        /// Provides detailed type information for Single.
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
            // Any exception inside this block is swallowed, and the request goes to the base class
            // instead of failing.
            try
            {
                // Unboxing needs a boxed Single. A boxed Double or Int32 throws
                // InvalidCastException here and is handled by the base class.
                Single holder = (Single)value;
                switch (OpenIdentifier.GetIdentifierCode(resultType))
                {
                    case IdentifierType.String:
                        // The text uses the current culture, so 1.5f can appear as "1,5" under
                        // some cultures.
                        result = holder.ToString();
                        return true;
                    case IdentifierType.Byte:
                        // Conversions to integer types truncate toward zero, so 2.9f becomes 2 and
                        // -2.9f becomes -2. Out-of-range values, infinity and NaN give unspecified
                        // results in an unchecked context.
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
                    case IdentifierType.UInt16:
                        result = (UInt16)holder;
                        return true;
                    case IdentifierType.UInt32:
                        result = (UInt32)holder;
                        return true;
                    case IdentifierType.UInt64:
                        result = (UInt64)holder;
                        return true;
                    case IdentifierType.SByte:
                        result = (SByte)holder;
                        return true;
                    case IdentifierType.Decimal:
                        // The Decimal conversion throws OverflowException for NaN, infinity or
                        // magnitudes above Decimal's range. That exception is caught, so those
                        // values fall back to the base class.
                        result = (Decimal)holder;
                        return true;
                    case IdentifierType.Single:
                        // The cast here does nothing because holder is already Single. The value
                        // comes back unchanged.
                        result = (Single)holder;
                        return true;
                    case IdentifierType.Double:
                        // Widening to Double is exact but keeps Single's rounding. For example,
                        // 0.1f becomes 0.100000001490116.
                        result = (Double)holder;
                        return true;
                }
            }
            catch
            {
            }
            // The base call gives result as an out argument and always sets the final value. This
            // zero is only the starting value on the fallback path.
            result = 0.0f;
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
            // Exceptions from a null value or from malformed or overflowing text are swallowed
            // here, and the value goes to the base class.
            try
            {
                Single holder = 0.0f;
                // A null value throws at GetType and goes to the base-class fallback.
                switch (OpenIdentifier.GetIdentifierCode(value.GetType()))
                {
                    case IdentifierType.String:
                        // Parsing uses the current culture. "1.5" reads as one and a half only
                        // where the period is the decimal separator.
                        result = Single.Parse((String)value);
                        return true;
                    case IdentifierType.Byte:
                        // Each unboxing matches the type code, so it cannot throw. The value is
                        // assigned through holder so it is converted to Single before boxing.
                        result = holder = (Byte)value;
                        return true;
                    case IdentifierType.Int16:
                        result = holder = (Int16)value;
                        return true;
                    case IdentifierType.Int32:
                        // Int32 values above 2^24 may round. For example, 16777217 becomes
                        // 16777216.
                        result = holder = (Int32)value;
                        return true;
                    case IdentifierType.Int64:
                        // Int64 and UInt64 values keep only about seven significant digits. For
                        // example, 9007199254740993 rounds to a nearby power-of-two-spaced value.
                        result = holder = (Int64)value;
                        return true;
                    case IdentifierType.UInt16:
                        result = holder = (UInt16)value;
                        return true;
                    case IdentifierType.UInt32:
                        result = holder = (UInt32)value;
                        return true;
                    case IdentifierType.UInt64:
                        result = holder = (UInt64)value;
                        return true;
                    case IdentifierType.SByte:
                        result = holder = (SByte)value;
                        return true;
                    case IdentifierType.Single:
                        // Decimal and Double have no case here because converting them to Single
                        // narrows, so they are left to the base class.
                        result = (Single)value;
                        return true;
                }
            }
            catch
            {
            }
            result = 0.0f;
            return base.TryImplicitCast(value, out result);
        }

        /// <summary>
        /// Converts the object to Single.
        /// </summary>
        /// <param name="value">The object to convert.</param>
        /// <returns>Single object.</returns>
        public override object Parse(string value)
        {
            // This uses the current culture and the Float plus AllowThousands style. It throws on
            // null or malformed text, so a value such as "abc" throws FormatException.
            return Single.Parse(value);
        }

        /// <summary>
        /// Converts the string to Single.
        /// </summary>
        /// <param name="value">The string being parsed.</param>
        /// <param name="format">The number styles formatting information.</param>
        /// <returns>Single value of object.</returns>
        public override object Parse(string value, string format)
        {
            // When the format does not map to a number style, parsing uses the default style
            // instead of failing.
            NumberStyles? style = DynamicCast.GetNumberStyle(format);
            if (style.HasValue)
                return Single.Parse(value, style.Value);
            return Single.Parse(value);
        }

        /// <summary>
        /// Converts the string to Single.
        /// </summary>
        /// <param name="value">The string being parsed.</param>
        /// <param name="provider">The formatting methods to use for the conversion.</param>
        /// <returns>Single value of object.</returns>
        public override object Parse(string value, IFormatProvider provider)
        {
            // The provider changes only culture symbols. The style stays the default, which allows
            // thousands separators and exponents.
            return Single.Parse(value, provider);
        }

        /// <summary>
        /// Converts the string to Single.
        /// </summary>
        /// <param name="value">The string being parsed.</param>
        /// <param name="format">The number styles formatting information.</param>
        /// <param name="provider">The formatting methods to use for the conversion.</param>
        /// <returns>Single value of object.</returns>
        public override object Parse(string value, string format, IFormatProvider provider)
        {
            // This follows the same fallback as the two-argument format overload, with the
            // provider applied on both paths.
            NumberStyles? style = DynamicCast.GetNumberStyle(format);
            if (style.HasValue)
                return Single.Parse(value, style.Value, provider);
            return Single.Parse(value, provider);
        }

        /// <summary>
        /// Attempts to convert the object to Single.
        /// </summary>
        /// <param name="value">The object to convert.</param>
        /// <param name="result">Outputs the resulting object.</param>
        /// <returns>True if conversion was successful, otherwise false.</returns>
        public override bool TryParse(string value, out object result)
        {
            Single T;
            // Parsing uses the current culture and the default style. On failure the output is
            // null, not a boxed zero.
            if (Single.TryParse(value, out T))
            {
                result = T;
                return true;
            }
            result = null;
            return false;
        }

        /// <summary>
        /// Attempts to convert the object to Single.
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
        /// Attempts to convert the object to Single.
        /// </summary>
        /// <param name="value">The object to convert.</param>
        /// <param name="provider">The formatting methods to use for the conversion.</param>
        /// <param name="result">Outputs the resulting object.</param>
        /// <returns>True if conversion was successful, otherwise false.</returns>
        public override bool TryParse(string value, IFormatProvider provider, out object result)
        {
            // With no format, the explicit default style below applies. It is the same style the
            // single-argument TryParse uses.
            return TryParse(value, null, provider, out result);
        }

        /// <summary>
        /// Attempts to convert the object to Single.
        /// </summary>
        /// <param name="value">The object to convert.</param>
        /// <param name="format">The number styles formatting information.</param>
        /// <param name="provider">The formatting methods to use for the conversion.</param>
        /// <param name="result">Outputs the resulting object.</param>
        /// <returns>True if conversion was successful, otherwise false.</returns>
        public override bool TryParse(string value, string format, IFormatProvider provider, out object result)
        {
            NumberStyles? style = DynamicCast.GetNumberStyle(format);
            Single T;
            // This flag set is Float plus AllowThousands, so " -1,234.5e2 " parses. Hexadecimal
            // and currency text only parse if the format supplies a style that allows them.
            if (Single.TryParse(value, style ?? (NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent | NumberStyles.AllowLeadingSign | NumberStyles.AllowLeadingWhite | NumberStyles.AllowThousands | NumberStyles.AllowTrailingWhite), provider, out T))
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
            // to the string handler with the operands swapped back.
            if (right is String)
                return new StringPrimitive().PerformOperationInverted(right, operation, left);
            // Unboxing throws InvalidCastException unless left is a boxed Single.
            Single data = (Single)left;
            // Each check matches the exact boxed type, so the order does not change which handler
            // runs. Decimal has no check because C# defines no operator between Single and
            // Decimal.
            if (right is Byte)
                return AgainstByte(data, operation, (Byte)right);
            if (right is Int16)
                return AgainstInt16(data, operation, (Int16)right);
            if (right is Int32)
                return AgainstInt32(data, operation, (Int32)right);
            if (right is Int64)
                return AgainstInt64(data, operation, (Int64)right);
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
            if (right is UInt64)
                return AgainstUInt64(data, operation, (UInt64)right);
            // Unmatched types, Decimal included, are converted to Single and handled as a Single
            // pair. Precision beyond about seven digits is lost.
            object holder;
            if (DynamicCast.TryOpenCast(right, typeof(Single), out holder))
                return AgainstSingle(data, operation, (Single)holder);
            // This is reached only when right cannot be converted to Single.
            throw DynamicOperation.CannotPerform(left, operation, right);
        }

        /// <summary>
        /// Performs an operation against a Byte type.
        /// </summary>
        /// <param name="left">The left operand.</param>
        /// <param name="operation">The operation being performed.</param>
        /// <param name="right">The right operand.</param>
        /// <returns>The result of the operation.</returns>
        private object AgainstByte(Single left, BinaryOperationType operation, Byte right)
        {
            // The Byte is widened to Single, and results are boxed Single or bool. Bitwise and
            // shift operations have no floating meaning here and reach the throw below.
            switch (operation)
            {
                case BinaryOperationType.Add:
                    return left + right;
                case BinaryOperationType.Subtract:
                    return left - right;
                case BinaryOperationType.Multiply:
                    return left * right;
                case BinaryOperationType.Divide:
                    // Division by 0 gives infinity or NaN instead of throwing.
                    return left / right;
                case BinaryOperationType.Remainder:
                    // The remainder takes the sign of left. For example, -5.5f % 2 = -1.5.
                    return left % right;
                // Every ordered comparison involving NaN is false.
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
        /// Performs an operation against a Int16 type.
        /// </summary>
        /// <param name="left">The left operand.</param>
        /// <param name="operation">The operation being performed.</param>
        /// <param name="right">The right operand.</param>
        /// <returns>The result of the operation.</returns>
        private object AgainstInt16(Single left, BinaryOperationType operation, Int16 right)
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
        /// Performs an operation against a Int32 type.
        /// </summary>
        /// <param name="left">The left operand.</param>
        /// <param name="operation">The operation being performed.</param>
        /// <param name="right">The right operand.</param>
        /// <returns>The result of the operation.</returns>
        private object AgainstInt32(Single left, BinaryOperationType operation, Int32 right)
        {
            // The Int32 is converted to Single before the operation. For example, 0f + 16777217
            // gives 16777216.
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
        /// Performs an operation against a Int64 type.
        /// </summary>
        /// <param name="left">The left operand.</param>
        /// <param name="operation">The operation being performed.</param>
        /// <param name="right">The right operand.</param>
        /// <returns>The result of the operation.</returns>
        private object AgainstInt64(Single left, BinaryOperationType operation, Int64 right)
        {
            // Int64 right values lose precision when converted to Single, so Equals can be true
            // for two distinct integers near 2^63.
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
        /// Performs an operation against a Single type.
        /// </summary>
        /// <param name="left">The left operand.</param>
        /// <param name="operation">The operation being performed.</param>
        /// <param name="right">The right operand.</param>
        /// <returns>The result of the operation.</returns>
        private object AgainstSingle(Single left, BinaryOperationType operation, Single right)
        {
            // This handler also receives every value that TryOpenCast converted to Single.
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
                    // NaN is never equal to itself, so Equals on two NaN values is false and
                    // NotEquals is true.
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
        private object AgainstDouble(Single left, BinaryOperationType operation, Double right)
        {
            // The Single is widened to Double and the arithmetic is done in Double, so results are
            // boxed Double and not rounded back to Single.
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
                    // Because 0.1f widens to 0.100000001490116, comparing it with the Double 0.1
                    // gives false.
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
        private object AgainstSByte(Single left, BinaryOperationType operation, SByte right)
        {
            // The signed byte converts exactly to Single. Division by 0 gives infinity or NaN.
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
        /// Performs an operation against a UInt16 type.
        /// </summary>
        /// <param name="left">The left operand.</param>
        /// <param name="operation">The operation being performed.</param>
        /// <param name="right">The right operand.</param>
        /// <returns>The result of the operation.</returns>
        private object AgainstUInt16(Single left, BinaryOperationType operation, UInt16 right)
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
        /// Performs an operation against a UInt32 type.
        /// </summary>
        /// <param name="left">The left operand.</param>
        /// <param name="operation">The operation being performed.</param>
        /// <param name="right">The right operand.</param>
        /// <returns>The result of the operation.</returns>
        private object AgainstUInt32(Single left, BinaryOperationType operation, UInt32 right)
        {
            // UInt32 values above 2^24 round when converted to Single. For example, 4294967295
            // becomes 4294967296.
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
        /// Performs an operation against a UInt64 type.
        /// </summary>
        /// <param name="left">The left operand.</param>
        /// <param name="operation">The operation being performed.</param>
        /// <param name="right">The right operand.</param>
        /// <returns>The result of the operation.</returns>
        private object AgainstUInt64(Single left, BinaryOperationType operation, UInt64 right)
        {
            // C# allows Single with UInt64 through implicit conversion to Single. Large values
            // round, so 18446744073709551615 becomes about 1.8446744E+19.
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

        #endregion
    }
}
