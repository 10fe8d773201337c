/*
 * Implements the ushort handler in the PrimitiveCast family. It converts a boxed ushort to other
 * numeric types or to text, accepts byte, ushort and numeric strings as implicit sources, parses
 * strings into ushort with an optional number style and format provider, and evaluates binary
 * operators that have a ushort left operand. The conversion methods try the ushort-specific paths
 * inside a try block and hand any case they do not cover, including failed unboxing or parsing, to
 * the base class. PerformOperation picks a private Against* helper by the right operand's runtime
 * type. Each helper applies C#'s own numeric promotion, so results are usually int or a wider type
 * rather than ushort. No instance state is kept; the only field is a static Type.
 */
using System;
using System.Globalization;

namespace Foundation.Reflection.Primitives
{
	public class UInt16Primitive : PrimitiveCast
	{
		/// <summary>
		/// Reports ushort as the handled type through the cached static field declared at the end
		/// of the class.
		/// </summary>
		public override Type TypeInfo => UInt16Primitive._primitiveType;

        /// <summary>
        /// Returns true unconditionally; the Parse and TryParse overloads below back it.
        /// </summary>
        public override bool IsParsable => true;

        /// <summary>
        /// Converts a boxed ushort to the primitive type named by resultType. Narrowing targets are
        /// cast without range checks, so with overflow checking off (the C# default) only the low
        /// bits survive: 300 becomes byte 44 and 40000 becomes short -25536. Wider integer targets
        /// and float, double and decimal hold every ushort exactly.
        /// </summary>
        public override bool TryExplicitCast(object value, Type resultType, out object result)
		{
			try
			{
				// Unboxing needs a boxed ushort exactly. A boxed int or byte throws
				// InvalidCastException here, the empty catch swallows it, and the request goes to
				// the base class.
				ushort u = (ushort)value;
				switch (Type.GetTypeCode(resultType))
				{
					case TypeCode.Byte:
						result = (byte)u;
						return true;
					case TypeCode.SByte:
						result = (sbyte)u;
						return true;
					case TypeCode.Int16:
						result = (short)u;
						return true;
					case TypeCode.UInt16:
						result = u;
						return true;
					case TypeCode.Int32:
						result = (int)u;
						return true;
					case TypeCode.UInt32:
						result = (uint)u;
						return true;
					case TypeCode.Int64:
						// Goes through ulong first; for a value in 0..65535 the result equals a
						// direct widening to long.
						result = (long)((ulong)u);
						return true;
					case TypeCode.UInt64:
						result = (ulong)u;
						return true;
					case TypeCode.Single:
						result = (float)u;
						return true;
					case TypeCode.Double:
						result = (double)u;
						return true;
					case TypeCode.Decimal:
						result = (decimal)u;
						return true;
					default:
					{
						// Every type code without a case lands here. Only String is served
						// locally, using the culture-sensitive ToString; Boolean, Char, DateTime,
						// Object and the rest break out to the base fallback.
						TypeCode typeCode = Type.GetTypeCode(resultType);
						if (typeCode == TypeCode.String)
							{
								result = u.ToString();
								return true;
							}
						break;
					}
				}
			}
			catch
			{
			}
			// Reached after an unhandled type code or a caught exception. The base implementation
			// decides the outcome and overwrites this placeholder through its own out parameter.
			result = 0;
			return base.TryExplicitCast(value, resultType, out result);
		}

        /// <summary>
        /// Accepts only sources whose type always fits in ushort: byte widens, ushort passes
        /// through, and a string is parsed with ushort.Parse under the current culture. A null
        /// value (GetType throws), any other type, and a malformed or out-of-range string such as
        /// "-1" or "70000" all fall through to the base class.
        /// </summary>
        public override bool TryImplicitCast(object value, out object result)
		{
			try
			{
				ushort u = 0;
				TypeCode typeCode = Type.GetTypeCode(value.GetType());
				switch (typeCode)
				{
					case TypeCode.Byte:
					{
						// The byte widens to ushort first, so the boxed result is a ushort and not
						// a byte.
						u = (byte)value;
						result = u;
						return true;
					}
					case TypeCode.UInt16:
					{
						result = (ushort)value;
						return true;
					}
					default:
					{
						if (typeCode == TypeCode.String)
						{
							// Parse throws FormatException or OverflowException on bad text; the
							// catch below absorbs both.
							result = ushort.Parse((string)value);
							return true;
						}
						break;
					}
				}
			}
			catch
			{
			}
			result = 0;
			return base.TryImplicitCast(value, out result);
		}

