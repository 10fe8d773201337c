/*
 * Converts a boxed uint to other primitive types, converts strings and smaller unsigned types to
 * uint, parses text into uint, and evaluates binary operators with a uint on the left. The cast
 * methods try their own uint rules inside a try block and pass any unhandled or failing case to
 * the base PrimitiveCast implementation. Parse throws on bad text, and the three-argument TryParse
 * overloads forward to the four-argument one. PerformOperation unboxes the left operand and
 * dispatches on the right operand's runtime type to a private Against method, whose C# operator
 * promotion decides the boxed result type.
 */
using System;
using System.Globalization;

namespace Foundation.Reflection.Primitives
{
	/// <summary>
	/// Represents an implementation for <see cref="uint"/> that handles conversions to and from primitive types.
	/// </summary>
	/// <remarks>A common use of this type is for model binding and parsing commandline inputs.</remarks>
	/// <seealso cref="PrimitiveCast" />
	public class UInt32Primitive : PrimitiveCast
	{
		/// <summary>
		/// Shared by every instance and returned by TypeInfo.
		/// </summary>
		private static readonly Type _primitiveType = typeof(uint);

		#region Properties

		/// <summary>
		/// Returns the type that this instance handles.
		/// </summary>
		/// <returns>Returns a <see cref="Type"/> object.</returns>
		/// <value>
		/// The type info.
		/// </value>
		/// <remarks>A common use of this type is for model binding and parsing commandline inputs.</remarks>
		public override Type TypeInfo => _primitiveType;

		/// <summary>
		/// Indicates if this implementation handles converting a string to the supported type.
		/// </summary>
		/// <returns>Returns a boolean.</returns>
		/// <value>
		///   <c>true</c> if this instance is parsable; otherwise, <c>false</c>.
		/// </value>
		/// <remarks>This property always returns <c>true</c></remarks>
		public override bool IsParsable => true;

		#endregion   //  Properties

		#region Implementation

		/// <summary>
		/// Converts the value to a primitive type using Explicit Cast cast rules.
		/// </summary>
		/// <param name="value">The input value.</param>
		/// <param name="resultType">Type of the result the result must be.</param>
		/// <param name="result">The resulting value after conversion.</param>
		/// <returns>Returns <c>true</c> when conversion is successful otherwise <c>false</c>.</returns>
		public override bool TryExplicitCast(
			object value,
			Type resultType,
			out object result)
		{
			// Only a boxed uint gets past the unbox below. A boxed int, a boxed long, any other
			// type, or null throws there and is swallowed by the catch, so the base class decides
			// the result instead.
			try
			{
				uint ret = (uint) value;
				// Unless the project turns on overflow checking, the casts below run unchecked, so
				// narrowing targets keep only the low bits instead of throwing. Target types with
				// no case here, such as Boolean, Char or DateTime, leave the switch and reach the
				// base call.
				switch (Type.GetTypeCode(resultType))
				{
					case TypeCode.String:   //  18
						result = ret.ToString();
						return true;

					case TypeCode.Byte:     //  6
						// Example: 300u becomes 44 as a byte (300 - 256), and 4294967295u becomes
						// -1 when cast to short, int or sbyte.
						result = (byte) ret;
						return true;

					case TypeCode.Int16:    //  7
						result = (short) ret;
						return true;

					case TypeCode.Int32:    //  9
						result = (int) ret;
						return true;

					case TypeCode.Int64:    //  11
						result = (long) ret;
						return true;

					case TypeCode.UInt16:   //  8
						result = (ushort) ret;
						return true;

					case TypeCode.UInt32:   //  10
						result = ret;
						return true;

					case TypeCode.UInt64:   //  12
						result = (ulong) ret;
						return true;

					case TypeCode.SByte:    //  5
						result = (sbyte) ret;
						return true;

					case TypeCode.Decimal:  //  15
						result = (decimal) ret;
						return true;

					case TypeCode.Single:   //  13
						// A float holds 24 significant bits, so large values round: 16777217u
						// becomes 16777216f. The decimal and double cases are exact for every
						// uint.
						result = (float) ret;
						return true;

					case TypeCode.Double:   //  14
						result = (double) ret;
						return true;
				}
			}
			catch
			{
				//  Ignored.
			}

			// The base TryExplicitCast must assign result through out, so this placeholder is
			// always overwritten, and the base return value is passed through unchanged.
			result = default(uint);
			return base.TryExplicitCast(
				value,
				resultType,
				out result);
		}

