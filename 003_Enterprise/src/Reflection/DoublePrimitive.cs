/*
 * Adapts System.Double to the PrimitiveCast contract, converting, parsing and combining boxed
 * values chosen at run time. Conversions switch on the IdentifierType code reported by
 * OpenIdentifier, and unlisted types or exceptions raised inside a switch fall through to the
 * PrimitiveCast base. Unlike the decimal adapter, it has no class-level culture. Overloads without
 * a provider therefore format and parse with the current culture, so results can differ between
 * regional settings. PerformOperation picks a typed helper from the right operand's runtime type
 * and applies the operator in double arithmetic.
 */
using System;
using System.Reflection;
using System.Globalization;

namespace Enterprise.Reflection
{
	public class DoublePrimitive : PrimitiveCast
	{
		/// <summary>
		/// The handled type and its TypeInfo come from per-instance fields set once at
		/// construction.
		/// </summary>
		public override Type TypeBase { get { return _baseType; } }

		public override TypeInfo TypeDetail { get { return _typeInfo; } }

		/// <summary>
		/// Reports that the Parse and TryParse members below are implemented.
		/// </summary>
		public override bool IsParsable { get { return true; } }
		private Type _baseType = typeof(Double);
		private TypeInfo _typeInfo = typeof(Double).GetTypeInfo();

		/// <summary>
		/// Converts a boxed double to the type named by resultType. The unboxing cast accepts only
		/// a boxed double; a boxed float, a boxed int or null throws, and the empty catch hands the
		/// call to the base. The decimal case throws OverflowException for NaN, infinities and
		/// magnitudes beyond decimal's range, which also ends in the base. In-range values cast to
		/// integer types truncate toward zero: 3.9 becomes 3, and -3.9 becomes -3.
		/// </summary>
		public override bool TryExplicitCast(object value, Type resultType, out object result)
		{
			try
			{
				double preCast = (double)value;
				switch (OpenIdentifier.GetIdentifierCode(resultType))
				{
					case IdentifierType.String:
						// Uses the parameterless ToString, so the separator follows the current
						// culture: 1.5 becomes "1,5" under a culture that uses a comma.
						result = preCast.ToString();
						return true;
					case IdentifierType.Byte:
						result = (byte)preCast;
						return true;
					case IdentifierType.Int16:
						result = (Int16)preCast;
						return true;
					case IdentifierType.Int32:
						result = (Int32)preCast;
						return true;
					case IdentifierType.Int64:
						result = (Int64)preCast;
						return true;
					case IdentifierType.UInt16:
						result = (UInt16)preCast;
						return true;
					case IdentifierType.UInt32:
						result = (UInt32)preCast;
						return true;
					case IdentifierType.UInt64:
						result = (UInt64)preCast;
						return true;
					case IdentifierType.SByte:
						result = (SByte)preCast;
						return true;
					case IdentifierType.Decimal:
						result = (decimal)preCast;
						return true;
					case IdentifierType.Single:
						// Narrowing to Single rounds to the nearest float. Magnitudes beyond
						// float's range become infinity instead of throwing.
						result = (Single)preCast;
						return true;
					case IdentifierType.Double:
						result = (Double)preCast;
						return true;
				}
			}
			catch { }
			// Reached for unlisted targets such as Boolean and after any exception caught above.
			// The base assigns the final result.
			result = 0D;
			return base.TryExplicitCast(value, resultType, out result);
		}