        /// <summary>
        /// Null, empty or whitespace-only text yields a boxed ushort 0 instead of an exception;
        /// every Parse and TryParse overload here follows this rule. Other text is parsed under the
        /// current culture and throws on malformed or out-of-range input.
        /// </summary>
        public override object Parse(string value)
		{
			if (string.IsNullOrWhiteSpace(value))
				return (ushort)0;

            return ushort.Parse(value);
		}

        public override object Parse(string value, string format)
		{
			if (string.IsNullOrWhiteSpace(value))
				return (ushort)0;

            // The format string is turned into a NumberStyles by DynamicCast.GetNumberStyle. When
            // that yields null, the format is ignored and the default integer parse applies.
            NumberStyles? numberStyle = DynamicCast.GetNumberStyle(format);
			if (numberStyle != null)
				return ushort.Parse(value, numberStyle.Value);

            return ushort.Parse(value);
		}

        /// <summary>
        /// As with ushort.Parse, a null provider means the current culture.
        /// </summary>
        public override object Parse(string value, IFormatProvider provider)
		{
			if (string.IsNullOrWhiteSpace(value))
				return (ushort)0;

            return ushort.Parse(value, provider);
		}

        /// <summary>
        /// Tries three parses in order: style plus provider, then provider alone, then the plain
        /// parse. A recognised style is always paired with the provider, even when the provider is
        /// null.
        /// </summary>
        public override object Parse(string value, string format, IFormatProvider provider)
		{
			if (string.IsNullOrWhiteSpace(value))
				return (ushort)0;

            NumberStyles? numberStyle = DynamicCast.GetNumberStyle(format);
			if (numberStyle != null)
				return ushort.Parse(value, numberStyle.Value, provider);

            if (provider != null)
				return ushort.Parse(value, provider);

            return ushort.Parse(value);
		}

        /// <summary>
        /// Never throws on bad input. Blank text gives 0 and true, parseable text gives the boxed
        /// ushort, and anything else, such as "65536" or "abc", gives null and false, so check the
        /// return value before unboxing result.
        /// </summary>
        public override bool TryParse(string value, out object result)
		{
			if (string.IsNullOrWhiteSpace(value))
			{
				result = (ushort)0;
				return true;
			}
			ushort d;
			if (ushort.TryParse(value, out d))
			{
				result = d;
				return true;
			}
			result = null;
			return false;
		}

        public override bool TryParse(string value, string format, out object result)
		{
			// Both partial overloads funnel into the four-argument version, passing null for
			// whichever of format or provider is missing.
			return this.TryParse(value, format, null, out result);
		}

        public override bool TryParse(string value, IFormatProvider provider, out object result)
		{
			return this.TryParse(value, null, provider, out result);
		}

        /// <summary>
        /// When neither a style nor a provider is available, it delegates to the two-argument
        /// overload so the plain default parse runs. Otherwise a missing style defaults to
        /// NumberStyles.Integer, and a null provider means the current culture.
        /// </summary>
        public override bool TryParse(string value, string format, IFormatProvider provider, out object result)
		{
			if (string.IsNullOrWhiteSpace(value))
			{
				result = (ushort)0;
				return true;
			}
			NumberStyles? numberStyle = DynamicCast.GetNumberStyle(format);
			if (numberStyle == null && provider == null)
			{
                return this.TryParse(value, out result);
			}
			ushort d;
			if (ushort.TryParse(value, numberStyle.GetValueOrDefault(NumberStyles.Integer), provider, out d))
			{
				result = d;
				return true;
			}
			result = null;
			return false;
		}

