/*
 * Converts, parses and computes with boxed Int32 values for a reflection-driven casting layer.
 * TryExplicitCast and TryImplicitCast first try their own Int32-specific conversions. On any
 * caught exception or unhandled type, they pass the original value to the PrimitiveCast base. The
 * Parse and TryParse overloads treat null or whitespace input as 0, and map an optional format
 * string to NumberStyles through DynamicCast.GetNumberStyle. PerformOperation expects a boxed
 * Int32 on the left and picks a typed helper by the runtime type of the right operand; the type of
 * the boxed result follows C# numeric promotion.
 */
namespace Foundation.Reflection.Primitives
{
	using System;
	using System.Globalization;

	public class Int32Primitive : PrimitiveCast
	{
		/// <summary>
		/// Static and readonly, so all instances report the same Type object from TypeInfo.
		/// </summary>
		private static readonly Type _primitiveType = typeof( Int32 );

		public override Type TypeInfo
		{
			get { return _primitiveType; }
		}

		/// <summary>
		/// Tells callers that text can be turned into an Int32 through the Parse and TryParse
		/// overloads below.
		/// </summary>
		public override bool IsParsable
		{
			get { return true; }
		}

		/// <summary>
		/// Unboxes value as Int32 and converts it to the type code of resultType. In the default
		/// unchecked context, narrowing or unsigned targets keep only the low bits: 300 to Byte
		/// gives 44, and -1 to UInt32 gives 4294967295. Target types with no case here, such as
		/// Boolean, Char or DateTime, go to the base.
		/// </summary>
		public override bool TryExplicitCast( object value, Type resultType, out object result )
		{
			try
			{
				// Unboxing needs the exact boxed type, so a boxed Int64 or Int16 throws
				// InvalidCastException here instead of converting, and null throws
				// NullReferenceException; both are swallowed below and the base is tried.
				Int32 converted = (Int32) value;
				// Type.GetTypeCode returns TypeCode.Empty for a null resultType, which matches no
				// case and so reaches the base call.
				switch ( System.Type.GetTypeCode( resultType ) )
				{
					case TypeCode.String:
						// Formats with the current culture, which decides the negative sign.
						result = converted.ToString();
						return true;
					case TypeCode.Byte:
						result = (Byte) converted;
						return true;
					case TypeCode.Int16:
						result = (Int16) converted;
						return true;
					case TypeCode.Int32:
						result = converted;
						return true;
					case TypeCode.Int64:
						result = (Int64) converted;
						return true;
					case TypeCode.UInt16:
						result = (UInt16) converted;
						return true;
					case TypeCode.UInt32:
						result = (UInt32) converted;
						return true;
					case TypeCode.UInt64:
						result = (UInt64) converted;
						return true;
					case TypeCode.SByte:
						result = (SByte) converted;
						return true;
					case TypeCode.Decimal:
						result = (Decimal) converted;
						return true;
					case TypeCode.Single:
						// Magnitudes above 2^24 can round, e.g. 16777217 becomes 16777216.
						result = (Single) converted;
						return true;
					case TypeCode.Double:
						result = (Double) converted;
						return true;
				}
			}
			catch
			{
				// Do nothing
			}

			// The base call must assign result through its out parameter, so this value never
			// reaches the caller.
			result	= default(Int32);
			return base.TryExplicitCast( value, resultType, out result );
		}