		/// <summary>
		/// Converts the value to a primitive type using Implicit Cast cast rules.
		/// </summary>
		/// <param name="value">The input value.</param>
		/// <param name="result">The resulting value after conversion.</param>
		/// <returns>Returns <c>true</c> when conversion is successful otherwise <c>false</c>.</returns>
		public override bool TryImplicitCast(
			object value,
			out object result)
		{
			// Accepts only strings and types that widen to uint without loss. Any other type,
			// including int, and any exception fall through to the base TryImplicitCast.
			try
			{
				uint tmp = default(uint);

				// A null value throws here on GetType, and the catch absorbs it, so null input is
				// left to the base class.
				switch (Type.GetTypeCode(value.GetType()))
				{
					case TypeCode.String:   //  18
						// uint.Parse uses the current culture and the integer style, so text such
						// as "-1", "4294967296" or "abc" throws and is handed to the base class
						// instead of returning false here.
						result = uint.Parse((string) value);
						return true;

					case TypeCode.Byte:     //  6
						// The value is unboxed as its exact byte type before widening, because
						// unboxing a boxed byte straight to uint would throw.
						byte tmpByte = (byte) value;
						tmp = tmpByte;
						result = (uint) tmpByte;
						return true;

					case TypeCode.UInt16:   //  8
						ushort tmpUInt16 = (ushort) value;
						tmp = tmpUInt16;
						result = (uint) tmpUInt16;
						return true;

					case TypeCode.UInt32:   //  10
						// A boxed uint is unboxed and reboxed as is.
						result = (uint) value;
						return true;
				}
			}
			catch
			{
				//  Ignored.
			}

			// As in TryExplicitCast, the base call overwrites this placeholder through its out
			// parameter.
			result = default(uint);
			return base.TryImplicitCast(
				value,
				out result);
		}

		/// <summary>
		/// Parses the specified value.
		/// </summary>
		/// <param name="value">The value to parse.</param>
		/// <returns>Returns the value parsed.</returns>
		public override object Parse(string value)
		{
			// Blank input returns a boxed uint 0, not null and not an exception.
			if (string.IsNullOrWhiteSpace(value))
			{
				return default(uint);
			}

			// Other text goes to uint.Parse with the current culture, which throws FormatException
			// for non-numeric text and OverflowException for values outside 0 to 4294967295, such
			// as "-5".
			return uint.Parse(value);
		}

		/// <summary>
		/// Parses the specified value using the specified format.
		/// </summary>
		/// <param name="value">The value to parse.</param>
		/// <param name="format">The format to use when parsing.</param>
		/// <returns>Returns the value parsed.</returns>
		public override object Parse(string value, string format)
		{
			if (string.IsNullOrWhiteSpace(value))
			{
				return default(uint);
			}

			// GetNumberStyle maps the format string to a NumberStyles value or returns null. On
			// null the format is ignored and plain parsing is used.
			NumberStyles? found = DynamicCast.GetNumberStyle(format);

			if (found.HasValue)
			{
				return uint.Parse(
					value,
					found.Value);
			}

			return uint.Parse(value);
		}

		/// <summary>
		/// Parses the specified value using the specified provider.
		/// </summary>
		/// <param name="value">The value to parse.</param>
		/// <param name="provider">The provider.</param>
		/// <returns>Returns the value parsed.</returns>
		public override object Parse(string value, System.IFormatProvider provider)
		{
			if (string.IsNullOrWhiteSpace(value))
			{
				return default(uint);
			}

			// The provider supplies culture symbols, but the style stays the default integer
			// style, so group separators as in "1,000" are still rejected.
			return uint.Parse(
				value,
				provider);
		}