        /// <summary>
        /// Evaluates left op right, where left must be a boxed ushort. A string right operand goes
        /// to StringPrimitive through PerformOperationInverted, with the operands passed in
        /// reversed order. Otherwise the right operand's exact runtime type picks the helper. An
        /// unrecognised type gets one last attempt through DynamicCast.TryOpenCast to ushort, and
        /// if that fails, the exception built by DynamicOperation.CannotPerform is thrown.
        /// </summary>
        public override object PerformOperation(object left, BinaryOperationType operation, object right)
		{
			if (right is string)
			{
				return new StringPrimitive().PerformOperationInverted(right, operation, left);
			}
			// No try block guards this step, so a left operand that is not a boxed ushort throws
			// InvalidCastException to the caller.
			ushort u = (ushort)left;
			if (right is byte)
			{
				byte b = (byte)right;
				return this.AgainstByte(u, operation, b);
			}
			if (right is short)
			{
				short num = (short)right;
				return this.AgainstInt16(u, operation, num);
			}
			if (right is int)
			{
				int num2 = (int)right;
				return this.AgainstInt32(u, operation, num2);
			}
			if (right is long)
			{
				long num3 = (long)right;
				return this.AgainstInt64(u, operation, num3);
			}
			if (right is decimal)
			{
				decimal num4 = (decimal)right;
				return this.AgainstDecimal(u, operation, num4);
			}
			if (right is float)
			{
				float num5 = (float)right;
				return this.AgainstSingle(u, operation, num5);
			}
			if (right is double)
			{
				double num6 = (double)right;
				return this.AgainstDouble(u, operation, num6);
			}
			if (right is sbyte)
			{
				sbyte b2 = (sbyte)right;
				return this.AgainstSByte(u, operation, b2);
			}
			if (right is ushort)
			{
				ushort num7 = (ushort)right;
				return this.AgainstUInt16(u, operation, num7);
			}
			if (right is uint)
			{
				uint num8 = (uint)right;
				return this.AgainstUInt32(u, operation, num8);
			}
			if (right is ulong)
			{
				ulong num9 = (ulong)right;
				return this.AgainstUInt64(u, operation, num9);
			}
			object obj;
			// Covers right-hand types with no dedicated branch; the converted value is then
			// treated exactly like a ushort operand.
			if (DynamicCast.TryOpenCast(right, typeof(ushort), out obj))
			{
				ushort num10 = (ushort)obj;
				return this.AgainstUInt16(u, operation, num10);
			}
			throw DynamicOperation.CannotPerform(left, operation, right);
		}

        /// <summary>
        /// ushort and byte both promote to int, so every arithmetic and bitwise result is a boxed
        /// int and never wraps at the ushort range: 65535 + 1 gives 65536 and 3 - 5 gives -2.
        /// Division and remainder by zero throw DivideByZeroException. Shifts act on the promoted
        /// int with the count taken modulo 32, so 1 &lt;&lt; 33 yields 2. Comparisons return a
        /// boxed bool, and any unlisted operation throws.
        /// </summary>
        private object AgainstByte(ushort left, BinaryOperationType operation, byte right)
		{
			if (operation == BinaryOperationType.Add)
			{
				return left + right;
			}
			if (operation == BinaryOperationType.Subtract)
			{
				return left - right;
			}
			if (operation == BinaryOperationType.Multiply)
			{
				return left * right;
			}
			if (operation == BinaryOperationType.Divide)
			{
				return left / right;
			}
			if (operation == BinaryOperationType.Remainder)
			{
				return left % right;
			}
			if (operation == BinaryOperationType.LeftShift)
			{
				return left << (int)right;
			}
			if (operation == BinaryOperationType.RightShift)
			{
				return left >> (int)right;
			}
			if (operation == BinaryOperationType.LessThan)
			{
				return left < right;
			}
			if (operation == BinaryOperationType.LessThanOrEqual)
			{
				return left <= right;
			}
			if (operation == BinaryOperationType.GreaterThan)
			{
				return left > right;
			}
			if (operation == BinaryOperationType.GreaterThanOrEqual)
			{
				return left >= right;
			}
			if (operation == BinaryOperationType.Equals)
			{
				return left == right;
			}
			if (operation == BinaryOperationType.NotEquals)
			{
				return left != right;
			}
			if (operation == BinaryOperationType.LogicalAnd)
			{
				return left & right;
			}
			if (operation == BinaryOperationType.LogicalExclusiveOr)
			{
				return left ^ right;
			}
			if (operation != BinaryOperationType.LogicalOr)
			{
				throw DynamicOperation.CannotPerform(left, operation, right);
			}
			return left | right;
		}

