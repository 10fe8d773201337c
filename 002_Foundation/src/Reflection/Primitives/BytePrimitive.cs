using System;


// This is a generated library class.
// If you edit it, your changes will be overwritten the next time you run Fabricate.
// Changes should be made in T4 template (*.tt) directly.
namespace Foundation.Reflection.Primitives
{
    /// <summary>
    /// A primitive cast for byte values.
    /// Also provides parsing methods for casting.
    /// </summary>
    public class BytePrimitive : PrimitiveCast
    {
        // Exact underlying value type.
        private static readonly Type _primitiveType = typeof (byte);
    
        /// <summary>
        /// Reference type for underlying value.
        /// </summary>
        /// <value>The type info.</value>
        public override Type TypeInfo { get { return _primitiveType; } }
        
        /// <summary>
        /// Indicates the type can be parsed.
        /// </summary>
        /// <value>If TRUE the type supports parsing, if FALSE not.</value>
        public override bool IsParsable { get { return true; } }

        /// <summary>
        /// Attempts to cast the specified value to the specified type with a result.
        /// </summary>
        /// <remarks>
        /// This is the method called to explicitly cast a value if <see cref="ICaster.CanCast(object, Type)" /> is true.
        /// If this method returns FALSE indicating the value is not castable, a <see cref="CouldNotCastException" />
        /// will be thrown by the caster. Therefore, ensure this method adheres to the contract for correct behavior.
        /// </remarks>
        /// <param name="value">The original value to cast from.</param>
        /// <param name="resultType">The type to cast the original value to.</param>
        /// <param name="result">The result of the cast.</param>
        /// <returns>TRUE if the cast was successful, FALSE if it was not.</returns>
        public override bool TryExplicitCast(object value, Type resultType, out object result)
        {
            try
            {
                // Unboxing succeeds only for an exact boxed byte. A boxed int, for example, throws
                // InvalidCastException, which is caught and passed to the base cast.
                var castValue = (byte) value;

                switch(Type.GetTypeCode(resultType))
                {
                    // ToString uses the current culture's formatting.
                    case TypeCode.String: result = castValue.ToString(); return true;
                    case TypeCode.Byte:   result = (byte) castValue;  return true;
                    case TypeCode.Int16:  result = (short) castValue; return true;
                    case TypeCode.Int32:  result = (int) castValue; return true;
                    case TypeCode.Int64:  result = (long) castValue;  return true;
                    case TypeCode.UInt16: result = (ushort) castValue; return true;
                    case TypeCode.UInt32: result = (uint) castValue; return true;
                    case TypeCode.UInt64: result = (ulong) castValue; return true;
                    // This is the only narrowing target. In an unchecked context 200 becomes -56.
                    case TypeCode.SByte: result = (sbyte) castValue; return true;
                    // Every other numeric target holds all byte values (0 to 255) exactly.
                    case TypeCode.Decimal: result = (decimal) castValue; return true;
                    case TypeCode.Single: result = (float) castValue; return true;
                    case TypeCode.Double: result = (double) castValue; return true;
                }
            }
            catch {}

            // This placeholder is replaced by whatever the base cast writes into result.
            result = default(byte);

            return base.TryExplicitCast(value, resultType, out result);
        }

        /// <summary>
        /// Attempts to cast the specified value to the dynamic type with a result.
        /// </summary>
        /// <param name="value">The value to cast.</param>
        /// <param name="result">Receieves the result of the cast.</param>
        /// <returns>TRUE if the cast was successful, FALSE if it was not.</returns>
        public override bool TryImplicitCast(object value, out object result)
        {
            try
            {
                // A null value throws on GetType(). That exception is caught, and the base cast
                // decides the outcome.
                switch (Type.GetTypeCode(value.GetType()))
                {
                    case TypeCode.Byte: result = (byte) value; return true;
                    // The string is parsed with the current culture. Text such as "256" or "-1"
                    // overflows, is caught, and falls through to the base cast.
                    case TypeCode.String: result = byte.Parse((string) value); return true;
                }
            }
            catch {}

            result = default(byte);

            return base.TryImplicitCast(value, out result);
        }