		/// <summary>
		/// Switches on the runtime type of value and accepts only sources that widen to Int32
		/// without loss (Byte, Int16, Int32, UInt16, SByte), plus strings parsed with the current
		/// culture. UInt32, Int64, floating types and all others go to the base. A null value makes
		/// GetType throw, and invalid text makes Parse throw FormatException or OverflowException;
		/// both are swallowed and the base is asked instead.
		/// </summary>
		public override bool TryImplicitCast( object value, out object result )
		{
			try
			{
				Int32 temp	= 0;
				switch ( System.Type.GetTypeCode( value.GetType() ) )
				{
					case TypeCode.String:
						result	= Int32.Parse( (String) value );
						return true;
					case TypeCode.Byte:
						Byte byteValue	= (Byte) value;
						temp			= byteValue;
						result			= (Int32) byteValue;
						return true;
					case TypeCode.Int16:
						Int16 int16Value	= (Int16) value;
						temp				= int16Value;
						result				= (Int32) int16Value;
						return true;
					case TypeCode.Int32:
						result	= (Int32) value;
						return true;
					case TypeCode.UInt16:
						UInt16 uint16Value	= (UInt16) value;
						temp				= uint16Value;
						result 				= (Int32) uint16Value;
						return true;
					case TypeCode.SByte:
						SByte sbyteValue	= (SByte) value;
						temp				= sbyteValue;
						result				= (Int32) sbyteValue;
						return true;
				}
			}
			catch
			{
				// Do nothing
			}

			result	= 0;
			return base.TryImplicitCast( value, out result );
		}

		/// <summary>
		/// Null, empty or whitespace input yields 0 instead of an exception. Other text is parsed
		/// with the current culture and throws when invalid, e.g. "2147483648" throws
		/// OverflowException.
		/// </summary>
		public override Object Parse( String value )
		{
			if( String.IsNullOrWhiteSpace( value ) )
				return default(Int32);
			else
				return Int32.Parse( value );
		}

		public override Object Parse( String value, String format )
		{
			if( String.IsNullOrWhiteSpace( value ) )
				return default(Int32);
			else
			{
				// When the format maps to no NumberStyles value, parsing falls back to the
				// Int32.Parse defaults.
				NumberStyles? style	= DynamicCast.GetNumberStyle( format );
				if( style != null )
					return Int32.Parse( value, style.Value );
				else
					return Int32.Parse( value );
			}
		}

		/// <summary>
		/// A null provider makes Int32.Parse use the current culture.
		/// </summary>
		public override Object Parse( String value, IFormatProvider provider )
		{
			if( String.IsNullOrWhiteSpace( value ) )
				return default(Int32);
			else
				return Int32.Parse( value, provider );
		}

		public override Object Parse( String value, String format, IFormatProvider provider )
		{
			if( String.IsNullOrWhiteSpace( value ) )
				return default(Int32);
			else
			{
				// Without a style, a null provider takes the culture-default overload; otherwise
				// the provider is used with the default integer styles.
				NumberStyles? style	= DynamicCast.GetNumberStyle( format );
				if( style != null )
					return Int32.Parse( value, style.Value, provider );
				else if( provider == null )
					return Int32.Parse( value );
				else
					return Int32.Parse( value, provider );
			}
		}

		/// <summary>
		/// Whitespace-only input counts as a successful parse of 0, so the return value cannot tell
		/// it apart from "0". On failure, result is null rather than a boxed 0.
		/// </summary>
		public override Boolean TryParse( String value, out Object result )
		{
			if( String.IsNullOrWhiteSpace( value ) )
			{
				result	= default(Int32);
				return true;
			}
			else if( Int32.TryParse( value, out Int32 temp ) )
			{
				result	= temp;
				return true;
			}
			else
			{
				result	= null;
				return false;
			}
		}

		/// <summary>
		/// Passes a null provider, so a format that maps to no style ends in the one-argument
		/// TryParse.
		/// </summary>
		public override Boolean TryParse( String value, String format, out Object result )
		{
			return TryParse( value, format, null, out result );
		}

		/// <summary>
		/// Passes a null format, so parsing uses NumberStyles.Integer with the given provider, or
		/// the one-argument TryParse when the provider is also null.
		/// </summary>
		public override Boolean TryParse( String value, IFormatProvider provider, out Object result )
		{
			return TryParse( value, null, provider, out result );
		}

