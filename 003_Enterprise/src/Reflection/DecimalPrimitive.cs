/*
 * Adapts System.Decimal to the PrimitiveCast contract, so that boxed values can be converted,
 * parsed and combined by their runtime type. Conversions switch on the IdentifierType code that
 * OpenIdentifier reports for the source or target type. Any case not handled here, or any
 * exception thrown inside a switch, falls through to the PrimitiveCast base implementation.
 * Parsing and string output use the static DefaultCulture whenever no provider is given, so one
 * setting governs every instance. PerformOperation picks a typed helper from the right operand's
 * runtime type, and that helper widens the operand to decimal before applying the operator. Two
 * static helpers convert a decimal to and from the 16-byte layout of Decimal.GetBits.
 */
using System;
using System.Reflection;
using System.Globalization;

namespace Enterprise.Reflection
{
	public class DecimalPrimitive : PrimitiveCast
	{
		/// <summary>
		/// Shared by every instance, so any assignment changes how all later parses and string
		/// conversions read separators. With the en-US default, "1,234.5" parses under
		/// NumberStyles.Number to 1234.5m. If it is set to null, the framework's Parse and ToString
		/// calls fall back to the current culture.
		/// </summary>
		public static CultureInfo DefaultCulture { get; set; } = new CultureInfo("en-US");
		/// <summary>
		/// Reports System.Decimal as the handled type. The value, like TypeDetail's, comes from a
		/// per-instance field set once at construction.
		/// </summary>
		public override Type TypeBase { get { return _baseType; } }

		public override TypeInfo TypeDetail { get { return _typeInfo; } }

		/// <summary>
		/// Reports that the Parse and TryParse members of this class are implemented.
		/// </summary>
		public override bool IsParsable { get { return true; } }
		private Type _baseType = typeof(Decimal);
		private TypeInfo _typeInfo = typeof(Decimal).GetTypeInfo();

		/// <summary>
		/// Converts a boxed decimal to the type named by resultType. The unboxing cast accepts only
		/// a boxed decimal; any other type, or null, throws, and the empty catch then hands the
		/// call to the base class. Casts to integer types truncate toward zero and throw
		/// OverflowException when the value is out of range. For example, 300.7m becomes 300 for
		/// Int16, but for Byte it overflows and also goes to the base.
		/// </summary>
		public override bool TryExplicitCast(object value, Type resultType, out object result)
		{
			try
			{
				decimal preCast = (decimal)value;
				switch (OpenIdentifier.GetIdentifierCode(resultType))
				{
					case IdentifierType.String:
						// Formats with DefaultCulture, so the separators match what this class's
						// Parse overloads read back.
						result = preCast.ToString(DefaultCulture);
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
						// The Single and Double casts do not throw, but they drop digits beyond
						// the precision of those types, because decimal's 28 to 29 significant
						// digits do not fit.
						result = (Single)preCast;
						return true;
					case IdentifierType.Double:
						result = (Double)preCast;
						return true;
				}
			}
			catch { }
			// Reached for target types the switch does not list, such as Boolean, and after any
			// exception caught above. The placeholder zero is replaced by whatever the base
			// assigns.
			result = Decimal.Zero;
			return base.TryExplicitCast(value, resultType, out result);
		}
		/// <summary>
		/// Widens a boxed value of a listed source type into a decimal, choosing the branch by the
		/// runtime type of value. A null value makes GetType throw; that exception is caught, and
		/// the call passes to the base just as it does for any unlisted type. Single and Double are
		/// not listed here, so a boxed double reaches the base instead of being converted in this
		/// method.
		/// </summary>
		public override bool TryImplicitCast(object value, out object result)
		{
			try
			{
				Decimal trans;
				trans = Decimal.Zero;
				switch (OpenIdentifier.GetIdentifierCode(value.GetType()))
				{
					case IdentifierType.String:
						// Decimal.Parse with a provider uses NumberStyles.Number, so "-12.50"
						// gives -12.50m. "1e3" throws FormatException, and the catch turns that
						// into a base-class attempt.
						result = Decimal.Parse((string)value,DefaultCulture);
						return true;
					case IdentifierType.Byte:
						// Each integer branch unboxes with its exact type before widening. Every
						// integer type fits in decimal, so these conversions are exact.
						result = trans = (Decimal)((byte)value);
						return true;
					case IdentifierType.Int16:
						result = trans = (Decimal)((Int16)value);
						return true;
					case IdentifierType.Int32:
						result = trans = (Decimal)((Int32)value);
						return true;
					case IdentifierType.Int64:
						result = trans = (Decimal)((Int64)value);
						return true;
					case IdentifierType.UInt16:
						result = trans = (Decimal)((UInt16)value);
						return true;
					case IdentifierType.UInt32:
						result = trans = (Decimal)((UInt32)value);
						return true;
					case IdentifierType.UInt64:
						result = trans = (Decimal)((UInt64)value);
						return true;
					case IdentifierType.SByte:
						result = trans = (Decimal)((SByte)value);
						return true;
					case IdentifierType.Decimal:
						result = (Decimal)value;
						return true;
				}
			}
			catch { }
			result = Decimal.Zero;
			return base.TryImplicitCast(value, out result);
		}

