/*
 * Adapts Byte to the PrimitiveCast contract so a dynamic layer can convert, parse and combine byte
 * values whose type is known only at run time. The cast methods unbox the input and pick a branch
 * from the IdentifierType code. On a type with no branch, or on any exception, they hand over to
 * the base class. The Parse overloads throw on bad text, while the TryParse overloads return false
 * with a null result, and both turn a format string into NumberStyles through DynamicCast.
 * PerformOperation picks a typed helper from the runtime type of the right operand, and each
 * helper applies the C# operator, so results take the promoted type rather than Byte.
 */
using System;
using System.Globalization;
using System.Reflection;

namespace Enterprise.Reflection
{
	public class BytePrimitive : PrimitiveCast
	{
		/// <summary>
		/// Both handles are set once per instance and handed out by TypeBase and TypeDetail without
		/// further lookup.
		/// </summary>
		private Type _baseType = typeof(Byte);
		private TypeInfo _typeInfo = typeof(Byte).GetTypeInfo();

		public override Type TypeBase
		{
			get { return _baseType; }
		}

		public override TypeInfo TypeDetail
		{
			get { return _typeInfo; }
		}

		/// <summary>
		/// Reports true so callers may use the Parse and TryParse overloads of this class for Byte.
		/// </summary>
		public override Boolean IsParsable
		{
			get { return true; }
		}

		/// <summary>
		/// Unboxing throws when value is null or any other boxed type, even an Int32 holding 5;
		/// that exception is swallowed and the base class gets the call. Widening targets keep the
		/// number, e.g. 200 to Int64 stays 200, while SByte wraps in the default unchecked context,
		/// so 200 becomes -56.
		/// </summary>
		public override Boolean TryExplicitCast(Object value, Type resultType, out Object result)
		{
			try
			{
				Byte oldValue = (Byte)value;

				switch (OpenIdentifier.GetIdentifierCode(resultType))
				{
					// ToString formats with the current culture.
					case IdentifierType.String:
						result = oldValue.ToString();
						return true;
					case IdentifierType.Byte:
						result = oldValue;
						return true;
					case IdentifierType.Int16:
						result = (Int16)oldValue;
						return true;
					case IdentifierType.Int32:
						result = (Int32)oldValue;
						return true;
					case IdentifierType.Int64:
						result = (Int64)oldValue;
						return true;
					case IdentifierType.UInt16:
						result = (UInt16)oldValue;
						return true;
					case IdentifierType.UInt32:
						result = (UInt32)oldValue;
						return true;
					case IdentifierType.UInt64:
						result = (UInt64)oldValue;
						return true;
					case IdentifierType.SByte:
						result = (SByte)oldValue;
						return true;
					case IdentifierType.Decimal:
						result = (Decimal)oldValue;
						return true;
					case IdentifierType.Single:
						result = (Single)oldValue;
						return true;
					case IdentifierType.Double:
						result = (Double)oldValue;
						return true;
				}
			}
			catch { }

			// Reached for result types with no case above, such as Boolean, or after a caught
			// exception; the base implementation decides the final result and return value.
			result = (Byte)0;
			return base.TryExplicitCast(value, resultType, out result);
		}

		/// <summary>
		/// Accepts a boxed Byte, returned as is, or a String parsed with Byte.Parse in the current
		/// culture. A null value throws on GetType, and text such as "300" or "abc" throws from
		/// Parse; both are caught and, like any other input type, decided by the base class.
		/// </summary>
		public override Boolean TryImplicitCast(Object value, out Object result)
		{
			try
			{
				IdentifierType valueType = OpenIdentifier.GetIdentifierCode(value.GetType());

				switch (valueType)
				{
					case IdentifierType.Byte:
						result = (Byte)value;
						return true;
					case IdentifierType.String:
						result = Byte.Parse((String)value);
						return true;
				}
			}
			catch { }

			result = (Byte)0;
			return base.TryImplicitCast(value, out result);
		}

		/// <summary>
		/// Throws FormatException on text that is not an integer and OverflowException outside 0 to
		/// 255, e.g. "256".
		/// </summary>
		public override Object Parse(String value)
		{
			return Byte.Parse(value);
		}

		/// <summary>
		/// The format string is used only to look up a NumberStyles through
		/// DynamicCast.GetNumberStyle; with no style found, parsing falls back to the plain
		/// overload.
		/// </summary>
		public override Object Parse(String value, String format)
		{
			NumberStyles? style = DynamicCast.GetNumberStyle(format);

			if (style.HasValue)
				return Byte.Parse(value, style.Value);

			return Byte.Parse(value);
		}