	/// <summary>
        /// Parses a string representation of a byte value.
        /// </summary>
        /// <param name="value">String representation of a byte value to parse.</param>
        /// <returns>Resulting value from parsing the parameter value.</returns>
        public override object Parse(string value) 
        { 
            // Blank input yields 0 instead of throwing.
            if(string.IsNullOrWhiteSpace(value)) return default(byte);

            // Out-of-range or non-numeric text throws an OverflowException or FormatException to
            // the caller.
            return byte.Parse(value); 
        }


	/// <summary>
        /// Parses a string representation of a byte value. 
        /// </summary>
        /// <param name="value">String representation of a byte value to parse.</param>
        /// <param name="format">Formatting style to use when parsing the value.</param>
        /// <returns>Resulting value from parsing the parameter value.</returns>
        public override object Parse(string value, string format) 
        { 
            if(string.IsNullOrWhiteSpace(value)) return default(byte);

            // A style without a value means the format names no number style, so the default parse
            // is used.
            var style = DynamicCast.GetNumberStyle(format);

            if(style.HasValue)
            {
                return byte.Parse(value, style.Value);
            }

            return byte.Parse(value);
        }

	/// <summary>
        /// Parses a string representation of a byte value. 
        /// </summary>
        /// <param name="value">String representation of a byte value to parse.</param>
        /// <param name="provider">A <see cref="System.IFormatProvider"/> instance to apply regional information.</param>
        /// <returns>Resulting value from parsing the parameter value.</returns>
        public override object Parse(string value, System.IFormatProvider provider) 
        { 
            if(string.IsNullOrWhiteSpace(value)) return default(byte);

            return byte.Parse(value, provider); 
        }

	/// <summary>
        /// Parses a string representation of a byte value. 
        /// </summary>
        /// <param name="value">String representation of a byte value to parse.</param>
        /// <param name="format">Formatting style to use when parsing the value.</param>
        /// <param name="provider">A <see cref="System.IFormatProvider"/> instance to apply regional information.</param>
        /// <returns>Resulting value from parsing the parameter value.</returns>
        public override object Parse(string value, string format, System.IFormatProvider provider) 
        { 
            if(string.IsNullOrWhiteSpace(value)) return default(byte);

            var style = DynamicCast.GetNumberStyle(format);

            if(style.HasValue)
            {
                return byte.Parse(value, style.Value, provider);
            }

            // With no provider, parsing uses the current culture.
            if(provider == null) return byte.Parse(value);

            return byte.Parse(value, provider);
        }

        /// <summary>
        /// Tries to parse a string representation of a byte value.
        /// </summary>
        /// <param name="value">String representation of a byte value to parse.</param>
        /// <param name="result">An output parameter set to <see langword="true"/> if <paramref name="value"/> was parsed successfully; 
        /// otherwise set to <see langword="false"/>.</param>
        /// <returns>TRUE if value was converted successfully; otherwise, false.</returns>
        public override bool TryParse(string value, out object result)
        {
            // Blank input is a successful parse to 0, unlike non-numeric text.
            if(string.IsNullOrWhiteSpace(value))
            {
                result = default(byte);
                return true;
            }

            // This parse uses the Integer style and the current culture.
            if(byte.TryParse(value, out var parsed))
            {
                result = parsed;
                return true;
            }

            // On failure the result is null, not a boxed 0.
            result = null;
            return false;
        }

        /// <summary>
        /// Tries to parse a string representation of a byte value.
        /// </summary>
        /// <param name="value">String representation of a byte value to parse.</param>
        /// <param name="format">Formatting style to use when parsing the value.</param>
        /// <param name="result">An output parameter set to <see langword="true"/> if <paramref name="value"/> was parsed successfully; 
        /// otherwise set to <see langword="false"/>.</param>
        /// <returns>TRUE if value was converted successfully; otherwise, false.</returns>
        public override bool TryParse(string value, string format, out object result)
        {
            // The null provider routes through the full overload, which falls back to the plain
            // parse when the format also gives no style.
            return TryParse(value, format, (IFormatProvider) null, out result);
        }