		/// <summary>
		/// Throws FormatException, OverflowException or ArgumentNullException on bad input instead
		/// of returning a flag, unlike TryParse.
		/// </summary>
		public override object Parse(string value)
		{
			return Decimal.Parse(value,DefaultCulture);
		}

		/// <summary>
		/// DynamicCast.GetNumberStyle maps the format string to NumberStyles. When it yields null,
		/// the call falls back to the culture-only overload, which applies NumberStyles.Number.
		/// </summary>
		public override object Parse(string value, string format)
		{
			var fmt = DynamicCast.GetNumberStyle(format);
			if (fmt == null) return Decimal.Parse(value,DefaultCulture);
			return Decimal.Parse(value, fmt.Value,DefaultCulture);
		}

		/// <summary>
		/// A null provider is replaced by DefaultCulture, so passing null here does not mean the
		/// current culture.
		/// </summary>
		public override object Parse(string value, IFormatProvider provider)
		{
			return Decimal.Parse(value, provider ?? DefaultCulture);
		}

		/// <summary>
		/// Combines the two fallbacks: a format with no matching style parses as
		/// NumberStyles.Number, and a null provider becomes DefaultCulture.
		/// </summary>
		public override object Parse(string value, string format, IFormatProvider provider)
		{
			var fmt = DynamicCast.GetNumberStyle(format);
			if (fmt == null) return Decimal.Parse(value, provider ?? DefaultCulture);
			return Decimal.Parse(value, fmt.Value, provider ?? DefaultCulture);
		}

		/// <summary>
		/// Passes NumberStyles.Number explicitly, the same style Decimal.Parse assumes, so Parse
		/// and TryParse accept the same strings under DefaultCulture. Null or unparsable input
		/// returns false, and result is then null rather than a boxed zero.
		/// </summary>
		public override bool TryParse(string value, out object result)
		{
			Decimal val;
			if (Decimal.TryParse(value, NumberStyles.Number, DefaultCulture, out val))
			{
				result = val;
				return true;
			}
			result = null;
			return false;
		}

		/// <summary>
		/// Delegates to the four-argument overload with DefaultCulture as the provider.
		/// </summary>
		public override bool TryParse(string value, string format, out object result)
		{
			return TryParse(value, format, DefaultCulture, out result);
		}

		/// <summary>
		/// Passes a null format, so the style depends on what GetNumberStyle returns for null. If
		/// that is null, NumberStyles.Number applies.
		/// </summary>
		public override bool TryParse(string value, IFormatProvider provider, out object result)
		{
			return TryParse(value, null, provider ?? DefaultCulture, out result);
		}

		/// <summary>
		/// When the format maps to no style, NumberStyles.Number is used, and a null provider
		/// becomes DefaultCulture. On failure, result is null.
		/// </summary>
		public override bool TryParse(string value, string format, IFormatProvider provider, out object result)
		{
			var fmt = DynamicCast.GetNumberStyle(format);
			Decimal val;
			if (Decimal.TryParse(value, fmt ?? NumberStyles.Number, provider ?? DefaultCulture , out val))
			{
				result = val;
				return true;
			}
			result = null;
			return false;
		}