        /// <summary>
        /// Both operands promote to int, so a negative right value stays negative in arithmetic and
        /// in And and Xor: 5 &amp; -1 gives 5 and 5 ^ -1 gives -6. Shift counts are masked to their
        /// low five bits, so a count of -1 shifts by 31.
        /// </summary>
        private object AgainstInt16(ushort left, BinaryOperationType operation, short right)
		{
			if (operation == BinaryOperationType.Add)
			{
				return left + right;
			}
			if (operation == BinaryOperationType.Subtract)
			{
				return left - right;
			}
			if (operation == BinaryOperationType.Multiply)
			{
				return left * right;
			}
			if (operation == BinaryOperationType.Divide)
			{
				return left / right;
			}
			if (operation == BinaryOperationType.Remainder)
			{
				return left % right;
			}
			if (operation == BinaryOperationType.LeftShift)
			{
				return left << (int)right;
			}
			if (operation == BinaryOperationType.RightShift)
			{
				return left >> (int)right;
			}
			if (operation == BinaryOperationType.LessThan)
			{
				return left < right;
			}
			if (operation == BinaryOperationType.LessThanOrEqual)
			{
				return left <= right;
			}
			if (operation == BinaryOperationType.GreaterThan)
			{
				return left > right;
			}
			if (operation == BinaryOperationType.GreaterThanOrEqual)
			{
				return left >= right;
			}
			if (operation == BinaryOperationType.Equals)
			{
				return left == right;
			}
			if (operation == BinaryOperationType.NotEquals)
			{
				return left != right;
			}
			if (operation == BinaryOperationType.LogicalAnd)
			{
				return left & right;
			}
			if (operation == BinaryOperationType.LogicalExclusiveOr)
			{
				return left ^ right;
			}
			if (operation != BinaryOperationType.LogicalOr)
			{
				throw DynamicOperation.CannotPerform(left, operation, right);
			}
			// Only Or reinterprets right as ushort first, so its bits are not sign-extended and
			// the result stays within 0..65535. For example, 1 | -2 becomes 1 | 65534 and gives
			// 65535 instead of -1.
			ushort u = (ushort)right;
			return left | u;
		}

        /// <summary>
        /// Results are int. With overflow checking off, a product beyond the int range wraps, so
        /// 65535 * 65535 gives -131071. The shift count is used as given, modulo 32.
        /// </summary>
        private object AgainstInt32(ushort left, BinaryOperationType operation, int right)
		{
			if (operation == BinaryOperationType.Add)
			{
				return left + right;
			}
			if (operation == BinaryOperationType.Subtract)
			{
				return left - right;
			}
			if (operation == BinaryOperationType.Multiply)
			{
				return left * right;
			}
			if (operation == BinaryOperationType.Divide)
			{
				return left / right;
			}
			if (operation == BinaryOperationType.Remainder)
			{
				return left % right;
			}
			if (operation == BinaryOperationType.LeftShift)
			{
				return left << right;
			}
			if (operation == BinaryOperationType.RightShift)
			{
				return left >> right;
			}
			if (operation == BinaryOperationType.LessThan)
			{
				return left < right;
			}
			if (operation == BinaryOperationType.LessThanOrEqual)
			{
				return left <= right;
			}
			if (operation == BinaryOperationType.GreaterThan)
			{
				return left > right;
			}
			if (operation == BinaryOperationType.GreaterThanOrEqual)
			{
				return left >= right;
			}
			if (operation == BinaryOperationType.Equals)
			{
				return left == right;
			}
			if (operation == BinaryOperationType.NotEquals)
			{
				return left != right;
			}
			if (operation == BinaryOperationType.LogicalAnd)
			{
				return left & right;
			}
			if (operation == BinaryOperationType.LogicalExclusiveOr)
			{
				return left ^ right;
			}
			if (operation != BinaryOperationType.LogicalOr)
			{
				throw DynamicOperation.CannotPerform(left, operation, right);
			}
			return left | right;
		}

