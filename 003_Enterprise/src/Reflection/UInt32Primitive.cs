using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Enterprise.Reflection
#pragma warning restore RS0016 // Add public types and members to the declared API
{
    /// <summary>
    /// Manages the portable runtime reflection primitive for <b>System.UInt32</b>.
    /// <para><see cref="Type"/>: <see cref="System.UInt32"/></para>
    /// <para>Identifier[<see cref="uint"/>]: <see cref="IdentifierType.UInt32"/></para>
    /// </summary>
    public class UInt32Primitive : PrimitiveCast
    {
        /// <summary>
        /// Type member for <see cref="TypeBase"/>.
        /// </summary>
        private Type _baseType = typeof(uint);

        /// <summary>
        /// Type member for <see cref="TypeDetail"/>.
        /// </summary>
        private TypeInfo _typeInfo = typeof(uint).GetTypeInfo();

        /// <summary>
        /// Gets the underlying type of the current primitive wrapper type.
        /// </summary>
        public override Type TypeBase { get { return this._baseType; } }

        /// <summary>
        /// Gets the reflection type details of the current primitive wrapper type.
        /// </summary>
        public override TypeInfo TypeDetail { get { return this._typeInfo; } }

        /// <summary>
        /// Gets a value indicating whether the current primitive can be parsed using any of the available 
        /// parse methods: 
        /// <para><see cref="PrimitiveCast.Parse(string)"/>: string</para>
        /// <para><see cref="PrimitiveCast.Parse(string, IFormatProvider)"/>: string, IFormatProvider</para>
        /// <para><see cref="PrimitiveCast.Parse(string, string)"/>: string, string</para>
        /// <para><see cref="PrimitiveCast.Parse(string, string, IFormatProvider)"/>: string, string, IFormatProvider</para>
        /// <para><see cref="PrimitiveCast.TryParse(string, out object)"/>: string, out object</para>
        /// <para><see cref="PrimitiveCast.TryParse(string, IFormatProvider, out object)"/>: string, IFormatProvider, out object</para>
        /// <para><see cref="PrimitiveCast.TryParse(string, string, out object)"/>: string, string, object</para>
        /// <para><see cref="PrimitiveCast.TryParse(string, string, IFormatProvider, out object)"/>: string, string, IFormatProvider, out object</para>
        /// </summary>
        public override bool IsParsable { get { return true; } }

        /// <summary>
        /// Attempts to execute an explicit cast of the given value from the current underlying type to the 
        /// given <see cref="Type"/> and returns a value indicting if the cast succeeded as well as 
        /// returning the <paramref name="result"/> value of the cast.
        /// </summary>
        /// <param name="value">
        /// The value to be cast from its current type to the given <paramref name="resultType"/>.
        /// <para>If conversion succeeds: returns true.</para>
        /// <para>If conversion fails: returns false.</para>
        /// </param>
        /// <param name="resultType">Type of conversion..</param>
        /// <param name="result">Result of conversion attempt.</param>
        public override bool TryExplicitCast(object value, Type resultType, out object result)
        {
            try
            {
                // Unboxing requires value to be a boxed uint exactly. A boxed int, any other type,
                // or null throws, and the empty catch sends control to the base class fallback.
                var original = (uint)value;
                // These casts run unchecked unless the project enables overflow checking. In that
                // case out-of-range values wrap rather than fail: (byte)300u gives 44,
                // (int)4294967295u gives -1, and (sbyte)200u gives -56.
                switch (OpenIdentifier.GetIdentifierCode(resultType))
                {
                    case IdentifierType.String: result = original.ToString(); return true;
                    case IdentifierType.Byte: result = (byte)original; return true;
                    case IdentifierType.Int16: result = (short)original; return true;
                    case IdentifierType.Int32: result = (int)original; return true;
                    case IdentifierType.Int64: result = (long)original; return true;
                    case IdentifierType.UInt16: result = (ushort)original; return true;
                    case IdentifierType.UInt32: result = original; return true;
                    case IdentifierType.UInt64: result = (ulong)original; return true;
                    case IdentifierType.SByte: result = (sbyte)original; return true;
                    case IdentifierType.Decimal: result = (decimal)original; return true;
                    // A float holds only 24 bits of mantissa, so large values round. For example,
                    // 16777217u becomes 16777216f.
                    case IdentifierType.Single: result = (float)original; return true;
                    case IdentifierType.Double: result = (double)original; return true;
                    // Any target type not listed here falls through to the base class attempt
                    // below.
                    default: break;
                }
            }
            catch { }

            // The out parameter must be assigned before the base call. The base call then
            // overwrites it with its own result.
            result = (uint)0;
            return base.TryExplicitCast(value, resultType, out result);
        }

        /// <summary>
        /// Attempts to execute an implicit cast of the given value from the current underlying 
        /// type to the given <see cref="Type"/> and returns a value indicting if the cast succeeded 
        /// as well as returning the <paramref name="result"/> value of the cast.
        /// </summary>
        /// <param name="value">
        /// The value to be cast from its current type.
        /// <para>If conversion succeeds: returns true.</para>
        /// <para>If conversion fails: returns false.</para>
        /// </param>
        /// <param name="result">Result of conversion attempt.</param>
        public override bool TryImplicitCast(object value, out object result)
        {
            try
            {
                uint original = default(uint);
                // A null value throws at GetType. The empty catch absorbs that and the method
                // falls back to the base class.
                switch (OpenIdentifier.GetIdentifierCode(value.GetType()))
                {
                    case IdentifierType.Byte: var byteVal = (byte)value; original = byteVal; result = (uint)byteVal; return true;
                    // Text is parsed with the current culture and default integer style. Text that
                    // is malformed or out of range, such as "-1" or "4294967296", throws and is
                    // passed to the base class through the catch.
                    case IdentifierType.String: result = uint.Parse((string)value); return true;
                    case IdentifierType.UInt16: var uInt16Val = (ushort)value; original = uInt16Val; result = (uint)uInt16Val; return true;
                    // Only types that widen to uint without loss appear here. Signed and wider
                    // types are left to the base class.
                    case IdentifierType.UInt32: result = (uint)value; return true;
                    default: break;
                }
            }
            catch { }

            // The out parameter must be assigned before the base call, which replaces it.
            result = (uint)0;
            return base.TryImplicitCast(value, out result);
        }

        /// <summary>
        /// Parses the given <see cref="System.String"/> value of a number as a <see cref="System.UInt32"/> 
        /// using its <see cref="System.UInt32.Parse(string)"/> method, and returns the result as an object.
        /// </summary>
        /// <param name="value">The number string to be parsed.</param>
        /// <exception cref="System.ArgumentException"></exception>
        /// <exception cref="System.FormatException"></exception>
        /// <exception cref="System.OverflowException"></exception>
        public override object Parse(string value)
        {
            // This throws on null, on malformed text, or on values outside 0 to 4294967295. It
            // does not return a failure value.
            return uint.Parse(value);
        }

        /// <summary>
        /// Parses the given <see cref="System.String"/> value of a number as a <see cref="System.UInt32"/> 
        /// using the given <see cref="System.String"/> <paramref name="format"/>, by using its 
        /// <see cref="System.UInt32.Parse(string, NumberStyles)"/> method, and returns the result as an object.
        /// </summary>
        /// <param name="value">The number string to be parsed.</param>
        /// <param name="format">String format used to identify the <see cref="NumberStyles"/> to parse with.</param>
        /// <exception cref="System.ArgumentException"></exception>
        /// <exception cref="System.FormatException"></exception>
        /// <exception cref="System.OverflowException"></exception>
        public override object Parse(string value, string format)
        {
            // The format string is resolved to a NumberStyles value. When no style is found, the
            // plain overload is used instead of a default style.
            var style = DynamicCast.GetNumberStyle(format);
            // With no style resolved, parsing uses the current culture and integer style.
            return style.HasValue ? uint.Parse(value, style.Value) : uint.Parse(value);
        }
        
        /// <summary>
        /// Parses the given <see cref="System.String"/> value of a number as a <see cref="System.UInt32"/> 
        /// using the given <see cref="IFormatProvider"/> <paramref name="provider"/>, by using its 
        /// <see cref="System.UInt32.Parse(string, IFormatProvider)"/> method, and returns the result as an object.
        /// </summary>
        /// <param name="value">The number string to be parsed.</param>
        /// <param name="provider">The format provider used to convert the string value.</param>
        /// <exception cref="System.ArgumentException"></exception>
        /// <exception cref="System.FormatException"></exception>
        /// <exception cref="System.OverflowException"></exception>
        public override object Parse(string value, IFormatProvider provider)
        {
            // A null provider makes the parse use the current culture.
            return uint.Parse(value, provider);
        }

        /// <summary>
        /// Parses the given <see cref="System.String"/> value of a number as a <see cref="System.UInt32"/> 
        /// using the given <see cref="System.String"/> <paramref name="format"/> and <see cref="IFormatProvider"/> 
        /// <paramref name="provider"/>, by using its <see cref="System.UInt32.Parse(string, NumberStyles, IFormatProvider)"/>
        /// method, and returns the result as an object.
        /// </summary>
        /// <param name="value">The number string to be parsed.</param>
        /// <param name="format">String format used to identify the <see cref="NumberStyles"/> to parse with.</param>
        /// <param name="provider">The format provider used to convert the string value.</param>
        /// <exception cref="System.ArgumentException"></exception>
        /// <exception cref="System.FormatException"></exception>
        /// <exception cref="System.OverflowException"></exception>
        public override object Parse(string value, string format, IFormatProvider provider)
        {
            var style = DynamicCast.GetNumberStyle(format);
            // When the style resolves to nothing, only the provider is passed, so the framework's
            // default integer style applies.
            return style.HasValue ? uint.Parse(value, style.Value, provider) : uint.Parse(value, provider);
        }

        /// <summary>
        /// Attempts to parse the given <paramref name="value"/> as a <see cref="System.UInt32"/> using its 
        /// <see cref="System.UInt32.TryParse(string, out uint)"/> method whilst returning a value indicating 
        /// whether the parse succeeded and also returning the <paramref name="result"/> of the parse attempt.
        /// </summary>
        /// <param name="value">The number string to be parsed.</param>
        /// <param name="result">The result of the parse attempt.</param>
        public override bool TryParse(string value, out object result)
        {
            uint outResult;
            // This uses the current culture and integer style. Null, empty or out-of-range text
            // returns false instead of throwing.
            if (uint.TryParse(value, out outResult))
            {
                result = outResult;
                return true;
            }

            // On failure result is null, not zero. Callers must check the return value before
            // unboxing.
            result = null;
            return false;
        }

        /// <summary>
        /// Attempts to parse the given <paramref name="value"/> as a <see cref="System.UInt32"/> using the
        /// given <see cref="System.String"/> <paramref name="format"/> with its 
        /// <see cref="System.UInt32.TryParse(string, NumberStyles, IFormatProvider, out uint)"/> method 
        /// whilst returning a value indicating whether the parse succeeded and also returning the 
        /// <paramref name="result"/> of the parse attempt.
        /// </summary>
        /// <param name="value">The number string to be parsed.</param>
        /// <param name="format">String format used to identify the <see cref="NumberStyles"/> to parse with.</param>
        /// <param name="result">The result of the parse attempt.</param>
        public override bool TryParse(string value, string format, out object result)
        {
            // A null provider is forwarded, so the current culture applies.
            return this.TryParse(value, format, null, out result);
        }

        /// <summary>
        /// Attempts to parse the given <paramref name="value"/> as a <see cref="System.UInt32"/> using the
        /// given <see cref="IFormatProvider"/> <paramref name="provider"/> with its 
        /// <see cref="System.UInt32.TryParse(string, NumberStyles, IFormatProvider, out uint)"/> method 
        /// whilst returning a value indicating whether the parse succeeded and also returning the 
        /// <paramref name="result"/> of the parse attempt.
        /// </summary>
        /// <param name="value">The number string to be parsed.</param>
        /// <param name="provider">The format provider used to convert the string value.</param>
        /// <param name="result">The result of the parse attempt.</param>
        public override bool TryParse(string value, IFormatProvider provider, out object result)
        {
            // A null format is forwarded. If the style lookup yields nothing for it, parsing falls
            // back to NumberStyles.Integer.
            return this.TryParse(value, null, provider, out result);
        }

        /// <summary>
        /// Attempts to parse the given <paramref name="value"/> as a <see cref="System.UInt32"/> using the
        /// given <see cref="System.String"/> <paramref name="format"/> and <see cref="IFormatProvider"/> 
        /// <paramref name="provider"/> with its 
        /// <see cref="System.UInt32.TryParse(string, NumberStyles, IFormatProvider, out uint)"/> method 
        /// whilst returning a value indicating whether the parse succeeded and also returning the 
        /// <paramref name="result"/> of the parse attempt.
        /// </summary>
        /// <param name="value">The number string to be parsed.</param>
        /// <param name="format">String format used to identify the <see cref="NumberStyles"/> to parse with.</param>
        /// <param name="provider">The format provider used to convert the string value.</param>
        /// <param name="result">The result of the parse attempt.</param>
        public override bool TryParse(string value, string format, IFormatProvider provider, out object result)
        {
            // Unlike Parse, an unresolved style here becomes NumberStyles.Integer explicitly,
            // because TryParse has no overload that takes only a provider.
            var style = DynamicCast.GetNumberStyle(format);

            uint outResult;
            // NumberStyles.Integer allows surrounding white space and a leading sign. A leading
            // "-" still fails unless the value is zero.
            if (uint.TryParse(value, style.GetValueOrDefault(NumberStyles.Integer), provider, out outResult))
            {
                result = outResult;
                return true;
            }

            result = null;
            return false;
        }
        
        /// <summary>
        /// Performs a <see cref="System.UInt32"/> operation given the left operand and right operand 
        /// given. Depending on the <see cref="Type"/> of <paramref name="right"/>, the operation will fall 
        /// back into a secondary operation method in the form of <b>AgainstT</b>. If the operation is not 
        /// supported or performable, a <see cref="System.ArgumentOutOfRangeException"/> will be thrown.
        /// </summary>
        /// <param name="left">The operand on the left side stored in object form.</param>
        /// <param name="operation"> 
        /// <see cref="BinaryOperationType"/> that represents the operation to be performed as 
        /// shallow object casting type.
        /// </param>
        /// <param name="right">The operand on the right side stored in object form.</param>
        /// <exception cref="System.ArgumentOutOfRangeException"></exception>
        public override object PerformOperation(object left, BinaryOperationType operation, object right)
        {
            // String operands are checked before left is unboxed, so text is handed to
            // StringPrimitive with the operands swapped into its inverted entry point.
            if (right is string)
                return new StringPrimitive().PerformOperationInverted(right, operation, left);

            // This unboxing only succeeds when left is a boxed uint. Any other boxed type, or
            // null, throws here rather than being converted first.
            var lft = (uint)left;

            if (right is byte)
                return this.AgainstByte(lft, operation, (byte)right);
            else if (right is short)
                return this.AgainstInt16(lft, operation, (short)right);
            else if (right is int)
                return this.AgainstInt32(lft, operation, (int)right);
            else if (right is long)
                return this.AgainstInt64(lft, operation, (long)right);
            else if (right is decimal)
                return this.AgainstDecimal(lft, operation, (decimal)right);
            else if (right is float)
                return this.AgainstSingle(lft, operation, (float)right);
            else if (right is double)
                return this.AgainstDouble(lft, operation, (double)right);
            else if (right is sbyte)
                return this.AgainstSByte(lft, operation, (sbyte)right);
            else if (right is ushort)
                return this.AgainstUInt16(lft, operation, (ushort)right);
            else if (right is uint)
                return this.AgainstUInt32(lft, operation, (uint)right);
            else if (right is ulong)
                return this.AgainstUInt64(lft, operation, (ulong)right);
            else if (DynamicCast.TryOpenCast(right, typeof(System.UInt32), out object casted))
                return this.AgainstUInt32(lft, operation, (uint)casted);

            // This point is reached only when right is not a string, not one of the listed numeric
            // types, and cannot be converted to a uint.
            throw DynamicOperation.CannotPerform(left, operation, right);
        }
        
        /// <summary>
        /// Performs a <see cref="System.UInt32"/> operation given the left operand and right operand 
        /// given. If the operation is not supported or performable, a performative 
        /// <see cref="System.ArgumentOutOfRangeException"/> will be thrown.
        /// </summary>
        /// <param name="left">The operand on the left side.</param>
        /// <param name="operation"> 
        /// <see cref="BinaryOperationType"/> that represents the operation to be performed as 
        /// shallow object casting type.
        /// </param>
        /// <param name="right">The operand on the right side.</param>
        /// <exception cref="System.ArgumentOutOfRangeException"></exception>
        private object AgainstByte(uint left, BinaryOperationType operation, byte right)
        {
            // Both operands are unsigned, so every arithmetic result is a uint and wraps on
            // overflow in an unchecked context: 0u - 1 gives 4294967295, and 4294967295u + 1 gives
            // 0. Dividing or taking a remainder by zero throws DivideByZeroException, which is not
            // caught here.
            switch (operation)
            {
                case BinaryOperationType.Add: return left + right;
                case BinaryOperationType.Subtract: return left - right;
                case BinaryOperationType.Multiply: return left * right;
                case BinaryOperationType.Divide: return left / right;
                case BinaryOperationType.Remainder: return left % right;
                // Only the low 5 bits of the shift count are used, so 1u << 33 gives 2.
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
                default: throw DynamicOperation.CannotPerform(left, operation, right);
            }
        }
        
        /// <summary>
        /// Performs a <see cref="System.UInt32"/> operation given the left operand and right operand 
        /// given. If the operation is not supported or performable, a performative 
        /// <see cref="System.ArgumentOutOfRangeException"/> will be thrown.
        /// </summary>
        /// <param name="left">The operand on the left side.</param>
        /// <param name="operation"> 
        /// <see cref="BinaryOperationType"/> that represents the operation to be performed as 
        /// shallow object casting type.
        /// </param>
        /// <param name="right">The operand on the right side.</param>
        /// <exception cref="System.ArgumentOutOfRangeException"></exception>
        private object AgainstInt16(uint left, BinaryOperationType operation, short right)
        {
            // A uint and a short are both promoted to long, so arithmetic, And and Xor results
            // come back boxed as long rather than uint. For example, 5u - 7 gives -2L.
            switch (operation)
            {
                case BinaryOperationType.Add: return left + right;
                case BinaryOperationType.Subtract: return left - right;
                case BinaryOperationType.Multiply: return left * right;
                case BinaryOperationType.Divide: return left / right;
                case BinaryOperationType.Remainder: return left % right;
                // The shift count converts to int and only its low 5 bits are used. The result
                // stays uint, so a count of -1 shifts by 31.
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
                // The cast keeps Or as a uint result. In an unchecked context a negative right
                // operand sign-extends, so 0u | (short)-1 gives 4294967295.
                case BinaryOperationType.LogicalOr: return left | (uint)right;
                default: throw DynamicOperation.CannotPerform(left, operation, right);
            }
        }
        
        /// <summary>
        /// Performs a <see cref="System.UInt32"/> operation given the left operand and right operand 
        /// given. If the operation is not supported or performable, a performative 
        /// <see cref="System.ArgumentOutOfRangeException"/> will be thrown.
        /// </summary>
        /// <param name="left">The operand on the left side.</param>
        /// <param name="operation"> 
        /// <see cref="BinaryOperationType"/> that represents the operation to be performed as 
        /// shallow object casting type.
        /// </param>
        /// <param name="right">The operand on the right side.</param>
        /// <exception cref="System.ArgumentOutOfRangeException"></exception>
        private object AgainstInt32(uint left, BinaryOperationType operation, int right)
        {
            // A uint and an int are both promoted to long, so arithmetic, And and Xor results are
            // long. This avoids wrapping: 3u - 5 gives -2L.
            switch (operation)
            {
                case BinaryOperationType.Add: return left + right;
                case BinaryOperationType.Subtract: return left - right;
                case BinaryOperationType.Multiply: return left * right;
                case BinaryOperationType.Divide: return left / right;
                case BinaryOperationType.Remainder: return left % right;
                // The shift count takes its low 5 bits, so 1u << 32 gives 1.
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
                // Casting right to uint keeps Or a uint. A right operand of -1 becomes 4294967295.
                case BinaryOperationType.LogicalOr: return left | (uint)right;
                default: throw DynamicOperation.CannotPerform(left, operation, right);
            }
        }
        
        /// <summary>
        /// Performs a <see cref="System.UInt32"/> operation given the left operand and right operand 
        /// given. If the operation is not supported or performable, a performative 
        /// <see cref="System.ArgumentOutOfRangeException"/> will be thrown.
        /// </summary>
        /// <param name="left">The operand on the left side.</param>
        /// <param name="operation"> 
        /// <see cref="BinaryOperationType"/> that represents the operation to be performed as 
        /// shallow object casting type.
        /// </param>
        /// <param name="right">The operand on the right side.</param>
        /// <exception cref="System.ArgumentOutOfRangeException"></exception>
        private object AgainstInt64(uint left, BinaryOperationType operation, long right)
        {
            // Every result here is a long, and there are no shift cases. A shift request reaches
            // the default branch and throws.
            switch (operation)
            {
                case BinaryOperationType.Add: return left + right;
                case BinaryOperationType.Subtract: return left - right;
                case BinaryOperationType.Multiply: return left * right;
                // A zero divisor throws DivideByZeroException, which propagates to the caller.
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
                default: throw DynamicOperation.CannotPerform(left, operation, right);
            }
        }
        
        /// <summary>
        /// Performs a <see cref="System.UInt32"/> operation given the left operand and right operand 
        /// given. If the operation is not supported or performable, a performative 
        /// <see cref="System.ArgumentOutOfRangeException"/> will be thrown.
        /// </summary>
        /// <param name="left">The operand on the left side.</param>
        /// <param name="operation"> 
        /// <see cref="BinaryOperationType"/> that represents the operation to be performed as 
        /// shallow object casting type.
        /// </param>
        /// <param name="right">The operand on the right side.</param>
        /// <exception cref="System.ArgumentOutOfRangeException"></exception>
        private object AgainstDecimal(uint left, BinaryOperationType operation, decimal right)
        {
            // The uint converts to decimal exactly. Bitwise and shift operations are not defined
            // for decimal and reach the throw.
            switch (operation)
            {
                case BinaryOperationType.Add: return left + right;
                case BinaryOperationType.Subtract: return left - right;
                case BinaryOperationType.Multiply: return left * right;
                // A zero divisor throws DivideByZeroException. Results keep decimal precision: 1u
                // / 3m gives 0.3333333333333333333333333333.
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
        /// Performs a <see cref="System.UInt32"/> operation given the left operand and right operand 
        /// given. If the operation is not supported or performable, a performative 
        /// <see cref="System.ArgumentOutOfRangeException"/> will be thrown.
        /// </summary>
        /// <param name="left">The operand on the left side.</param>
        /// <param name="operation"> 
        /// <see cref="BinaryOperationType"/> that represents the operation to be performed as 
        /// shallow object casting type.
        /// </param>
        /// <param name="right">The operand on the right side.</param>
        /// <exception cref="System.ArgumentOutOfRangeException"></exception>
        private object AgainstSingle(uint left, BinaryOperationType operation, float right)
        {
            // The uint is converted to float, so left values above 16777216 may round before the
            // operation is applied.
            switch (operation)
            {
                case BinaryOperationType.Add: return left + right;
                case BinaryOperationType.Subtract: return left - right;
                case BinaryOperationType.Multiply: return left * right;
                // Float division by zero does not throw. 1u / 0f gives positive infinity and 0u /
                // 0f gives NaN.
                case BinaryOperationType.Divide: var result = left / right; return result;
                case BinaryOperationType.Remainder: return left % right;
                case BinaryOperationType.LessThan: return left < right;
                case BinaryOperationType.LessThanOrEqual: return left <= right;
                case BinaryOperationType.GreaterThan: return left > right;
                case BinaryOperationType.GreaterThanOrEqual: return left >= right;
                // Equality compares after rounding to float, so 16777217u == 16777216f is true.
                case BinaryOperationType.Equals: return left == right;
                case BinaryOperationType.NotEquals: return left != right;
                default: throw DynamicOperation.CannotPerform(left, operation, right);
            }
        }
        
        /// <summary>
        /// Performs a <see cref="System.UInt32"/> operation given the left operand and right operand 
        /// given. If the operation is not supported or performable, a performative 
        /// <see cref="System.ArgumentOutOfRangeException"/> will be thrown.
        /// </summary>
        /// <param name="left">The operand on the left side.</param>
        /// <param name="operation"> 
        /// <see cref="BinaryOperationType"/> that represents the operation to be performed as 
        /// shallow object casting type.
        /// </param>
        /// <param name="right">The operand on the right side.</param>
        /// <exception cref="System.ArgumentOutOfRangeException"></exception>
        private object AgainstDouble(uint left, BinaryOperationType operation, double right)
        {
            // Every uint converts to double exactly. Results are double, and division by zero
            // gives infinity or NaN instead of throwing.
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
                default: throw DynamicOperation.CannotPerform(left, operation, right);
            }
        }
        
        /// <summary>
        /// Performs a <see cref="System.UInt32"/> operation given the left operand and right operand 
        /// given. If the operation is not supported or performable, a performative 
        /// <see cref="System.ArgumentOutOfRangeException"/> will be thrown.
        /// </summary>
        /// <param name="left">The operand on the left side.</param>
        /// <param name="operation"> 
        /// <see cref="BinaryOperationType"/> that represents the operation to be performed as 
        /// shallow object casting type.
        /// </param>
        /// <param name="right">The operand on the right side.</param>
        /// <exception cref="System.ArgumentOutOfRangeException"></exception>
        private object AgainstSByte(uint left, BinaryOperationType operation, sbyte right)
        {
            // A uint and an sbyte are promoted to long, so arithmetic, And and Xor return long: 1u
            // + (sbyte)-2 gives -1L.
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
                // A negative right operand becomes a large uint through the cast: (uint)(sbyte)-1
                // is 4294967295.
                case BinaryOperationType.LogicalOr: return left | (uint)right;
                default: throw DynamicOperation.CannotPerform(left, operation, right);
            }
        }
        
        /// <summary>
        /// Performs a <see cref="System.UInt32"/> operation given the left operand and right operand 
        /// given. If the operation is not supported or performable, a performative 
        /// <see cref="System.ArgumentOutOfRangeException"/> will be thrown.
        /// </summary>
        /// <param name="left">The operand on the left side.</param>
        /// <param name="operation"> 
        /// <see cref="BinaryOperationType"/> that represents the operation to be performed as 
        /// shallow object casting type.
        /// </param>
        /// <param name="right">The operand on the right side.</param>
        /// <exception cref="System.ArgumentOutOfRangeException"></exception>
        private object AgainstUInt16(uint left, BinaryOperationType operation, ushort right)
        {
            // A ushort widens to uint, so all arithmetic and bitwise results are uint and wrap on
            // overflow: 1u - (ushort)2 gives 4294967295.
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
                default: throw DynamicOperation.CannotPerform(left, operation, right);
            }
        }
        
        /// <summary>
        /// Performs a <see cref="System.UInt32"/> operation given the left operand and right operand 
        /// given. If the operation is not supported or performable, a performative 
        /// <see cref="System.ArgumentOutOfRangeException"/> will be thrown.
        /// </summary>
        /// <param name="left">The operand on the left side.</param>
        /// <param name="operation"> 
        /// <see cref="BinaryOperationType"/> that represents the operation to be performed as 
        /// shallow object casting type.
        /// </param>
        /// <param name="right">The operand on the right side.</param>
        /// <exception cref="System.ArgumentOutOfRangeException"></exception>
        private object AgainstUInt32(uint left, BinaryOperationType operation, uint right)
        {
            // Results are uint and wrap on overflow: 4294967295u * 2u gives 4294967294. There are
            // no shift cases, so a shift request reaches the default branch and throws.
            switch (operation)
            {
                case BinaryOperationType.Add: return left + right;
                case BinaryOperationType.Subtract: return left - right;
                case BinaryOperationType.Multiply: return left * right;
                // A zero divisor throws DivideByZeroException, which propagates to the caller.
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
                default: throw DynamicOperation.CannotPerform(left, operation, right);
            }
        }
        
        /// <summary>
        /// Performs a <see cref="System.UInt32"/> operation given the left operand and right operand 
        /// given. If the operation is not supported or performable, a performative 
        /// <see cref="System.ArgumentOutOfRangeException"/> will be thrown.
        /// </summary>
        /// <param name="left">The operand on the left side.</param>
        /// <param name="operation"> 
        /// <see cref="BinaryOperationType"/> that represents the operation to be performed as 
        /// shallow object casting type.
        /// </param>
        /// <param name="right">The operand on the right side.</param>
        /// <exception cref="System.ArgumentOutOfRangeException"></exception>
        private object AgainstUInt64(uint left, BinaryOperationType operation, ulong right)
        {
            // The uint widens to ulong, so results are ulong and wrap at 64 bits: 0u - 1UL gives
            // 18446744073709551615. There are no shift cases.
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
                default: throw DynamicOperation.CannotPerform(left, operation, right);
            }
        }
    }
}