		/// <summary>
		/// Applies a binary operator with a decimal on the left. The left operand must be a boxed
		/// decimal, and the unboxing is not guarded, so any other type throws InvalidCastException
		/// to the caller. The right operand is matched by runtime type in the order written.
		/// Single, Double and any other type reach TryOpenCast, which tries to convert the value to
		/// decimal before AgainstDecimal runs. Only if that fails is the CannotPerform exception
		/// thrown.
		/// </summary>
		public override object PerformOperation(object left, BinaryOperationType operation, object right)
		{
			// A string right operand is checked before left is unboxed. It goes to a new
			// StringPrimitive, with the string passed first and the operation unchanged.
			if (right is string) return new StringPrimitive().PerformOperationInverted(right, operation, left);

			decimal dl = (decimal)left;
			if (right is byte) return AgainstByte(dl, operation, (byte)right);
			if (right is Int16) return AgainstInt16(dl, operation, (Int16)right);
			if (right is Int32) return AgainstInt32(dl, operation, (Int32)right);
			if (right is Int64) return AgainstInt64(dl, operation, (Int64)right);
			if (right is Decimal) return AgainstDecimal(dl, operation, (Decimal)right);
			if (right is SByte) return AgainstSByte(dl, operation, (SByte)right);
			if (right is UInt16) return AgainstUInt16(dl, operation, (UInt16)right);
			if (right is UInt32) return AgainstUInt32(dl, operation, (UInt32)right);
			if (right is UInt64) return AgainstUInt64(dl, operation, (UInt64)right);
			Object rs;
			if (DynamicCast.TryOpenCast(right, typeof(Decimal), out rs)) return AgainstDecimal(dl, operation, (Decimal)rs);

			throw DynamicOperation.CannotPerform(left, operation, right);
		}

		/// <summary>
		/// Widens the byte to decimal and applies the operator. Arithmetic cases return a boxed
		/// decimal and comparisons a boxed bool. Division or remainder by zero throws
		/// DivideByZeroException, and results beyond decimal's range throw OverflowException.
		/// Example: 7.5m Remainder 2 gives 1.5m. Any operator not in the switch falls to
		/// CannotPerform.
		/// </summary>
		private object AgainstByte(decimal left, BinaryOperationType operation, byte right)
		{
			switch (operation)
			{
				case BinaryOperationType.Add: return left + (decimal)right;
				case BinaryOperationType.Subtract: return left - (decimal)right;
				case BinaryOperationType.Multiply: return left * (decimal)right;
				case BinaryOperationType.Divide: return left / (decimal)right;
				case BinaryOperationType.Remainder: return left % (decimal)right;
				case BinaryOperationType.LessThan: return left < (decimal)right;
				case BinaryOperationType.LessThanOrEqual: return left <= (decimal)right;
				case BinaryOperationType.GreaterThan: return left > (decimal)right;
				case BinaryOperationType.GreaterThanOrEqual: return left >= (decimal)right;
				case BinaryOperationType.Equals: return left == (decimal)right;
				case BinaryOperationType.NotEquals: return left != (decimal)right;
			}
			throw DynamicOperation.CannotPerform(left, operation, right);
		}

		/// <summary>
		/// Same operator table as AgainstByte, with the Int16 widened exactly to decimal.
		/// </summary>
		private object AgainstInt16(decimal left, BinaryOperationType operation, Int16 right)
		{
			switch (operation)
			{
				case BinaryOperationType.Add: return left + (decimal)right;
				case BinaryOperationType.Subtract: return left - (decimal)right;
				case BinaryOperationType.Multiply: return left * (decimal)right;
				case BinaryOperationType.Divide: return left / (decimal)right;
				case BinaryOperationType.Remainder: return left % (decimal)right;
				case BinaryOperationType.LessThan: return left < (decimal)right;
				case BinaryOperationType.LessThanOrEqual: return left <= (decimal)right;
				case BinaryOperationType.GreaterThan: return left > (decimal)right;
				case BinaryOperationType.GreaterThanOrEqual: return left >= (decimal)right;
				case BinaryOperationType.Equals: return left == (decimal)right;
				case BinaryOperationType.NotEquals: return left != (decimal)right;
			}
			throw DynamicOperation.CannotPerform(left, operation, right);
		}