		/// <summary>
		/// Parses the specified value using the specified provider and format.
		/// </summary>
		/// <param name="value">The value to parse.</param>
		/// <param name="format">The format to use when parsing.</param>
		/// <param name="provider">The provider.</param>
		/// <returns>Returns the value parsed.</returns>
		public override object Parse(string value, string format, System.IFormatProvider provider)
		{
			if (string.IsNullOrWhiteSpace(value))
			{
				return default(uint);
			}

			NumberStyles? found = DynamicCast.GetNumberStyle(format);

			if (found.HasValue)
			{
				// When a style is found, the provider is passed even if it is null, and uint.Parse
				// then uses the current culture.
				return uint.Parse(
					value,
					found.Value,
					provider);
			}

			// With no style found, a null provider goes to the culture-default overload and a
			// non-null one to the provider overload. Both use the integer style.
			if (provider == null)
			{
				return uint.Parse(value);
			}

			return uint.Parse(
				value,
				provider);
		}

		/// <summary>
		/// Attempts to parse the specified value.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="result">The result.</param>
		/// <returns>Returns <c>true</c> if successful; otherwise <c>false</c>.</returns>
		public override bool TryParse(string value, out object result)
		{
			// Unlike Parse, this reports success for blank input with a boxed 0, so the return
			// value cannot tell blank text apart from "0".
			if (string.IsNullOrWhiteSpace(value))
			{
				result = default(uint);
				return true;
			}

			// uint.TryParse uses the current culture and the integer style, and returns false
			// instead of throwing, for example for "-1" or "4294967296".
			if (uint.TryParse(value, out uint tmp))
			{
				result = tmp;
				return true;
			}

			// Failure leaves result null, not a boxed 0, so a caller must check the return value
			// before reading result.
			result = null;
			return false;
		}

		/// <summary>
		/// Parses the specified value.
		/// </summary>
		/// <param name="value">The value to parse.</param>
		/// <param name="format">The format to use when parsing.</param>
		/// <param name="result">The parse result.</param>
		/// <returns>Returns <c>true</c> if successful; otherwise <c>false</c>.</returns>
		public override bool TryParse(string value, string format, out object result)
		{
			// Passing a null provider means the four-argument overload relies only on the style
			// found for format, with the current culture.
			return TryParse(
				value,
				format,
				null,
				out result);
		}

		/// <summary>
		/// Parses the specified value using the specified provider.
		/// </summary>
		/// <param name="value">The value to parse.</param>
		/// <param name="provider">The provider.</param>
		/// <param name="result">The parse result.</param>
		/// <returns>Returns <c>true</c> if successful; otherwise <c>false</c>.</returns>
		public override bool TryParse(string value, System.IFormatProvider provider, out object result)
		{
			// The null format is passed on, so the style is whatever GetNumberStyle returns for
			// null, with NumberStyles.Integer as the fallback.
			return TryParse(
				value,
				null,
				provider,
				out result);
		}

		/// <summary>
		/// Parses the specified value using the specified provider and format.
		/// </summary>
		/// <param name="value">The value to parse.</param>
		/// <param name="format">The format to use when parsing.</param>
		/// <param name="provider">The provider.</param>
		/// <param name="result">The parse result.</param>
		/// <returns>Returns <c>true</c> if successful; otherwise <c>false</c>.</returns>
		public override bool TryParse(string value, string format, System.IFormatProvider provider, out object result)
		{
			// This check runs before GetNumberStyle, so blank input succeeds with 0 whatever the
			// format is.
			if (string.IsNullOrWhiteSpace(value))
			{
				result = default(uint);
				return true;
			}

			NumberStyles? found = DynamicCast.GetNumberStyle(format);

			// When neither a style nor a provider is available, this defers to the two-argument
			// TryParse, which parses with current-culture defaults.
			if (!found.HasValue &&
				provider == null)
			{
				return TryParse(
					value,
					out result);
			}

			// A missing style falls back to NumberStyles.Integer and a null provider to the
			// current culture. For example, if format maps to a style allowing thousands
			// separators, "1,000" parses to 1000 under a culture that uses comma grouping.
			if (uint.TryParse(
				value,
				found ?? NumberStyles.Integer,
				provider,
				out uint tmp))
			{
				result = tmp;
				return true;
			}

			result = null;
			return false;
		}