        /// <summary>
        /// The ushort widens to long and results are long. This helper has no shift cases, so
        /// LeftShift and RightShift with a long right operand reach the final check and throw, as
        /// does any other unlisted operation.
        /// </summary>
        private object AgainstInt64(ushort left, BinaryOperationType operation, long right)
		{
			if (operation == BinaryOperationType.Add)
			{
				return left + right;
			}
			if (operation == BinaryOperationType.Subtract)
			{
				return left - right;
			}
			if (operation == BinaryOperationType.Multiply)
			{
				return left * right;
			}
			if (operation == BinaryOperationType.Divide)
			{
				return left / right;
			}
			if (operation == BinaryOperationType.Remainder)
			{
				return left % right;
			}
			if (operation == BinaryOperationType.LessThan)
			{
				return left < right;
			}
			if (operation == BinaryOperationType.LessThanOrEqual)
			{
				return left <= right;
			}
			if (operation == BinaryOperationType.GreaterThan)
			{
				return left > right;
			}
			if (operation == BinaryOperationType.GreaterThanOrEqual)
			{
				return left >= right;
			}
			if (operation == BinaryOperationType.Equals)
			{
				return left == right;
			}
			if (operation == BinaryOperationType.NotEquals)
			{
				return left != right;
			}
			if (operation == BinaryOperationType.LogicalAnd)
			{
				return left & right;
			}
			if (operation == BinaryOperationType.LogicalExclusiveOr)
			{
				return left ^ right;
			}
			if (operation != BinaryOperationType.LogicalOr)
			{
				throw DynamicOperation.CannotPerform(left, operation, right);
			}
			return left | right;
		}

        /// <summary>
        /// Defines only arithmetic and comparisons for decimal; every bitwise or shift operation
        /// throws. Results are decimal, and dividing or taking the remainder by zero throws
        /// DivideByZeroException.
        /// </summary>
        private object AgainstDecimal(ushort left, BinaryOperationType operation, decimal right)
		{
			if (operation == BinaryOperationType.Add)
			{
				return left + right;
			}
			if (operation == BinaryOperationType.Subtract)
			{
				return left - right;
			}
			if (operation == BinaryOperationType.Multiply)
			{
				return left * right;
			}
			if (operation == BinaryOperationType.Divide)
			{
				return left / right;
			}
			if (operation == BinaryOperationType.Remainder)
			{
				return left % right;
			}
			if (operation == BinaryOperationType.LessThan)
			{
				return left < right;
			}
			if (operation == BinaryOperationType.LessThanOrEqual)
			{
				return left <= right;
			}
			if (operation == BinaryOperationType.GreaterThan)
			{
				return left > right;
			}
			if (operation == BinaryOperationType.GreaterThanOrEqual)
			{
				return left >= right;
			}
			if (operation == BinaryOperationType.Equals)
			{
				return left == right;
			}
			if (operation != BinaryOperationType.NotEquals)
			{
				throw DynamicOperation.CannotPerform(left, operation, right);
			}
			return left != right;
		}

        /// <summary>
        /// The ushort converts to float exactly, because every value up to 65535 fits in float's
        /// precision. Division by zero does not throw: 5 / 0f is positive infinity and 5 % 0f is
        /// NaN. Every ordered comparison against NaN is false, while NotEquals is true. Bitwise and
        /// shift operations throw.
        /// </summary>
        private object AgainstSingle(ushort left, BinaryOperationType operation, float right)
		{
			if (operation == BinaryOperationType.Add)
			{
				return left + right;
			}
			if (operation == BinaryOperationType.Subtract)
			{
				return left - right;
			}
			if (operation == BinaryOperationType.Multiply)
			{
				return left * right;
			}
			if (operation == BinaryOperationType.Divide)
			{
				return left / right;
			}
			if (operation == BinaryOperationType.Remainder)
			{
				return left % right;
			}
			if (operation == BinaryOperationType.LessThan)
			{
				return left < right;
			}
			if (operation == BinaryOperationType.LessThanOrEqual)
			{
				return left <= right;
			}
			if (operation == BinaryOperationType.GreaterThan)
			{
				return left > right;
			}
			if (operation == BinaryOperationType.GreaterThanOrEqual)
			{
				return left >= right;
			}
			if (operation == BinaryOperationType.Equals)
			{
				return left == right;
			}
			if (operation != BinaryOperationType.NotEquals)
			{
				throw DynamicOperation.CannotPerform(left, operation, right);
			}
			return left != right;
		}