		/// <summary>
		/// Widens a boxed value of a listed source type to double, choosing the branch by its
		/// runtime type. A null value makes GetType throw; that is caught, and the base tries
		/// instead, as it does for Decimal and any other unlisted source. Large Int64 or UInt64
		/// values can lose digits: 9007199254740993 becomes 9007199254740992, the nearest double.
		/// </summary>
		public override bool TryImplicitCast(object value, out object result)
		{
			try
			{
				double trans = 0D;
				switch (OpenIdentifier.GetIdentifierCode(value.GetType()))
				{
					case IdentifierType.String:
						// Without a provider or style, this uses the current culture with Float
						// and AllowThousands. A malformed string throws FormatException, which is
						// caught and sent to the base.
						result = Double.Parse((string)value);
						return true;
					case IdentifierType.Byte:
						result = trans = (Double)((byte)value);
						return true;
					case IdentifierType.Int16:
						result = trans = (Double)((Int16)value);
						return true;
					case IdentifierType.Int32:
						result = trans = (Double)((Int32)value);
						return true;
					case IdentifierType.Int64:
						result = trans = (Double)((Int64)value);
						return true;
					case IdentifierType.UInt16:
						result = trans = (Double)((UInt16)value);
						return true;
					case IdentifierType.UInt32:
						result = trans = (Double)((UInt32)value);
						return true;
					case IdentifierType.UInt64:
						result = trans = (Double)((UInt64)value);
						return true;
					case IdentifierType.SByte:
						result = trans = (Double)((SByte)value);
						return true;
					case IdentifierType.Single:
						// A float widens exactly, keeping its own rounding: 0.1f becomes about
						// 0.100000001490116, not 0.1.
						result = trans = (Single)value;
						return true;
					case IdentifierType.Double:
						result = (Double)value;
						return true;
				}
			}
			catch { }
			result = 0D;
			return base.TryImplicitCast(value, out result);
		}

		/// <summary>
		/// Throws on malformed or null input instead of returning a flag, and reads separators from
		/// the current culture.
		/// </summary>
		public override object Parse(string value)
		{
			return Double.Parse(value);
		}

		/// <summary>
		/// When GetNumberStyle yields null, Double.Parse's default Float and AllowThousands styles
		/// apply.
		/// </summary>
		public override object Parse(string value, string format)
		{
			var fmt = DynamicCast.GetNumberStyle(format);
			if (fmt == null) return Double.Parse(value);
			return Double.Parse(value, fmt.Value);
		}

		/// <summary>
		/// A null provider lets Double.Parse use the current culture.
		/// </summary>
		public override object Parse(string value, IFormatProvider provider)
		{
			return Double.Parse(value, provider);
		}

		public override object Parse(string value, string format, IFormatProvider provider)
		{
			var fmt = DynamicCast.GetNumberStyle(format);
			if (fmt == null) return Double.Parse(value, provider);
			return Double.Parse(value, fmt.Value, provider);
		}

		/// <summary>
		/// Behaves like the four-argument overload with no format and no provider: current culture,
		/// with Float and AllowThousands. Null or unparsable input returns false with a null
		/// result.
		/// </summary>
		public override bool TryParse(string value, out object result)
		{
			Double val;
			if (Double.TryParse(value, out val))
			{
				result = val;
				return true;
			}
			result = null;
			return false;
		}

		/// <summary>
		/// The null provider passes through unchanged, so the current culture applies.
		/// </summary>
		public override bool TryParse(string value, string format, out object result)
		{
			return TryParse(value, format, null, out result);
		}

		/// <summary>
		/// Passes a null format, so the style depends on what GetNumberStyle returns for null. A
		/// null style falls back to Float and AllowThousands.
		/// </summary>
		public override bool TryParse(string value, IFormatProvider provider, out object result)
		{
			return TryParse(value, null, provider, out result);
		}

		/// <summary>
		/// The fallback style equals Double.Parse's own default, so with no format TryParse and
		/// Parse accept the same strings. Example: "1,234.5" under en-US yields 1234.5.
		/// </summary>
		public override bool TryParse(string value, string format, IFormatProvider provider, out object result)
		{
			var fmt = DynamicCast.GetNumberStyle(format);
			Double val;
			if (Double.TryParse(value, fmt ?? (NumberStyles.Float | NumberStyles.AllowThousands), provider, out val))
			{
				result = val;
				return true;
			}
			result = null;
			return false;
		}