		/// <summary>
		/// Performs an operation between the identity and another value.
		/// </summary>
		/// <param name="left">The identity value.</param>
		/// <param name="operation">The operation to perform.</param>
		/// <param name="right">The value to perform against.</param>
		/// <returns>Returns the result of the operation.</returns>
		/// <remarks>The object returned will vary based on the operation specified.</remarks>
		public override object PerformOperation(object left, BinaryOperationType operation, object right)
		{
			// A string on the right goes to a new StringPrimitive through its Inverted entry
			// point, with the operands swapped so right comes first. Left is not unboxed on this
			// path, so it need not be a uint here.
			if (right is string)
			{
				return new StringPrimitive().PerformOperationInverted(
					right,
					operation,
					left);
			}

			// Left must be a boxed uint. Any other boxed type throws InvalidCastException here,
			// and nothing catches it.
			uint c = (uint) left;

			// The type patterns match the exact runtime type of the boxed right operand, so each
			// numeric type reaches the Against method whose C# operator rules fit it. Char, bool
			// and other types match no case.
			switch (right)
			{
				case byte byteRight:
					return AgainstByte(
						c,
						operation,
						byteRight);

				case short shortRight:
					return AgainstInt16(
						c,
						operation,
						shortRight);

				case int intRight:
					return AgainstInt32(
						c,
						operation,
						intRight);

				case long longRight:
					return AgainstInt64(
						c,
						operation,
						longRight);
				
				case decimal decimalRight:
					return AgainstDecimal(
						c,
						operation,
						decimalRight);

				case float singleRight:
					return AgainstSingle(
						c,
						operation,
						singleRight);

				case double doubleRight:
					return AgainstDouble(
						c,
						operation,
						doubleRight);

				case sbyte SByteRight:
					return AgainstSByte(
						c,
						operation,
						SByteRight);

				case ushort UInt16Right:
					return AgainstUInt16(
						c,
						operation,
						UInt16Right);

				case uint UInt32Right:
					return AgainstUInt32(
						c,
						operation,
						UInt32Right);

				case ulong UInt64Right:
					return AgainstUInt64(
						c,
						operation,
						UInt64Right);
			}

			// Unmatched operands get one more chance. If DynamicCast can convert right to uint,
			// the uint-with-uint rules apply.
			if (DynamicCast.TryOpenCast(
				right,
				typeof(uint),
				out object r))
			{
				return AgainstUInt32(
					c,
					operation,
					(uint) r);
			}

			// CannotPerform builds the exception object, which is thrown here with the original
			// operands.
			throw DynamicOperation.CannotPerform(left, operation, right);
		}

		/// <summary>
		/// uint with byte promotes to uint, so arithmetic and bitwise results are boxed uint and
		/// wrap on overflow when unchecked: 2u - (byte)3 gives 4294967295u. Division and remainder
		/// by a zero byte throw DivideByZeroException.
		/// </summary>
		private object AgainstByte(uint left, BinaryOperationType operation, byte right)
		{
			switch (operation)
			{
				case BinaryOperationType.Add:               //  +
					return left + right;

				case BinaryOperationType.Subtract:          //  -
					return left - right;
					
				case BinaryOperationType.Multiply:          //  *
					return left * right;

				case BinaryOperationType.Divide:            //  /
					return left / right;

				case BinaryOperationType.Remainder:         //  %
					return left % right;

				case BinaryOperationType.LeftShift:         //  <<
					// The byte becomes an int shift count, and C# keeps only its low five bits for
					// a uint, so 1u << 33 gives 2u.
					return left << right;

				case BinaryOperationType.RightShift:        //  >>
					return left >> right;

				case BinaryOperationType.LessThan:          //  <
					return left < right;

				case BinaryOperationType.LessThanOrEqual:   //  <=
					return left <= right;

				case BinaryOperationType.GreaterThan:       //  >
					return left > right;

				case BinaryOperationType.GreaterThanOrEqual:    //  >=
					return left >= right;

				case BinaryOperationType.Equals:                //  ==
					return left == right;

				case BinaryOperationType.NotEquals:             //  !=
					return left != right;

				case BinaryOperationType.LogicalAnd:            //  &
					return left & right;

				case BinaryOperationType.LogicalExclusiveOr:    //  ^
					return left ^ right;

				case BinaryOperationType.LogicalOr:             //  |
					return left | right;
			}