		/// <summary>
		/// Same operator table as AgainstByte, with the Int32 widened exactly to decimal.
		/// </summary>
		private object AgainstInt32(decimal left, BinaryOperationType operation, Int32 right)
		{
			switch (operation)
			{
				case BinaryOperationType.Add: return left + (decimal)right;
				case BinaryOperationType.Subtract: return left - (decimal)right;
				case BinaryOperationType.Multiply: return left * (decimal)right;
				case BinaryOperationType.Divide: return left / (decimal)right;
				case BinaryOperationType.Remainder: return left % (decimal)right;
				case BinaryOperationType.LessThan: return left < (decimal)right;
				case BinaryOperationType.LessThanOrEqual: return left <= (decimal)right;
				case BinaryOperationType.GreaterThan: return left > (decimal)right;
				case BinaryOperationType.GreaterThanOrEqual: return left >= (decimal)right;
				case BinaryOperationType.Equals: return left == (decimal)right;
				case BinaryOperationType.NotEquals: return left != (decimal)right;
			}
			throw DynamicOperation.CannotPerform(left, operation, right);
		}

		/// <summary>
		/// Same operator table as AgainstByte. Every Int64 fits exactly in decimal's 96-bit
		/// integer, so no precision is lost before the operator runs.
		/// </summary>
		private object AgainstInt64(decimal left, BinaryOperationType operation, Int64 right)
		{
			switch (operation)
			{
				case BinaryOperationType.Add: return left + (decimal)right;
				case BinaryOperationType.Subtract: return left - (decimal)right;
				case BinaryOperationType.Multiply: return left * (decimal)right;
				case BinaryOperationType.Divide: return left / (decimal)right;
				case BinaryOperationType.Remainder: return left % (decimal)right;
				case BinaryOperationType.LessThan: return left < (decimal)right;
				case BinaryOperationType.LessThanOrEqual: return left <= (decimal)right;
				case BinaryOperationType.GreaterThan: return left > (decimal)right;
				case BinaryOperationType.GreaterThanOrEqual: return left >= (decimal)right;
				case BinaryOperationType.Equals: return left == (decimal)right;
				case BinaryOperationType.NotEquals: return left != (decimal)right;
			}
			throw DynamicOperation.CannotPerform(left, operation, right);
		}

		/// <summary>
		/// Serves both decimal right operands and any value TryOpenCast converted to decimal, so no
		/// widening is needed.
		/// </summary>
		private object AgainstDecimal(decimal left, BinaryOperationType operation, Decimal right)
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
		/// Same operator table as AgainstByte, with the SByte widened exactly, sign included.
		/// </summary>
		private object AgainstSByte(decimal left, BinaryOperationType operation, SByte right)
		{
			switch (operation)
			{
				case BinaryOperationType.Add: return left + (decimal)right;
				case BinaryOperationType.Subtract: return left - (decimal)right;
				case BinaryOperationType.Multiply: return left * (decimal)right;
				case BinaryOperationType.Divide: return left / (decimal)right;
				case BinaryOperationType.Remainder: return left % (decimal)right;
				case BinaryOperationType.LessThan: return left < (decimal)right;
				case BinaryOperationType.LessThanOrEqual: return left <= (decimal)right;
				case BinaryOperationType.GreaterThan: return left > (decimal)right;
				case BinaryOperationType.GreaterThanOrEqual: return left >= (decimal)right;
				case BinaryOperationType.Equals: return left == (decimal)right;
				case BinaryOperationType.NotEquals: return left != (decimal)right;
			}
			throw DynamicOperation.CannotPerform(left, operation, right);
		}

		/// <summary>
		/// Same operator table as AgainstByte, with the UInt16 widened exactly to decimal.
		/// </summary>
		private object AgainstUInt16(decimal left, BinaryOperationType operation, UInt16 right)
		{
			switch (operation)
			{
				case BinaryOperationType.Add: return left + (decimal)right;
				case BinaryOperationType.Subtract: return left - (decimal)right;
				case BinaryOperationType.Multiply: return left * (decimal)right;
				case BinaryOperationType.Divide: return left / (decimal)right;
				case BinaryOperationType.Remainder: return left % (decimal)right;
				case BinaryOperationType.LessThan: return left < (decimal)right;
				case BinaryOperationType.LessThanOrEqual: return left <= (decimal)right;
				case BinaryOperationType.GreaterThan: return left > (decimal)right;
				case BinaryOperationType.GreaterThanOrEqual: return left >= (decimal)right;
				case BinaryOperationType.Equals: return left == (decimal)right;
				case BinaryOperationType.NotEquals: return left != (decimal)right;
			}
			throw DynamicOperation.CannotPerform(left, operation, right);
		}