        /// <summary>
        /// Tries to parse a string representation of a byte value.
        /// </summary>
        /// <param name="value">String representation of a byte value to parse.</param>
        /// <param name="provider">A <see cref="IFormatProvider"/> instance to apply regional information.</param>
        /// <param name="result">An output parameter set to <see langword="true"/> if <paramref name="value"/> was parsed successfully; 
        /// otherwise set to <see langword="false"/>.</param>
        /// <returns>TRUE if value was converted successfully; otherwise, false.</returns>
        public override bool TryParse(string value, IFormatProvider provider, out object result)
        {
            // A null format means only the provider shapes the parse.
            return TryParse(value, null, provider, out result);
        }

        /// <summary>
        /// Tries to parse a string representation of a byte value.
        /// </summary>
        /// <param name="value">String representation of a byte value to parse.</param>
        /// <param name="format">Formatting style to use when parsing the value.</param>
        /// <param name="provider">A <see cref="IFormatProvider"/> instance to apply regional information.</param>
        /// <param name="result">An output parameter set to <see langword="true"/> if <paramref name="value"/> was parsed successfully; 
        /// otherwise set to <see langword="false"/>.</param>
        /// <returns>TRUE if value was converted successfully; otherwise, false.</returns>
        public override bool TryParse(string value, string format, IFormatProvider provider, out object result)
        {
            if(string.IsNullOrWhiteSpace(value))
            {
                result = default(byte);
                return true;
            }
            
            var style = DynamicCast.GetNumberStyle(format);

            // When neither a style nor a provider is supplied, the plain overload is used so the
            // behaviour matches it exactly.
            if(!style.HasValue && provider == null)
            {
                return TryParse(value, out result);    
            }

            // With no style from the format, Integer is used. It allows surrounding whitespace and
            // a leading sign, so " 12 " parses as 12.
            if(byte.TryParse(value, style.GetValueOrDefault(System.Globalization.NumberStyles.Integer), provider,  out var parsed))
            {
                result = parsed;
                return true;
            }

            result = null;
            return false;
        }

        /// <summary>
        /// Performs an operation for the current type using this type's operational rules.
        /// </summary>
        /// <remarks>
        /// Each type extending primitive cast can utilize the new operator overrides allowing cross-type
        /// operations to be performed.
        /// </remarks>
        /// <param name="left">The left operand value in the operation.</param>
        /// <param name="operation">The operation to perform.</param>
        /// <param name="right">The right operand value in the operation.</param>
        /// <returns>The result of performing the operation.</returns>
        public override object PerformOperation(object left, BinaryOperationType operation, object right)
        {
            // String operands are handed to the string primitive with the operands swapped. The
            // inverted call keeps the original left/right meaning.
            if(right is string)
            {
                return new StringPrimitive().PerformOperationInverted(right, operation, left);
            }
            
            // The left operand must be a boxed byte; anything else throws InvalidCastException.
            var l = (byte) left;

            // Exact type checks come before the general open cast, so each numeric type keeps its
            // own result type.
            if(right is byte) { return AgainstByte(l, operation, (byte) right); }
            if(right is short) { return AgainstInt16(l, operation, (short) right); }
            if(right is int) { return AgainstInt32(l, operation, (int) right); }
            if(right is long) { return AgainstInt64(l, operation, (long) right); }
            if(right is decimal) { return AgainstDecimal(l, operation, (decimal) right); }
            if(right is float) { return AgainstSingle(l, operation, (float) right); }
            if(right is double) { return AgainstDouble(l, operation, (double) right); }
            if(right is sbyte) { return AgainstSByte(l, operation, (sbyte) right); }
            if(right is ushort) { return AgainstUInt16(l, operation, (ushort) right); }
            if(right is uint) { return AgainstUInt32(l, operation, (uint) right); }
            if(right is ulong) { return AgainstUInt64(l, operation, (ulong) right); }

            // This is the fallback for any other right operand that can be converted to byte,
            // after which it is treated as a byte operand.
            if(DynamicCast.TryOpenCast(right, typeof(byte), out var cast))
            {
                return AgainstByte(l, operation, (byte) cast);
            }

            throw DynamicOperation.CannotPerform(left, operation, right);
        }