			// Any operation without a case above ends here with the exception built by
			// CannotPerform.
			throw DynamicOperation.CannotPerform(
				left,
				operation,
				right);
		}

		/// <summary>
		/// uint with short promotes both operands to long, so arithmetic, And and ExclusiveOr
		/// return boxed long, and subtraction can go negative: 5u - (short)7 gives -2L. Comparisons
		/// are done on the long values, and a zero divisor throws DivideByZeroException.
		/// </summary>
		private object AgainstInt16(uint left, BinaryOperationType operation, short right)
		{
			switch (operation)
			{
				case BinaryOperationType.Add:               //  +
					return left + right;

				case BinaryOperationType.Subtract:          //  -
					return left - right;

				case BinaryOperationType.Multiply:          //  *
					return left * right;

				case BinaryOperationType.Divide:            //  /
					return left / right;

				case BinaryOperationType.Remainder:         //  %
					return left % right;

				case BinaryOperationType.LeftShift:         //  <<
					// The short becomes an int shift count masked to five bits, so a negative
					// count of -1 acts as 31.
					return left << right;

				case BinaryOperationType.RightShift:        //  >>
					return left >> right;

				case BinaryOperationType.LessThan:          //  <
					return left < right;

				case BinaryOperationType.LessThanOrEqual:   //  <=
					return left <= right;

				case BinaryOperationType.GreaterThan:       //  >
					return left > right;

				case BinaryOperationType.GreaterThanOrEqual:    //  >=
					return left >= right;

				case BinaryOperationType.Equals:                //  ==
					return left == right;

				case BinaryOperationType.NotEquals:             //  !=
					return left != right;

				case BinaryOperationType.LogicalAnd:            //  &
					return left & right;

				case BinaryOperationType.LogicalExclusiveOr:    //  ^
					return left ^ right;

				case BinaryOperationType.LogicalOr:             //  |
					// The short is cast to uint first, so Or returns a uint rather than a long. A
					// right value of -1 becomes 4294967295u, and the result is 4294967295u
					// whatever left is.
					uint tmp = (uint) right;
					return left | tmp;
			}

			throw DynamicOperation.CannotPerform(
				left,
				operation,
				right);
		}

		/// <summary>
		/// uint with int also promotes to long, so arithmetic, And and ExclusiveOr return long, and
		/// comparisons are exact across signs: 4294967295u == -1 is false, and 3u - 5 gives -2L.
		/// </summary>
		private object AgainstInt32(uint left, BinaryOperationType operation, int right)
		{
			switch (operation)
			{
				case BinaryOperationType.Add:               //  +
					return left + right;

				case BinaryOperationType.Subtract:          //  -
					return left - right;

				case BinaryOperationType.Multiply:          //  *
					return left * right;

				case BinaryOperationType.Divide:            //  /
					return left / right;

				case BinaryOperationType.Remainder:         //  %
					return left % right;

				case BinaryOperationType.LeftShift:         //  <<
					// Only the low five bits of the int count are used, so 1u << 32 gives 1u.
					return left << right;

				case BinaryOperationType.RightShift:        //  >>
					return left >> right;

				case BinaryOperationType.LessThan:          //  <
					return left < right;

				case BinaryOperationType.LessThanOrEqual:   //  <=
					return left <= right;

				case BinaryOperationType.GreaterThan:       //  >
					return left > right;

				case BinaryOperationType.GreaterThanOrEqual:    //  >=
					return left >= right;

				case BinaryOperationType.Equals:                //  ==
					return left == right;

				case BinaryOperationType.NotEquals:             //  !=
					return left != right;

				case BinaryOperationType.LogicalAnd:            //  &
					return left & right;

				case BinaryOperationType.LogicalExclusiveOr:    //  ^
					return left ^ right;

				case BinaryOperationType.LogicalOr:             //  |
					// As with short, the uint cast makes Or return a uint while And and
					// ExclusiveOr return long.
					uint tmp = (uint) right;
					return left | tmp;
			}