		/// <summary>
		/// A null provider means the current culture's signs and separators.
		/// </summary>
		public override Object Parse(String value, IFormatProvider provider)
		{
			return Byte.Parse(value, provider);
		}

		/// <summary>
		/// Same style lookup as the two-string overload, with the provider applied on both paths.
		/// </summary>
		public override Object Parse(String value, String format, IFormatProvider provider)
		{
			NumberStyles? style = DynamicCast.GetNumberStyle(format);

			if (style.HasValue)
				return Byte.Parse(value, style.Value, provider);

			return Byte.Parse(value, provider);
		}

		/// <summary>
		/// On failure result is null rather than 0, so callers must check the returned flag before
		/// unboxing.
		/// </summary>
		public override Boolean TryParse(String value, out Object result)
		{
			Byte corvertedValue;
			if (Byte.TryParse(value, out corvertedValue))
			{
				result = corvertedValue;
				return true;
			}

			result = null;
			return false;
		}

		/// <summary>
		/// Routes through the four-argument overload with a null provider, which Byte.TryParse
		/// treats as the current culture.
		/// </summary>
		public override Boolean TryParse(String value, String format, out Object result)
		{
			return TryParse(value, format, null, out result);
		}

		/// <summary>
		/// Passes a null format, so the style is whatever GetNumberStyle gives for null, or
		/// NumberStyles.Integer if it gives nothing.
		/// </summary>
		public override Boolean TryParse(String value, IFormatProvider provider, out Object result)
		{
			return TryParse(value, null, provider, out result);
		}

		public override Boolean TryParse(String value, String format, IFormatProvider provider, out Object result)
		{
			NumberStyles? style = DynamicCast.GetNumberStyle(format);

			Byte corvertedValue;
			// NumberStyles.Integer allows surrounding white space and a leading sign, so " 42 "
			// parses to 42 while "-1" fails as out of range.
			if (Byte.TryParse(value, style ?? NumberStyles.Integer, provider, out corvertedValue))
			{
				result = corvertedValue;
				return true;
			}

			result = null;
			return false;
		}

		/// <summary>
		/// The right operand's runtime type picks a typed helper. A type with no helper gets one
		/// conversion attempt, and if that fails the exception from DynamicOperation.CannotPerform
		/// is thrown. Unlike the cast methods nothing here is caught, so a non-Byte left operand or
		/// an integer division by zero propagates to the caller.
		/// </summary>
		public override Object PerformOperation(Object left, BinaryOperationType operation, Object right)
		{
			// A String on the right is handed to StringPrimitive.PerformOperationInverted with the
			// operands swapped, letting that class decide the outcome; this runs before left is
			// unboxed, so it does not require left to be a Byte.
			if (right is String)
				return new StringPrimitive().PerformOperationInverted(right, operation, left);

			Byte leftValue = (Byte)left;

			if (right is Byte)
				return AgainstByte(leftValue, operation, (Byte)right);
			if (right is Int16)
				return AgainstInt16(leftValue, operation, (Int16)right);
			if (right is Int32)
				return AgainstInt32(leftValue, operation, (Int32)right);
			if (right is Int64)
				return AgainstInt64(leftValue, operation, (Int64)right);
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
			// Any other right type gets one chance to become a Byte through
			// DynamicCast.TryOpenCast; on success the result is computed as Byte against Byte.
			if (DynamicCast.TryOpenCast(right, typeof(Byte), out Object castedValue))
				return AgainstByte(leftValue, operation, (Byte)castedValue);

			throw DynamicOperation.CannotPerform(left, operation, right);
		}