	/// <summary>
        /// Performs the operation against a byte operand.
        /// </summary>
        private object AgainstByte(System.Byte left, BinaryOperationType operation, System.Byte right)
        {
            switch(operation)
            {
                // Both bytes are promoted to int, so results do not wrap: 200 + 100 = 300, and 1 -
                // 2 = -1.
                case BinaryOperationType.Add: return ((left) + (right));
                case BinaryOperationType.Subtract: return ((left) - (right));
                case BinaryOperationType.Multiply: return ((left) * (right));
                // A zero right operand throws DivideByZeroException, here and in the Remainder
                // case.
                case BinaryOperationType.Divide: return ((left) / (right));
                case BinaryOperationType.Remainder: return ((left) % (right));
                // The shift count is masked to its low 5 bits: 1 << 33 gives 2.
                case BinaryOperationType.LeftShift: return ((left) << (right));
                case BinaryOperationType.RightShift: return ((left) >> (right));
                // Comparisons return a boxed bool, while arithmetic returns a boxed int.
                case BinaryOperationType.LessThan: return ((left) < (right));
                case BinaryOperationType.LessThanOrEqual: return ((left) <= (right));
                case BinaryOperationType.GreaterThan: return ((left) > (right));
                case BinaryOperationType.GreaterThanOrEqual: return ((left) >= (right));
                case BinaryOperationType.Equals: return ((left) == (right));
                case BinaryOperationType.NotEquals: return ((left) != (right));
                
                case BinaryOperationType.LogicalAnd: return ((left) & (right));
                case BinaryOperationType.LogicalExclusiveOr: return ((left) ^ (right));
                case BinaryOperationType.LogicalOr: return ((left) | (right));
            }

            throw DynamicOperation.CannotPerform(left, operation, right);
        }

	/// <summary>
        /// Performs the operation against a short operand.
        /// </summary>
        private object AgainstInt16(System.Byte left, BinaryOperationType operation, System.Int16 right)
        {
            switch(operation)
            {
                // Byte and short both promote to int, so every arithmetic result is an int: 255 *
                // -2 = -510.
                case BinaryOperationType.Add: return ((left) + (right));
                case BinaryOperationType.Subtract: return ((left) - (right));
                case BinaryOperationType.Multiply: return ((left) * (right));
                // Dividing by a zero short throws DivideByZeroException.
                case BinaryOperationType.Divide: return ((left) / (right));
                case BinaryOperationType.Remainder: return ((left) % (right));
                // The short shift count is masked to its low 5 bits.
                case BinaryOperationType.LeftShift: return ((left) << (right));
                case BinaryOperationType.RightShift: return ((left) >> (right));
                case BinaryOperationType.LessThan: return ((left) < (right));
                case BinaryOperationType.LessThanOrEqual: return ((left) <= (right));
                case BinaryOperationType.GreaterThan: return ((left) > (right));
                case BinaryOperationType.GreaterThanOrEqual: return ((left) >= (right));
                case BinaryOperationType.Equals: return ((left) == (right));
                case BinaryOperationType.NotEquals: return ((left) != (right));
                
                case BinaryOperationType.LogicalAnd: return ((left) & (right));
                case BinaryOperationType.LogicalExclusiveOr: return ((left) ^ (right));
                case BinaryOperationType.LogicalOr: return ((left) | (right));
            }

            throw DynamicOperation.CannotPerform(left, operation, right);
        }