			throw DynamicOperation.CannotPerform(
				left,
				operation,
				right);
		}

		/// <summary>
		/// Both operands are long here. There are no shift cases because a long shift count has no
		/// implicit conversion to int, so a shift request reaches CannotPerform.
		/// </summary>
		private object AgainstInt64(uint left, BinaryOperationType operation, long right)
		{
			switch (operation)
			{
				case BinaryOperationType.Add:               //  +
					return left + right;

				case BinaryOperationType.Subtract:          //  -
					return left - right;

				case BinaryOperationType.Multiply:          //  *
					return left * right;

				case BinaryOperationType.Divide:            //  /
					// Long division truncates toward zero, so 7u / -2L gives -3L, and a zero
					// divisor throws.
					return left / right;

				case BinaryOperationType.Remainder:         //  %
					return left % right;

				case BinaryOperationType.LessThan:          //  <
					return left < right;

				case BinaryOperationType.LessThanOrEqual:   //  <=
					return left <= right;

				case BinaryOperationType.GreaterThan:       //  >
					return left > right;

				case BinaryOperationType.GreaterThanOrEqual:    //  >=
					return left >= right;

				case BinaryOperationType.Equals:                //  ==
					return left == right;

				case BinaryOperationType.NotEquals:             //  !=
					return left != right;

				case BinaryOperationType.LogicalAnd:            //  &
					return left & right;

				case BinaryOperationType.LogicalExclusiveOr:    //  ^
					return left ^ right;

				case BinaryOperationType.LogicalOr:             //  |
					return left | right;
			}

			throw DynamicOperation.CannotPerform(
				left,
				operation,
				right);
		}

		/// <summary>
		/// The uint converts exactly to decimal and results are boxed decimal, so 7u / 2m gives
		/// 3.5m. Bitwise and shift operators do not exist for decimal, so those requests end in
		/// CannotPerform, and division by 0m throws DivideByZeroException.
		/// </summary>
		private object AgainstDecimal(uint left, BinaryOperationType operation, decimal right)
		{
			switch (operation)
			{
				case BinaryOperationType.Add:               //  +
					return left + right;

				case BinaryOperationType.Subtract:          //  -
					return left - right;

				case BinaryOperationType.Multiply:          //  *
					return left * right;

				case BinaryOperationType.Divide:            //  /
					return left / right;

				case BinaryOperationType.Remainder:         //  %
					return left % right;

				case BinaryOperationType.LessThan:          //  <
					return left < right;

				case BinaryOperationType.LessThanOrEqual:   //  <=
					return left <= right;

				case BinaryOperationType.GreaterThan:       //  >
					return left > right;

				case BinaryOperationType.GreaterThanOrEqual:    //  >=
					return left >= right;

				case BinaryOperationType.Equals:                //  ==
					return left == right;

				case BinaryOperationType.NotEquals:             //  !=
					return left != right;
			}

			throw DynamicOperation.CannotPerform(
				left,
				operation,
				right);
		}

		/// <summary>
		/// The uint is converted to float, which has 24 significant bits, so large values round
		/// before the operation: 16777217u == 16777216f is true. A positive value divided by 0f
		/// gives PositiveInfinity, and remainder by 0f gives NaN, rather than throwing.
		/// </summary>
		private object AgainstSingle(uint left, BinaryOperationType operation, float right)
		{
			switch (operation)
			{
				case BinaryOperationType.Add:               //  +
					return left + right;

				case BinaryOperationType.Subtract:          //  -
					return left - right;

				case BinaryOperationType.Multiply:          //  *
					return left * right;

				case BinaryOperationType.Divide:            //  /
					return left / right;

				case BinaryOperationType.Remainder:         //  %
					return left % right;

				case BinaryOperationType.LessThan:          //  <
					return left < right;

				case BinaryOperationType.LessThanOrEqual:   //  <=
					return left <= right;

				case BinaryOperationType.GreaterThan:       //  >
					return left > right;

				case BinaryOperationType.GreaterThanOrEqual:    //  >=
					return left >= right;

				case BinaryOperationType.Equals:                //  ==
					return left == right;

				case BinaryOperationType.NotEquals:             //  !=
					return left != right;
			}