        /// <summary>
        /// Follows the same rules as the float helper but in double. There are no bitwise or shift
        /// cases, and a zero divisor gives infinity or NaN instead of an exception.
        /// </summary>
        private object AgainstDouble(ushort left, BinaryOperationType operation, double right)
		{
			if (operation == BinaryOperationType.Add)
			{
				return left + right;
			}
			if (operation == BinaryOperationType.Subtract)
			{
				return left - right;
			}
			if (operation == BinaryOperationType.Multiply)
			{
				return left * right;
			}
			if (operation == BinaryOperationType.Divide)
			{
				return left / right;
			}
			if (operation == BinaryOperationType.Remainder)
			{
				return left % right;
			}
			if (operation == BinaryOperationType.LessThan)
			{
				return left < right;
			}
			if (operation == BinaryOperationType.LessThanOrEqual)
			{
				return left <= right;
			}
			if (operation == BinaryOperationType.GreaterThan)
			{
				return left > right;
			}
			if (operation == BinaryOperationType.GreaterThanOrEqual)
			{
				return left >= right;
			}
			if (operation == BinaryOperationType.Equals)
			{
				return left == right;
			}
			if (operation != BinaryOperationType.NotEquals)
			{
				throw DynamicOperation.CannotPerform(left, operation, right);
			}
			return left != right;
		}

        /// <summary>
        /// Works like the short helper. Results are int, and the sign is kept in arithmetic, And
        /// and Xor: 10 + (sbyte)-3 gives 7 and 1 ^ -1 gives -2.
        /// </summary>
        private object AgainstSByte(ushort left, BinaryOperationType operation, sbyte right)
		{
			if (operation == BinaryOperationType.Add)
			{
				return left + right;
			}
			if (operation == BinaryOperationType.Subtract)
			{
				return left - right;
			}
			if (operation == BinaryOperationType.Multiply)
			{
				return left * right;
			}
			if (operation == BinaryOperationType.Divide)
			{
				return left / right;
			}
			if (operation == BinaryOperationType.Remainder)
			{
				return left % right;
			}
			if (operation == BinaryOperationType.LeftShift)
			{
				return left << (int)right;
			}
			if (operation == BinaryOperationType.RightShift)
			{
				return left >> (int)right;
			}
			if (operation == BinaryOperationType.LessThan)
			{
				return left < right;
			}
			if (operation == BinaryOperationType.LessThanOrEqual)
			{
				return left <= right;
			}
			if (operation == BinaryOperationType.GreaterThan)
			{
				return left > right;
			}
			if (operation == BinaryOperationType.GreaterThanOrEqual)
			{
				return left >= right;
			}
			if (operation == BinaryOperationType.Equals)
			{
				return left == right;
			}
			if (operation == BinaryOperationType.NotEquals)
			{
				return left != right;
			}
			if (operation == BinaryOperationType.LogicalAnd)
			{
				return left & right;
			}
			if (operation == BinaryOperationType.LogicalExclusiveOr)
			{
				return left ^ right;
			}
			if (operation != BinaryOperationType.LogicalOr)
			{
				throw DynamicOperation.CannotPerform(left, operation, right);
			}
			// As with short, Or reinterprets right as ushort: (sbyte)-1 becomes 65535, so any left
			// value Or -1 yields 65535.
			ushort u = (ushort)right;
			return left | u;
		}

        /// <summary>
        /// Two ushorts still promote to int, so results are not truncated to 16 bits: 65535 + 65535
        /// gives 131070 and 0 - 1 gives -1. This helper also handles values produced by
        /// TryOpenCast.
        /// </summary>
        private object AgainstUInt16(ushort left, BinaryOperationType operation, ushort right)
		{
			if (operation == BinaryOperationType.Add)
			{
				return left + right;
			}
			if (operation == BinaryOperationType.Subtract)
			{
				return left - right;
			}
			if (operation == BinaryOperationType.Multiply)
			{
				return left * right;
			}
			if (operation == BinaryOperationType.Divide)
			{
				return left / right;
			}
			if (operation == BinaryOperationType.Remainder)
			{
				return left % right;
			}
			if (operation == BinaryOperationType.LeftShift)
			{
				return left << (int)right;
			}
			if (operation == BinaryOperationType.RightShift)
			{
				return left >> (int)right;
			}
			if (operation == BinaryOperationType.LessThan)
			{
				return left < right;
			}
			if (operation == BinaryOperationType.LessThanOrEqual)
			{
				return left <= right;
			}
			if (operation == BinaryOperationType.GreaterThan)
			{
				return left > right;
			}
			if (operation == BinaryOperationType.GreaterThanOrEqual)
			{
				return left >= right;
			}
			if (operation == BinaryOperationType.Equals)
			{
				return left == right;
			}
			if (operation == BinaryOperationType.NotEquals)
			{
				return left != right;
			}
			if (operation == BinaryOperationType.LogicalAnd)
			{
				return left & right;
			}
			if (operation == BinaryOperationType.LogicalExclusiveOr)
			{
				return left ^ right;
			}
			if (operation != BinaryOperationType.LogicalOr)
			{
				throw DynamicOperation.CannotPerform(left, operation, right);
			}
			return left | right;
		}