	/// <summary>
        /// Performs the operation against an int operand.
        /// </summary>
        private object AgainstInt32(System.Byte left, BinaryOperationType operation, System.Int32 right)
        {
            switch(operation)
            {
                // Arithmetic is done in int and wraps on overflow in an unchecked context.
                case BinaryOperationType.Add: return ((left) + (right));
                case BinaryOperationType.Subtract: return ((left) - (right));
                case BinaryOperationType.Multiply: return ((left) * (right));
                // Dividing by a zero int throws DivideByZeroException.
                case BinaryOperationType.Divide: return ((left) / (right));
                case BinaryOperationType.Remainder: return ((left) % (right));
                // A negative count is masked: 1 << -1 equals 1 << 31, which is int.MinValue.
                case BinaryOperationType.LeftShift: return ((left) << (right));
                case BinaryOperationType.RightShift: return ((left) >> (right));
                case BinaryOperationType.LessThan: return ((left) < (right));
                case BinaryOperationType.LessThanOrEqual: return ((left) <= (right));
                case BinaryOperationType.GreaterThan: return ((left) > (right));
                case BinaryOperationType.GreaterThanOrEqual: return ((left) >= (right));
                case BinaryOperationType.Equals: return ((left) == (right));
                case BinaryOperationType.NotEquals: return ((left) != (right));
                
                case BinaryOperationType.LogicalAnd: return ((left) & (right));
                case BinaryOperationType.LogicalExclusiveOr: return ((left) ^ (right));
                case BinaryOperationType.LogicalOr: return ((left) | (right));
            }

            throw DynamicOperation.CannotPerform(left, operation, right);
        }

	/// <summary>
        /// Performs the operation against a long operand.
        /// </summary>
        private object AgainstInt64(System.Byte left, BinaryOperationType operation, System.Int64 right)
        {
            switch(operation)
            {
                // The byte is widened to long, and every result is a long.
                case BinaryOperationType.Add: return ((left) + (right));
                case BinaryOperationType.Subtract: return ((left) - (right));
                case BinaryOperationType.Multiply: return ((left) * (right));
                // Dividing by a zero long throws DivideByZeroException.
                case BinaryOperationType.Divide: return ((left) / (right));
                case BinaryOperationType.Remainder: return ((left) % (right));
                // Shifts are absent because a shift count cannot be a long.
                case BinaryOperationType.LessThan: return ((left) < (right));
                case BinaryOperationType.LessThanOrEqual: return ((left) <= (right));
                case BinaryOperationType.GreaterThan: return ((left) > (right));
                case BinaryOperationType.GreaterThanOrEqual: return ((left) >= (right));
                case BinaryOperationType.Equals: return ((left) == (right));
                case BinaryOperationType.NotEquals: return ((left) != (right));
                
                case BinaryOperationType.LogicalAnd: return ((left) & (right));
                case BinaryOperationType.LogicalExclusiveOr: return ((left) ^ (right));
                case BinaryOperationType.LogicalOr: return ((left) | (right));
            }

            throw DynamicOperation.CannotPerform(left, operation, right);
        }

	/// <summary>
        /// Performs the operation against a decimal operand.
        /// </summary>
        private object AgainstDecimal(System.Byte left, BinaryOperationType operation, System.Decimal right)
        {
            switch(operation)
            {
                // The byte is widened to decimal. Shift and bitwise operations do not exist for
                // decimal, so they throw.
                case BinaryOperationType.Add: return ((left) + (right));
                case BinaryOperationType.Subtract: return ((left) - (right));
                case BinaryOperationType.Multiply: return ((left) * (right));
                // Dividing by a zero decimal throws DivideByZeroException.
                case BinaryOperationType.Divide: return ((left) / (right));
                case BinaryOperationType.Remainder: return ((left) % (right));
                case BinaryOperationType.LessThan: return ((left) < (right));
                case BinaryOperationType.LessThanOrEqual: return ((left) <= (right));
                case BinaryOperationType.GreaterThan: return ((left) > (right));
                case BinaryOperationType.GreaterThanOrEqual: return ((left) >= (right));
                case BinaryOperationType.Equals: return ((left) == (right));
                case BinaryOperationType.NotEquals: return ((left) != (right));
            }

            throw DynamicOperation.CannotPerform(left, operation, right);
        }