			throw DynamicOperation.CannotPerform(
				left,
				operation,
				right);
		}

		/// <summary>
		/// Every uint is exact as a double, so only the double arithmetic itself rounds. Results
		/// are boxed double, and division by 0.0 gives infinity or NaN instead of an exception.
		/// </summary>
		private object AgainstDouble(uint left, BinaryOperationType operation, double right)
		{
			switch (operation)
			{
				case BinaryOperationType.Add:               //  +
					return left + right;

				case BinaryOperationType.Subtract:          //  -
					return left - right;

				case BinaryOperationType.Multiply:          //  *
					return left * right;

				case BinaryOperationType.Divide:            //  /
					return left / right;

				case BinaryOperationType.Remainder:         //  %
					return left % right;

				case BinaryOperationType.LessThan:          //  <
					return left < right;

				case BinaryOperationType.LessThanOrEqual:   //  <=
					return left <= right;

				case BinaryOperationType.GreaterThan:       //  >
					return left > right;

				case BinaryOperationType.GreaterThanOrEqual:    //  >=
					return left >= right;

				case BinaryOperationType.Equals:                //  ==
					return left == right;

				case BinaryOperationType.NotEquals:             //  !=
					return left != right;
			}

			throw DynamicOperation.CannotPerform(
				left,
				operation,
				right);
		}

		/// <summary>
		/// uint with sbyte promotes to long, as with short and int, so 1u - (sbyte)2 gives -1L and
		/// comparisons respect the sign of the sbyte.
		/// </summary>
		private object AgainstSByte(uint left, BinaryOperationType operation, sbyte right)
		{
			switch (operation)
			{
				case BinaryOperationType.Add:               //  +
					return left + right;

				case BinaryOperationType.Subtract:          //  -
					return left - right;

				case BinaryOperationType.Multiply:          //  *
					return left * right;

				case BinaryOperationType.Divide:            //  /
					return left / right;

				case BinaryOperationType.Remainder:         //  %
					return left % right;

				case BinaryOperationType.LeftShift:         //  <<
					// The sbyte is used as an int count masked to five bits, so (sbyte)-1 shifts
					// by 31.
					return left << right;

				case BinaryOperationType.RightShift:        //  >>
					return left >> right;

				case BinaryOperationType.LessThan:          //  <
					return left < right;

				case BinaryOperationType.LessThanOrEqual:   //  <=
					return left <= right;

				case BinaryOperationType.GreaterThan:       //  >
					return left > right;

				case BinaryOperationType.GreaterThanOrEqual:    //  >=
					return left >= right;

				case BinaryOperationType.Equals:                //  ==
					return left == right;

				case BinaryOperationType.NotEquals:             //  !=
					return left != right;

				case BinaryOperationType.LogicalAnd:            //  &
					return left & right;

				case BinaryOperationType.LogicalExclusiveOr:    //  ^
					return left ^ right;

				case BinaryOperationType.LogicalOr:             //  |
					// Casting the sbyte to uint sign-extends a negative value, so (sbyte)-1
					// becomes 4294967295u and Or returns a uint, not a long.
					uint tmp = (uint) right;
					return left | tmp;
			}

			throw DynamicOperation.CannotPerform(
				left,
				operation,
				right);
		}