		public override Boolean TryParse( String value, String format, IFormatProvider provider, out Object result )
		{
			if( String.IsNullOrWhiteSpace( value ) )
			{
				result	= default(Int32);
				return true;
			}
			else
			{
				NumberStyles? style	= DynamicCast.GetNumberStyle( format );
				// The culture-default overload is reused only when both style and provider are
				// absent. Otherwise a missing style becomes NumberStyles.Integer, which allows
				// surrounding whitespace and a leading sign, and a null provider means the current
				// culture.
				if( style == null && provider == null )
					return TryParse( value, out result );
				else if( Int32.TryParse( value, style ?? NumberStyles.Integer, provider, out Int32 temp ) )
				{
					result	= temp;
					return true;
				}
				else
				{
					result	= null;
					return false;
				}
			}
		}
		/// <summary>
		/// The right operand's runtime type is tested in the order written, and the helper it
		/// selects decides the result type. A right operand of any other type, such as UInt64 or
		/// Boolean, is converted to int through DynamicCast.TryOpenCast and combined as Int32. If
		/// that conversion fails, CannotPerform is thrown.
		/// </summary>
		public override Object PerformOperation( Object left, BinaryOperationType operation, Object right )
		{
			// If string is given, preserve concatenation prioirty.
			if( right is String )
				return new StringPrimitive().PerformOperationInverted( right, operation, left );

			// left must be a boxed Int32: any other boxed type throws InvalidCastException here,
			// and null throws NullReferenceException.
			Int32 temp	= (Int32) left;
			// If actual primitive is given.
			if( right is Byte )
				return AgainstByte( temp, operation, (Byte) right );
			if( right is Int16 )
				return AgainstInt16( temp, operation, (Int16) right );
			if( right is Int32 )
				return AgainstInt32( temp, operation, (Int32) right );
			if( right is Int64 )
				return AgainstInt64( temp, operation, (Int64) right );
			if( right is Decimal )
				return AgainstDecimal( temp, operation, (Decimal) right );
			if( right is Single )
				return AgainstSingle( temp, operation, (Single) right );
			if( right is Double )
				return AgainstDouble( temp, operation, (Double) right );
			if( right is SByte )
				return AgainstSByte( temp, operation, (SByte) right );
			if( right is UInt16 )
				return AgainstUInt16( temp, operation, (UInt16) right );
			if( right is UInt32 )
				return AgainstUInt32( temp, operation, (UInt32) right );

			// Try primitive cast.
			if( DynamicCast.TryOpenCast( right, typeof( int ), out Object result ) )
				return AgainstInt32( temp, operation, (Int32) result );

			throw DynamicOperation.CannotPerform( left, operation, right );
		}

		/// <summary>
		/// Byte promotes to Int32, so arithmetic and bitwise results are boxed Int32 and
		/// comparisons are boxed Boolean. In the default unchecked context, addition and
		/// multiplication wrap, e.g. Int32.MaxValue + 1 gives Int32.MinValue. Division or remainder
		/// by zero throws DivideByZeroException.
		/// </summary>
		private Object AgainstByte( Int32 left, BinaryOperationType operation, Byte right )
		{
			switch( operation )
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
					// Only the low five bits of the shift count are used, so a right of 33 shifts
					// by 1.
					return left << right;
				case BinaryOperationType.RightShift:
					// Right shift on Int32 keeps the sign: -8 >> 1 gives -4.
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
				// The three logical operations are bitwise on the promoted integers and always use
				// both operands, e.g. 6 & 3 gives 2.
				case BinaryOperationType.LogicalAnd:
					return left & right;
				case BinaryOperationType.LogicalExclusiveOr:
					return left ^ right;
				case BinaryOperationType.LogicalOr:
					return left | right;
				default:
					// Reached for any operation member that has no case above.
					throw DynamicOperation.CannotPerform( left, operation, right );
			}
		}