		/// <summary>
		/// Applies a binary operator with a double on the left, which must be a boxed double. The
		/// unboxing is not guarded, so any other left type throws InvalidCastException to the
		/// caller. Right operands are matched by runtime type. Decimal and other unlisted types
		/// reach TryOpenCast, which tries to convert them to double before AgainstDouble runs. If
		/// that fails, the CannotPerform exception is thrown.
		/// </summary>
		public override object PerformOperation(object left, BinaryOperationType operation, object right)
		{

			// A string right operand is sent to StringPrimitive before left is unboxed, with the
			// string passed first.
			if (right is string) return new StringPrimitive().PerformOperationInverted(right, operation, left);

			double dl = (double)left;
			if (right is byte) return AgainstByte(dl, operation, (byte)right);
			if (right is Int16) return AgainstInt16(dl, operation, (Int16)right);
			if (right is Int32) return AgainstInt32(dl, operation, (Int32)right);
			if (right is Int64) return AgainstInt64(dl, operation, (Int64)right);
			if (right is Single) return AgainstSingle(dl, operation, (Single)right);
			if (right is Double) return AgainstDouble(dl, operation, (Double)right);
			if (right is SByte) return AgainstSByte(dl, operation, (SByte)right);
			if (right is UInt16) return AgainstUInt16(dl, operation, (UInt16)right);
			if (right is UInt32) return AgainstUInt32(dl, operation, (UInt32)right);
			if (right is UInt64) return AgainstUInt64(dl, operation, (UInt64)right);
			Object rs;
			if (DynamicCast.TryOpenCast(right, typeof(Double), out rs)) return AgainstDouble(dl, operation, (double)rs);

			throw DynamicOperation.CannotPerform(left, operation, right);
		}

		/// <summary>
		/// The byte converts implicitly to double before each operator. This arithmetic does not
		/// throw: 1.0 Divide 0 gives positive infinity, while 0.0 Divide 0 and any Remainder by 0
		/// give NaN. NaN compares unequal to everything, so Equals returns false and NotEquals
		/// true. Arithmetic cases return a boxed double and comparisons a boxed bool; an operator
		/// missing from the switch reaches CannotPerform.
		/// </summary>
		private object AgainstByte(double left, BinaryOperationType operation, byte right)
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
		/// Same operator table as AgainstByte, with the Int16 converted exactly to double.
		/// </summary>
		private object AgainstInt16(double left, BinaryOperationType operation, Int16 right)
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
		/// Same operator table as AgainstByte, with the Int32 converted exactly to double.
		/// </summary>
		private object AgainstInt32(double left, BinaryOperationType operation, Int32 right)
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
		/// Int64 magnitudes above 2^53 are rounded on conversion. A left value of
		/// 9007199254740992.0 therefore Equals the long 9007199254740993.
		/// </summary>
		private object AgainstInt64(double left, BinaryOperationType operation, Int64 right)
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
		/// The float is widened before the operator, so 0.1 Equals 0.1f is false, because the
		/// widened float is about 0.100000001490116.
		/// </summary>
		private object AgainstSingle(double left, BinaryOperationType operation, Single right)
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
		/// Serves both double right operands and values that TryOpenCast converted to double.
		/// </summary>
		private object AgainstDouble(double left, BinaryOperationType operation, Double right)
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
		/// Same operator table as AgainstByte, with the SByte converted exactly, sign included.
		/// </summary>
		private object AgainstSByte(double left, BinaryOperationType operation, SByte right)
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
		/// Same operator table as AgainstByte, with the UInt16 converted exactly to double.
		/// </summary>
		private object AgainstUInt16(double left, BinaryOperationType operation, UInt16 right)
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
		/// Same operator table as AgainstByte, with the UInt32 converted exactly to double.
		/// </summary>
		private object AgainstUInt32(double left, BinaryOperationType operation, UInt32 right)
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
		/// UInt64 values above 2^53 are rounded on conversion, as Int64 values are, so equality
		/// tests can match neighbouring integers.
		/// </summary>
		private object AgainstUInt64(double left, BinaryOperationType operation, UInt64 right)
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
	}
}