		/// <summary>
		/// uint with ushort promotes to uint, so results are boxed uint and subtraction wraps: 1u -
		/// (ushort)2 gives 4294967295u.
		/// </summary>
		private object AgainstUInt16(uint left, BinaryOperationType operation, ushort right)
		{
			switch (operation)
			{
				case BinaryOperationType.Add:               //  +
					return left + right;

				case BinaryOperationType.Subtract:          //  -
					return left - right;

				case BinaryOperationType.Multiply:          //  *
					return left * right;

				case BinaryOperationType.Divide:            //  /
					return left / right;

				case BinaryOperationType.Remainder:         //  %
					return left % right;

				case BinaryOperationType.LeftShift:         //  <<
					return left << right;

				case BinaryOperationType.RightShift:        //  >>
					return left >> right;

				case BinaryOperationType.LessThan:          //  <
					return left < right;

				case BinaryOperationType.LessThanOrEqual:   //  <=
					return left <= right;

				case BinaryOperationType.GreaterThan:       //  >
					return left > right;

				case BinaryOperationType.GreaterThanOrEqual:    //  >=
					return left >= right;

				case BinaryOperationType.Equals:                //  ==
					return left == right;

				case BinaryOperationType.NotEquals:             //  !=
					return left != right;

				case BinaryOperationType.LogicalAnd:            //  &
					return left & right;

				case BinaryOperationType.LogicalExclusiveOr:    //  ^
					return left ^ right;

				case BinaryOperationType.LogicalOr:             //  |
					return left | right;
			}

			throw DynamicOperation.CannotPerform(
				left,
				operation,
				right);
		}

		/// <summary>
		/// Both operands are uint, so arithmetic wraps modulo 2^32 (0u - 1u gives 4294967295u), and
		/// division by 0u throws. There are no shift cases because a uint count has no implicit
		/// conversion to int.
		/// </summary>
		private object AgainstUInt32(uint left, BinaryOperationType operation, uint right)
		{
			switch (operation)
			{
				case BinaryOperationType.Add:               //  +
					return left + right;

				case BinaryOperationType.Subtract:          //  -
					return left - right;

				case BinaryOperationType.Multiply:          //  *
					return left * right;

				case BinaryOperationType.Divide:            //  /
					return left / right;

				case BinaryOperationType.Remainder:         //  %
					return left % right;

				case BinaryOperationType.LessThan:          //  <
					return left < right;

				case BinaryOperationType.LessThanOrEqual:   //  <=
					return left <= right;

				case BinaryOperationType.GreaterThan:       //  >
					return left > right;

				case BinaryOperationType.GreaterThanOrEqual:    //  >=
					return left >= right;

				case BinaryOperationType.Equals:                //  ==
					return left == right;

				case BinaryOperationType.NotEquals:             //  !=
					return left != right;

				case BinaryOperationType.LogicalAnd:            //  &
					return left & right;

				case BinaryOperationType.LogicalExclusiveOr:    //  ^
					return left ^ right;

				case BinaryOperationType.LogicalOr:             //  |
					return left | right;
			}

			throw DynamicOperation.CannotPerform(
				left,
				operation,
				right);
		}

		/// <summary>
		/// The uint widens to ulong and results are boxed ulong, so wrapping is modulo 2^64: 0u -
		/// 1ul gives 18446744073709551615. There are no shift cases because a ulong count cannot
		/// become an int, and a zero divisor throws.
		/// </summary>
		private object AgainstUInt64(uint left, BinaryOperationType operation, ulong right)
		{
			switch (operation)
			{
				case BinaryOperationType.Add:               //  +
					return left + right;

				case BinaryOperationType.Subtract:          //  -
					return left - right;

				case BinaryOperationType.Multiply:          //  *
					return left * right;

				case BinaryOperationType.Divide:            //  /
					return left / right;

				case BinaryOperationType.Remainder:         //  %
					return left % right;

				case BinaryOperationType.LessThan:          //  <
					return left < right;

				case BinaryOperationType.LessThanOrEqual:   //  <=
					return left <= right;

				case BinaryOperationType.GreaterThan:       //  >
					return left > right;

				case BinaryOperationType.GreaterThanOrEqual:    //  >=
					return left >= right;

				case BinaryOperationType.Equals:                //  ==
					return left == right;

				case BinaryOperationType.NotEquals:             //  !=
					return left != right;

				case BinaryOperationType.LogicalAnd:            //  &
					return left & right;

				case BinaryOperationType.LogicalExclusiveOr:    //  ^
					return left ^ right;

				case BinaryOperationType.LogicalOr:             //  |
					return left | right;
			}

			throw DynamicOperation.CannotPerform(
				left,
				operation,
				right);
		}

		#endregion
	}
}