		/// <summary>
		/// Int16 promotes to Int32 with sign extension. Results are boxed Int32 as in AgainstByte,
		/// but a negative right operand keeps its sign in arithmetic and bitwise work.
		/// </summary>
		private Object AgainstInt16( Int32 left, BinaryOperationType operation, Int16 right )
		{
			switch( operation )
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
					// A negative count is masked as well: -1 becomes 31, so 1 << -1 gives
					// Int32.MinValue.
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
					// Widening into an Int32 local makes the sign extension explicit without
					// changing the value, so -2 sets every high bit and 1 | -2 gives -1.
					Int32 temp	= right;
					return left | temp;
				default:
					throw DynamicOperation.CannotPerform( left, operation, right );
			}
		}

		/// <summary>
		/// Both sides are Int32, so results stay Int32 and wrap on overflow in an unchecked
		/// context. Int32.MinValue / -1 throws OverflowException rather than wrapping. This helper
		/// also serves right operands converted by TryOpenCast.
		/// </summary>
		private Object AgainstInt32( Int32 left, BinaryOperationType operation, Int32 right )
		{
			switch( operation )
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
				default:
					throw DynamicOperation.CannotPerform( left, operation, right );
			}
		}

		/// <summary>
		/// left widens to Int64, so arithmetic and bitwise results are boxed Int64, e.g.
		/// Int32.MaxValue + 1L gives 2147483648. There are no shift cases, because a shift count
		/// must be an Int32, so LeftShift and RightShift fall to the throw.
		/// </summary>
		private Object AgainstInt64( Int32 left, BinaryOperationType operation, Int64 right )
		{
			switch( operation )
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
				default:
					throw DynamicOperation.CannotPerform( left, operation, right );
			}
		}

		/// <summary>
		/// left converts to Decimal exactly, and results are boxed Decimal. Decimal arithmetic
		/// throws OverflowException instead of wrapping, and DivideByZeroException on a zero
		/// divisor. Shift and bitwise operations have no case and throw CannotPerform.
		/// </summary>
		private Object AgainstDecimal( Int32 left, BinaryOperationType operation, Decimal right )
		{
			switch( operation )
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
				default:
					throw DynamicOperation.CannotPerform( left, operation, right );
			}
		}

		/// <summary>
		/// left converts to Single, which rounds magnitudes beyond 2^24: 16777217 compares equal to
		/// 16777216f. Division or remainder by zero gives Infinity or NaN instead of throwing.
		/// Bitwise and shift operations throw CannotPerform.
		/// </summary>
		private Object AgainstSingle( Int32 left, BinaryOperationType operation, Single right )
		{
			switch( operation )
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
				default:
					throw DynamicOperation.CannotPerform( left, operation, right );
			}
		}

		/// <summary>
		/// Every Int32 converts to Double exactly, so only the right side limits precision. Results
		/// are boxed Double, and division by zero yields Infinity or NaN rather than an exception.
		/// </summary>
		private Object AgainstDouble( Int32 left, BinaryOperationType operation, Double right )
		{
			switch( operation )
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
				default:
					throw DynamicOperation.CannotPerform( left, operation, right );
			}
		}

		/// <summary>
		/// SByte promotes to Int32 with sign extension, giving boxed Int32 results with the same
		/// masking and wrapping as in AgainstInt16.
		/// </summary>
		private Object AgainstSByte( Int32 left, BinaryOperationType operation, SByte right )
		{
			switch( operation )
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
					// The same explicit sign-extending widening as in AgainstInt16, so 4 |
					// (SByte)-1 gives -1.
					Int32 temp	= right;
					return left | temp;
				default:
					throw DynamicOperation.CannotPerform( left, operation, right );
			}
		}

		/// <summary>
		/// UInt16 promotes to Int32 with no sign change, so 65535 stays positive and results are
		/// boxed Int32. A shift count of 65535 uses only its low five bits and shifts by 31.
		/// </summary>
		private Object AgainstUInt16( Int32 left, BinaryOperationType operation, UInt16 right )
		{
			switch( operation )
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
				default:
					throw DynamicOperation.CannotPerform( left, operation, right );
			}
		}

		/// <summary>
		/// An Int32 and a UInt32 both promote to Int64, so arithmetic and bitwise results are boxed
		/// Int64, not Int32 or UInt32. For example, -1 + 1u gives 0L, -1 &lt; 1u is true, and -1
		/// &amp; 5u gives 5L because left is sign-extended. There are no shift cases, since a
		/// UInt32 count is not an Int32, so shifts throw CannotPerform.
		/// </summary>
		private Object AgainstUInt32( Int32 left, BinaryOperationType operation, UInt32 right )
		{
			switch( operation )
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
				default:
					throw DynamicOperation.CannotPerform( left, operation, right );
			}
		}
	}
}