		/// <summary>
		/// C# promotes both bytes to Int32 before each operator, so arithmetic and bitwise results
		/// are boxed Int32 and never wrap at 255: 200 + 100 gives 300 and 1 - 2 gives -1. Divide
		/// and Remainder throw DivideByZeroException when right is 0, and shift counts use only
		/// their low five bits, so 1 &lt;&lt; 33 yields 2.
		/// </summary>
		private Object AgainstByte(Byte left, BinaryOperationType operation, Byte right)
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
				default:
					throw DynamicOperation.CannotPerform(left, operation, right);
			}
		}

		/// <summary>
		/// Byte and Int16 both widen to Int32, so 10 - 300 gives -290; a negative shift count is
		/// masked too, so 1 &lt;&lt; -1 acts as 1 &lt;&lt; 31 and gives -2147483648.
		/// </summary>
		private Object AgainstInt16(Byte left, BinaryOperationType operation, Int16 right)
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
				default:
					throw DynamicOperation.CannotPerform(left, operation, right);
			}
		}

		/// <summary>
		/// Results are Int32; in the default unchecked context 255 + Int32.MaxValue wraps to
		/// -2147483394 instead of throwing.
		/// </summary>
		private Object AgainstInt32(Byte left, BinaryOperationType operation, Int32 right)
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
				default:
					throw DynamicOperation.CannotPerform(left, operation, right);
			}
		}

		/// <summary>
		/// The byte widens to Int64 and results are Int64; LeftShift and RightShift have no case
		/// here and end in the default throw.
		/// </summary>
		private Object AgainstInt64(Byte left, BinaryOperationType operation, Int64 right)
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
					return (Int64)left / right;
				case BinaryOperationType.Remainder:
					return (Int64)left % right;
				case BinaryOperationType.LessThan:
					return (Int64)left < right;
				case BinaryOperationType.LessThanOrEqual:
					return (Int64)left <= right;
				case BinaryOperationType.GreaterThan:
					return (Int64)left > right;
				case BinaryOperationType.GreaterThanOrEqual:
					return (Int64)left >= right;
				case BinaryOperationType.Equals:
					return (Int64)left == right;
				case BinaryOperationType.NotEquals:
					return (Int64)left != right;
				case BinaryOperationType.LogicalAnd:
					return left & right;
				case BinaryOperationType.LogicalExclusiveOr:
					return left ^ right;
				case BinaryOperationType.LogicalOr:
					return left | right;
				default:
					throw DynamicOperation.CannotPerform(left, operation, right);
			}
		}

		/// <summary>
		/// Results are Decimal, e.g. 1 / 3m gives 0.3333333333333333333333333333, and dividing by
		/// 0m throws DivideByZeroException; shifts and bitwise operations end in the default throw.
		/// </summary>
		private Object AgainstDecimal(Byte left, BinaryOperationType operation, Decimal right)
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
				default:
					throw DynamicOperation.CannotPerform(left, operation, right);
			}
		}

		/// <summary>
		/// Results are Single and division by zero does not throw: 5 / 0f gives positive infinity
		/// and 5 % 0f gives NaN, against which every comparison except NotEquals returns false.
		/// </summary>
		private Object AgainstSingle(Byte left, BinaryOperationType operation, Single right)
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
				default:
					throw DynamicOperation.CannotPerform(left, operation, right);
			}
		}

		/// <summary>
		/// Behaves like the Single helper but in Double precision.
		/// </summary>
		private Object AgainstDouble(Byte left, BinaryOperationType operation, Double right)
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
				default:
					throw DynamicOperation.CannotPerform(left, operation, right);
			}
		}

		/// <summary>
		/// Byte and SByte both widen to Int32, so signs survive: 10 + (-20) gives -10, and 10 &amp;
		/// -1 gives 10 because -1 has every bit set.
		/// </summary>
		private Object AgainstSByte(Byte left, BinaryOperationType operation, SByte right)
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
				default:
					throw DynamicOperation.CannotPerform(left, operation, right);
			}
		}

		/// <summary>
		/// Both operands widen to Int32, so 1 - 2 gives -1 rather than an unsigned wrap.
		/// </summary>
		private Object AgainstUInt16(Byte left, BinaryOperationType operation, UInt16 right)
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
				default:
					throw DynamicOperation.CannotPerform(left, operation, right);
			}
		}

		/// <summary>
		/// Here the byte converts to UInt32 and results are UInt32, so in the default unchecked
		/// context 1 - 2 wraps to 4294967295; shifts have no case and end in the default throw.
		/// </summary>
		private Object AgainstUInt32(Byte left, BinaryOperationType operation, UInt32 right)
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
				default:
					throw DynamicOperation.CannotPerform(left, operation, right);
			}
		}

		/// <summary>
		/// The byte converts to UInt64 and results are UInt64, so 1 - 2 wraps to
		/// 18446744073709551615 in the default unchecked context; shifts are not handled.
		/// </summary>
		private Object AgainstUInt64(Byte left, BinaryOperationType operation, UInt64 right)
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
				default:
					throw DynamicOperation.CannotPerform(left, operation, right);
			}
		}
	}
}