	/// <summary>
        /// Performs the operation against a float operand.
        /// </summary>
        private object AgainstSingle(System.Byte left, BinaryOperationType operation, System.Single right)
        {
            switch(operation)
            {
                // Arithmetic is done in float, so a large byte plus a float may round.
                case BinaryOperationType.Add: return ((left) + (right));
                case BinaryOperationType.Subtract: return ((left) - (right));
                case BinaryOperationType.Multiply: return ((left) * (right));
                // Dividing by zero does not throw: 1 / 0f gives positive infinity, and 0 / 0f
                // gives NaN.
                case BinaryOperationType.Divide: return ((left) / (right));
                case BinaryOperationType.Remainder: return ((left) % (right));
                case BinaryOperationType.LessThan: return ((left) < (right));
                case BinaryOperationType.LessThanOrEqual: return ((left) <= (right));
                case BinaryOperationType.GreaterThan: return ((left) > (right));
                case BinaryOperationType.GreaterThanOrEqual: return ((left) >= (right));
                // Every comparison involving NaN is false except NotEquals.
                case BinaryOperationType.Equals: return ((left) == (right));
                case BinaryOperationType.NotEquals: return ((left) != (right));
            }

            throw DynamicOperation.CannotPerform(left, operation, right);
        }

	/// <summary>
        /// Performs the operation against a double operand.
        /// </summary>
        private object AgainstDouble(System.Byte left, BinaryOperationType operation, System.Double right)
        {
            switch(operation)
            {
                // Arithmetic is done in double, and every arithmetic result is a double.
                case BinaryOperationType.Add: return ((left) + (right));
                case BinaryOperationType.Subtract: return ((left) - (right));
                case BinaryOperationType.Multiply: return ((left) * (right));
                // Dividing by zero gives infinity or NaN rather than throwing.
                case BinaryOperationType.Divide: return ((left) / (right));
                case BinaryOperationType.Remainder: return ((left) % (right));
                case BinaryOperationType.LessThan: return ((left) < (right));
                case BinaryOperationType.LessThanOrEqual: return ((left) <= (right));
                case BinaryOperationType.GreaterThan: return ((left) > (right));
                case BinaryOperationType.GreaterThanOrEqual: return ((left) >= (right));
                case BinaryOperationType.Equals: return ((left) == (right));
                case BinaryOperationType.NotEquals: return ((left) != (right));
            }

            throw DynamicOperation.CannotPerform(left, operation, right);
        }

	/// <summary>
        /// Performs the operation against an sbyte operand.
        /// </summary>
        private object AgainstSByte(System.Byte left, BinaryOperationType operation, System.SByte right)
        {
            switch(operation)
            {
                // Both operands promote to int, so 200 + (sbyte)-100 = 100 with no wrap.
                case BinaryOperationType.Add: return ((left) + (right));
                case BinaryOperationType.Subtract: return ((left) - (right));
                case BinaryOperationType.Multiply: return ((left) * (right));
                // Dividing by a zero sbyte throws DivideByZeroException.
                case BinaryOperationType.Divide: return ((left) / (right));
                case BinaryOperationType.Remainder: return ((left) % (right));
                // A negative sbyte shift count is masked: a count of -1 acts as 31.
                case BinaryOperationType.LeftShift: return ((left) << (right));
                case BinaryOperationType.RightShift: return ((left) >> (right));
                case BinaryOperationType.LessThan: return ((left) < (right));
                case BinaryOperationType.LessThanOrEqual: return ((left) <= (right));
                case BinaryOperationType.GreaterThan: return ((left) > (right));
                case BinaryOperationType.GreaterThanOrEqual: return ((left) >= (right));
                case BinaryOperationType.Equals: return ((left) == (right));
                case BinaryOperationType.NotEquals: return ((left) != (right));
                
                // The sbyte is sign-extended before the bitwise operation: 1 | (sbyte)-1 gives -1.
                case BinaryOperationType.LogicalAnd: return ((left) & (right));
                case BinaryOperationType.LogicalExclusiveOr: return ((left) ^ (right));
                case BinaryOperationType.LogicalOr: return ((left) | (right));
            }

            throw DynamicOperation.CannotPerform(left, operation, right);
        }