		/// <summary>
		/// Same operator table as AgainstByte, with the UInt32 widened exactly to decimal.
		/// </summary>
		private object AgainstUInt32(decimal left, BinaryOperationType operation, UInt32 right)
		{
			switch (operation)
			{
				case BinaryOperationType.Add: return left + (decimal)right;
				case BinaryOperationType.Subtract: return left - (decimal)right;
				case BinaryOperationType.Multiply: return left * (decimal)right;
				case BinaryOperationType.Divide: return left / (decimal)right;
				case BinaryOperationType.Remainder: return left % (decimal)right;
				case BinaryOperationType.LessThan: return left < (decimal)right;
				case BinaryOperationType.LessThanOrEqual: return left <= (decimal)right;
				case BinaryOperationType.GreaterThan: return left > (decimal)right;
				case BinaryOperationType.GreaterThanOrEqual: return left >= (decimal)right;
				case BinaryOperationType.Equals: return left == (decimal)right;
				case BinaryOperationType.NotEquals: return left != (decimal)right;
			}
			throw DynamicOperation.CannotPerform(left, operation, right);
		}

		/// <summary>
		/// Same operator table as AgainstByte. Even UInt64.MaxValue, 18446744073709551615, fits
		/// exactly in decimal.
		/// </summary>
		private object AgainstUInt64(decimal left, BinaryOperationType operation, UInt64 right)
		{
			switch (operation)
			{
				case BinaryOperationType.Add: return left + (decimal)right;
				case BinaryOperationType.Subtract: return left - (decimal)right;
				case BinaryOperationType.Multiply: return left * (decimal)right;
				case BinaryOperationType.Divide: return left / (decimal)right;
				case BinaryOperationType.Remainder: return left % (decimal)right;
				case BinaryOperationType.LessThan: return left < (decimal)right;
				case BinaryOperationType.LessThanOrEqual: return left <= (decimal)right;
				case BinaryOperationType.GreaterThan: return left > (decimal)right;
				case BinaryOperationType.GreaterThanOrEqual: return left >= (decimal)right;
				case BinaryOperationType.Equals: return left == (decimal)right;
				case BinaryOperationType.NotEquals: return left != (decimal)right;
			}
			throw DynamicOperation.CannotPerform(left, operation, right);
		}
	/// <summary>
	/// Converts an array of bytes to a decimal value
	/// </summary>
	/// <param name="bytes">Array of bytes</param>
	public static decimal ToDecimal(byte[] bytes)
	{
	    // Rebuilds the four 32-bit words that Decimal.GetBits produces. Words 0 to 2 hold the
	    // 96-bit integer from low to high; word 3 holds the scale in bits 16 to 23 and the sign in
	    // bit 31. BitConverter reads in machine byte order, and it throws if fewer than 16 bytes
	    // are available.
	    int[] bits = new int[4];
	    bits[0] = BitConverter.ToInt32(bytes, 0);
	    bits[1] = BitConverter.ToInt32(bytes, 4);
	    bits[2] = BitConverter.ToInt32(bytes, 8);
	    bits[3] = BitConverter.ToInt32(bytes, 12);
	    // The Decimal constructor throws ArgumentException when word 3 carries an invalid scale or
	    // stray bits. Example: words {15, 0, 0, 0x00010000} mean 15 at scale 1, that is 1.5m.
	    return (decimal)new Decimal(bits);
	}

	/// <summary>
	/// Converts decimal value to a array of bytes.
	/// </summary>
	/// <param name="value">Decimal value</param>
	public static byte[] GetBytes(decimal value)
	{
	    // Sixteen bytes hold exactly the four ints from GetBits, so ToDecimal(GetBytes(x)) returns
	    // x with its scale intact on the same machine: 1.50m stays 1.50m rather than becoming
	    // 1.5m.
	    byte[] bytes = new byte[16];
	    Buffer.BlockCopy(Decimal.GetBits(value), 0, bytes, 0, 16);
	    return bytes;
	}
	}
}