        /// <summary>
        /// The left operand widens to uint and results are uint. Subtraction therefore wraps
        /// instead of going negative when overflow checking is off: 1 - 2 gives 4294967295. Shifts
        /// are not offered for uint and throw.
        /// </summary>
        private object AgainstUInt32(ushort left, BinaryOperationType operation, uint right)
		{
			if (operation == BinaryOperationType.Add)
			{
				return left + right;
			}
			if (operation == BinaryOperationType.Subtract)
			{
				return left - right;
			}
			if (operation == BinaryOperationType.Multiply)
			{
				return left * right;
			}
			if (operation == BinaryOperationType.Divide)
			{
				return left / right;
			}
			if (operation == BinaryOperationType.Remainder)
			{
				return left % right;
			}
			if (operation == BinaryOperationType.LessThan)
			{
				return left < right;
			}
			if (operation == BinaryOperationType.LessThanOrEqual)
			{
				return left <= right;
			}
			if (operation == BinaryOperationType.GreaterThan)
			{
				return left > right;
			}
			if (operation == BinaryOperationType.GreaterThanOrEqual)
			{
				return left >= right;
			}
			if (operation == BinaryOperationType.Equals)
			{
				return left == right;
			}
			if (operation == BinaryOperationType.NotEquals)
			{
				return left != right;
			}
			if (operation == BinaryOperationType.LogicalAnd)
			{
				return left & right;
			}
			if (operation == BinaryOperationType.LogicalExclusiveOr)
			{
				return left ^ right;
			}
			if (operation != BinaryOperationType.LogicalOr)
			{
				throw DynamicOperation.CannotPerform(left, operation, right);
			}
			return left | right;
		}

        /// <summary>
        /// The left operand widens to ulong, and subtraction below zero wraps, so 1 - 2 gives
        /// 18446744073709551615. As with the other wide helpers, shift operations throw.
        /// </summary>
        private object AgainstUInt64(ushort left, BinaryOperationType operation, ulong right)
		{
			if (operation == BinaryOperationType.Add)
			{
				return left + right;
			}
			if (operation == BinaryOperationType.Subtract)
			{
				return left - right;
			}
			if (operation == BinaryOperationType.Multiply)
			{
				return left * right;
			}
			if (operation == BinaryOperationType.Divide)
			{
				return left / right;
			}
			if (operation == BinaryOperationType.Remainder)
			{
				return left % right;
			}
			if (operation == BinaryOperationType.LessThan)
			{
				return left < right;
			}
			if (operation == BinaryOperationType.LessThanOrEqual)
			{
				return left <= right;
			}
			if (operation == BinaryOperationType.GreaterThan)
			{
				return left > right;
			}
			if (operation == BinaryOperationType.GreaterThanOrEqual)
			{
				return left >= right;
			}
			if (operation == BinaryOperationType.Equals)
			{
				return left == right;
			}
			if (operation == BinaryOperationType.NotEquals)
			{
				return left != right;
			}
			if (operation == BinaryOperationType.LogicalAnd)
			{
				return left & right;
			}
			if (operation == BinaryOperationType.LogicalExclusiveOr)
			{
				return left ^ right;
			}
			if (operation != BinaryOperationType.LogicalOr)
			{
				throw DynamicOperation.CannotPerform(left, operation, right);
			}
			return left | right;
		}

        /// <summary>
        /// Shared by all instances and returned by TypeInfo.
        /// </summary>
        private static readonly Type _primitiveType = typeof(ushort);
	}
}