	/// <summary>
        /// Performs the operation against a ushort operand.
        /// </summary>
        private object AgainstUInt16(System.Byte left, BinaryOperationType operation, System.UInt16 right)
        {
            switch(operation)
            {
                // Both operands promote to int, so 1 - (ushort)2 = -1 rather than wrapping.
                case BinaryOperationType.Add: return ((left) + (right));
                case BinaryOperationType.Subtract: return ((left) - (right));
                case BinaryOperationType.Multiply: return ((left) * (right));
                // Dividing by a zero ushort throws DivideByZeroException.
                case BinaryOperationType.Divide: return ((left) / (right));
                case BinaryOperationType.Remainder: return ((left) % (right));
                case BinaryOperationType.LeftShift: return ((left) << (right));
                case BinaryOperationType.RightShift: return ((left) >> (right));
                case BinaryOperationType.LessThan: return ((left) < (right));
                case BinaryOperationType.LessThanOrEqual: return ((left) <= (right));
                case BinaryOperationType.GreaterThan: return ((left) > (right));
                case BinaryOperationType.GreaterThanOrEqual: return ((left) >= (right));
                case BinaryOperationType.Equals: return ((left) == (right));
                case BinaryOperationType.NotEquals: return ((left) != (right));
                
                case BinaryOperationType.LogicalAnd: return ((left) & (right));
                case BinaryOperationType.LogicalExclusiveOr: return ((left) ^ (right));
                case BinaryOperationType.LogicalOr: return ((left) | (right));
            }

            throw DynamicOperation.CannotPerform(left, operation, right);
        }

	/// <summary>
        /// Performs the operation against a uint operand.
        /// </summary>
        private object AgainstUInt32(System.Byte left, BinaryOperationType operation, System.UInt32 right)
        {
            switch(operation)
            {
                // The result type is uint. In an unchecked context 1 - 2u wraps to 4294967295.
                case BinaryOperationType.Add: return ((left) + (right));
                case BinaryOperationType.Subtract: return ((left) - (right));
                case BinaryOperationType.Multiply: return ((left) * (right));
                // Dividing by a zero uint throws DivideByZeroException.
                case BinaryOperationType.Divide: return ((left) / (right));
                case BinaryOperationType.Remainder: return ((left) % (right));
                // Shifts are absent because a uint count has no implicit conversion to int.
                case BinaryOperationType.LessThan: return ((left) < (right));
                case BinaryOperationType.LessThanOrEqual: return ((left) <= (right));
                case BinaryOperationType.GreaterThan: return ((left) > (right));
                case BinaryOperationType.GreaterThanOrEqual: return ((left) >= (right));
                case BinaryOperationType.Equals: return ((left) == (right));
                case BinaryOperationType.NotEquals: return ((left) != (right));
                
                case BinaryOperationType.LogicalAnd: return ((left) & (right));
                case BinaryOperationType.LogicalExclusiveOr: return ((left) ^ (right));
                case BinaryOperationType.LogicalOr: return ((left) | (right));
            }

            throw DynamicOperation.CannotPerform(left, operation, right);
        }

	/// <summary>
        /// Performs the operation against a ulong operand.
        /// </summary>
        private object AgainstUInt64(System.Byte left, BinaryOperationType operation, System.UInt64 right)
        {
            switch(operation)
            {
                // The result type is ulong. In an unchecked context 1 - 2ul wraps to
                // 18446744073709551615.
                case BinaryOperationType.Add: return ((left) + (right));
                case BinaryOperationType.Subtract: return ((left) - (right));
                case BinaryOperationType.Multiply: return ((left) * (right));
                // Dividing by a zero ulong throws DivideByZeroException.
                case BinaryOperationType.Divide: return ((left) / (right));
                case BinaryOperationType.Remainder: return ((left) % (right));
                // Shifts are absent because a ulong count has no implicit conversion to int.
                case BinaryOperationType.LessThan: return ((left) < (right));
                case BinaryOperationType.LessThanOrEqual: return ((left) <= (right));
                case BinaryOperationType.GreaterThan: return ((left) > (right));
                case BinaryOperationType.GreaterThanOrEqual: return ((left) >= (right));
                case BinaryOperationType.Equals: return ((left) == (right));
                case BinaryOperationType.NotEquals: return ((left) != (right));
                
                case BinaryOperationType.LogicalAnd: return ((left) & (right));
                case BinaryOperationType.LogicalExclusiveOr: return ((left) ^ (right));
                case BinaryOperationType.LogicalOr: return ((left) | (right));
            }

            throw DynamicOperation.CannotPerform(left, operation, right);
        }
    }
} // end of generated code
