/*
 * Converts, parses and computes with 64-bit signed integers for a dynamic casting and operation
 * layer. TryExplicitCast turns a boxed long into another primitive by switching on the identifier
 * code that OpenIdentifier gives for the target type, and TryImplicitCast turns strings and
 * narrower integers into a long; any case the switches do not handle falls back to PrimitiveCast's
 * generated, cached conversion methods. Parse and TryParse wrap Int64.Parse and Int64.TryParse,
 * mapping an optional format string to NumberStyles through DynamicCast.GetNumberStyle.
 * PerformOperation takes a long left operand, picks a private Against helper from the runtime type
 * of the right operand, and that helper applies the matching C# operator under the language's
 * numeric promotion rules.
 */
using System;
using System.Reflection;
using System.Globalization;

namespace Enterprise.Reflection
{
	/// <summary>
	/// Each instance carries its own explicit and implicit method caches inherited from
	/// PrimitiveCast, so code that shares one instance also shares those caches.
	/// </summary>
	public class Int64Primitive : PrimitiveCast
	{
		/// <summary>
		/// The base class passes this type to DynamicCast when it generates fallback conversion
		/// methods, so it decides which conversions the fallback can produce.
		/// </summary>
		public override Type TypeBase
		{
			get { return _baseType; }
		}

		public override TypeInfo TypeDetail
		{
			get { return _typeInfo; }
		}

		/// <summary>
		/// True because every Parse and TryParse overload below is implemented over Int64.
		/// </summary>
		public override bool IsParsable
		{
			get { return true; }
		}

		/// <summary>
		/// The value must be a boxed long: unboxing a boxed int or a null throws, the empty catch
		/// swallows the exception, and the request goes to the base fallback instead.
		/// </summary>
		public override bool TryExplicitCast(object value, Type resultType, out object result)
		{
			try
			{
				long source = (long)value;

				// Target types without a case here, such as Boolean or Char, leave the switch and
				// go to the base fallback.
				switch(OpenIdentifier.GetIdentifierCode(resultType))
				{
					case IdentifierType.String:
						// Int64.ToString without arguments formats with the current culture.
						result = source.ToString();
						return true;

					case IdentifierType.Byte:
						// Narrowing casts follow the build's overflow context; in C#'s default
						// unchecked context they keep the low bits, so 300L becomes 44. Under
						// checked arithmetic the overflow exception is swallowed and the base
						// fallback runs.
						result = (byte)source;
						return true;

					case IdentifierType.Int16:
						result = (short)source;
						return true;

					case IdentifierType.Int32:
						result = (int)source;
						return true;

					case IdentifierType.Int64:
						result = source;
						return true;

					case IdentifierType.UInt16:
						result = (ushort)source;
						return true;

					case IdentifierType.UInt32:
						result = (uint)source;
						return true;

					case IdentifierType.UInt64:
						// In an unchecked context a negative value wraps, so -1L becomes
						// 18446744073709551615.
						result = (ulong)source;
						return true;

					case IdentifierType.SByte:
						result = (sbyte)source;
						return true;

					case IdentifierType.Decimal:
						// Every long value fits exactly in a decimal, so this conversion loses
						// nothing.
						result = (decimal)source;
						return true;

					case IdentifierType.Single:
						// A float has a 24-bit significand, so large values round: 16777217L
						// becomes 16777216f. The double case keeps values exactly only up to 2^53
						// in magnitude.
						result = (float)source;
						return true;

					case IdentifierType.Double:
						result = (double)source;
						return true;
				}
			}
			catch{}

			result = 0L;

			// The base looks up or generates a conversion method for resultType, caches it even
			// when generation yields none, and returns false when no method exists.
			return base.TryExplicitCast(value, resultType, out result);
		}

		/// <summary>
		/// Handles only strings and integer types whose whole range fits in a long; UInt64,
		/// Decimal, Single, Double and others go to the base fallback. A null value makes GetType
		/// throw inside the try; the catch swallows it and the base call then throws from its own
		/// GetType call.
		/// </summary>
		public override bool TryImplicitCast(object value, out object result)
		{
			try
			{
				// Assigning through this long before boxing widens the value, so the result is a
				// boxed long and not a boxed byte or short; without it callers would get back the
				// source type.
				Int64 modified = 0;

				switch(OpenIdentifier.GetIdentifierCode(value.GetType()))
				{
					case IdentifierType.String:
						// Int64.Parse uses the current culture; text that is malformed or out of
						// range throws, is swallowed, and the base fallback is tried next.
						result = Int64.Parse((string)value);
						return true;

					case IdentifierType.Byte:
						result = modified = (Byte)value;
						return true;

					case IdentifierType.Int16:
						result = modified = (Int16)value;
						return true;

					case IdentifierType.Int32:
						result = modified = (Int32)value;
						return true;

					case IdentifierType.Int64:
						// Already a long, so it is returned as is, with no widening step.
						result = (Int64)value;
						return true;

					case IdentifierType.UInt16:
						result = modified = (UInt16)value;
						return true;

					case IdentifierType.UInt32:
						result = modified = (UInt32)value;
						return true;

					case IdentifierType.SByte:
						result = modified = (SByte)value;
						return true;
				}
			}
			catch{}

			result = 0L;

			return base.TryImplicitCast(value, out result);
		}

		/// <summary>
		/// Throws on malformed or out-of-range text rather than reporting failure; use TryParse for
		/// a non-throwing path.
		/// </summary>
		public override object Parse(string value)
		{
			return Int64.Parse(value);
		}

		public override object Parse(string value, string format)
		{
			// A null style means GetNumberStyle did not map the format, and the value is parsed
			// with Int64's default integer style.
			NumberStyles? style = DynamicCast.GetNumberStyle(format);

			if(style.HasValue)
				return Int64.Parse(value, style.Value);

			return Int64.Parse(value);
		}

		public override object Parse(string value, IFormatProvider provider)
		{
			return Int64.Parse(value, provider);
		}

		public override object Parse(string value, string format, IFormatProvider provider)
		{
			NumberStyles? style = DynamicCast.GetNumberStyle(format);

			if(style.HasValue)
				return Int64.Parse(value, style.Value, provider);

			return Int64.Parse(value, provider);
		}

		/// <summary>
		/// On failure the result is null, not 0, so callers must check the return value before
		/// unboxing.
		/// </summary>
		public override bool TryParse(string value, out object result)
		{
			Int64 modified;

			if(Int64.TryParse(value, out modified))
			{
				result = modified;
				return true;
			}

			result = null;

			return false;
		}

		public override bool TryParse(string value, string format, out object result)
		{
			// Forwards to the four-argument overload with no provider; Int64.TryParse then uses
			// the current culture.
			return TryParse(value, format, null, out result);
		}

		public override bool TryParse(string value, IFormatProvider provider, out object result)
		{
			return TryParse(value, null, provider, out result);
		}

		public override bool TryParse(string value, string format, IFormatProvider provider, out object result)
		{
			NumberStyles? style = DynamicCast.GetNumberStyle(format);

			Int64 modified;

			// NumberStyles.Integer is Int64's default style, so an unmapped or null format parses
			// the same way as the single-argument TryParse.
			if(Int64.TryParse(value, style.GetValueOrDefault(NumberStyles.Integer), provider, out modified))
			{
				result = modified;
				return true;
			}

			result = null;

			return false;
		}

		/// <summary>
		/// The left operand must be a boxed long, since it is unboxed after the string check; any
		/// other type throws InvalidCastException there.
		/// </summary>
		public override object PerformOperation(object left, BinaryOperationType operation, object right)
		{
			// A string on the right is handled by the string primitive, with the operands passed
			// in reverse order to its inverted method.
			if(right is string)
				return new StringPrimitive().PerformOperationInverted(right, operation, left);

			Int64 dominant = (Int64)left;

			// The type tests only choose which helper runs; each helper receives the unboxed right
			// value, and the result type follows C# promotion: integer pairs give long, decimal
			// gives decimal, float gives float and double gives double.
			if(right is byte)
				return AgainstByte(dominant, operation, (byte)right);

			if(right is short)
				return AgainstInt16(dominant, operation, (short)right);

			if(right is int)
				return AgainstInt32(dominant, operation, (int)right);

			if(right is long)
				return AgainstInt64(dominant, operation, (long)right);

			if(right is decimal)
				return AgainstDecimal(dominant, operation, (decimal)right);

			if(right is float)
				return AgainstSingle(dominant, operation, (float)right);

			if(right is double)
				return AgainstDouble(dominant, operation, (double)right);

			if(right is sbyte)
				return AgainstSByte(dominant, operation, (sbyte)right);
			
			if(right is ushort)
				return AgainstUInt16(dominant, operation, (ushort)right);

			if(right is uint)
				return AgainstUInt32(dominant, operation, (uint)right);

			object result;

			// Types that match no test above, such as ulong or char, are offered to
			// DynamicCast.TryOpenCast; when that yields a long the Int64 rules apply.
			if(DynamicCast.TryOpenCast(right, typeof(long), out result))
				return AgainstInt64(dominant, operation, (long)result);

			// Reached when no helper applies and the right operand cannot be cast to long.
			throw DynamicOperation.CannotPerform(left, operation, right);
		}

		#region Implementation

		/// <summary>
		/// Integer division and remainder by zero throw DivideByZeroException. In the default
		/// unchecked context, long overflow wraps, so long.MaxValue + 1 gives long.MinValue.
		/// </summary>
		private object AgainstByte(long left, BinaryOperationType operation, byte right)
		{
			switch(operation)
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
					// The byte promotes to an int shift count, and C# uses only its low 6 bits for
					// a long, so 1L << 65 equals 1L << 1, which is 2.
					return left << right;

				case BinaryOperationType.RightShift:
					return left >> right;

				case BinaryOperationType.LessThan:
					// Comparison cases return a boxed bool, while the arithmetic and bitwise cases
					// return a boxed long.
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
					// The Logical operation types act bitwise on integers, so 6 & 3 gives 2, not a
					// bool.
					return left & right;

				case BinaryOperationType.LogicalExclusiveOr:
					return left ^ right;

				case BinaryOperationType.LogicalOr:
					return left | right;

			}

			// Reached for any operation type without a case in this switch.
			throw DynamicOperation.CannotPerform(left, operation, right);
		}

		private object AgainstInt16(long left, BinaryOperationType operation, short right)
		{
			switch(operation)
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
					// A negative short count is also masked to its low 6 bits, so left << -1
					// shifts by 63.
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

		private object AgainstInt32(long left, BinaryOperationType operation, int right)
		{
			switch(operation)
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

			}

			throw DynamicOperation.CannotPerform(left, operation, right);
		}

		/// <summary>
		/// There are no shift cases here because C# shift counts must be int, and a long count does
		/// not compile; a shift with a long on the right therefore ends in CannotPerform.
		/// </summary>
		private object AgainstInt64(long left, BinaryOperationType operation, long right)
		{
			switch(operation)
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

			}

			throw DynamicOperation.CannotPerform(left, operation, right);
		}

		/// <summary>
		/// The long converts exactly to decimal. Decimal arithmetic throws OverflowException on
		/// overflow and DivideByZeroException on a zero divisor whatever the overflow context, and
		/// there are no shift or bitwise cases because decimal has no such operators.
		/// </summary>
		private object AgainstDecimal(long left, BinaryOperationType operation, decimal right)
		{
			switch(operation)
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
		/// The long is converted to float before each operation, so precision can be lost before
		/// computing. Dividing by 0f gives Infinity or NaN instead of throwing, and comparisons
		/// against NaN are false except NotEquals.
		/// </summary>
		private object AgainstSingle(long left, BinaryOperationType operation, float right)
		{
			switch(operation)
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
		/// The long is converted to double, which is exact only up to 2^53 in magnitude; division
		/// by zero gives Infinity or NaN rather than throwing.
		/// </summary>
		private object AgainstDouble(long left, BinaryOperationType operation, double right)
		{
			switch(operation)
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
		/// The sbyte widens to long for arithmetic and to an int count for shifts, where negative
		/// counts are masked as in the short case.
		/// </summary>
		private object AgainstSByte(long left, BinaryOperationType operation, sbyte right)
		{
			switch(operation)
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

			}

			throw DynamicOperation.CannotPerform(left, operation, right);
		}

		/// <summary>
		/// The ushort widens to long for arithmetic and bitwise cases and to an int count for
		/// shifts, so counts above 63 wrap modulo 64.
		/// </summary>
		private object AgainstUInt16(long left, BinaryOperationType operation, ushort right)
		{
			switch(operation)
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

			}

			throw DynamicOperation.CannotPerform(left, operation, right);
		}

		/// <summary>
		/// The uint widens to long, so the results stay signed; there are no shift cases because a
		/// uint count does not convert implicitly to int and does not compile.
		/// </summary>
		private object AgainstUInt32(long left, BinaryOperationType operation, uint right)
		{
			switch(operation)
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

			}

			throw DynamicOperation.CannotPerform(left, operation, right);
		}


		private Type _baseType = typeof(Int64);
		/// <summary>
		/// Computed once per instance and returned by TypeDetail.
		/// </summary>
		private TypeInfo _typeInfo = IntrospectionExtensions.GetTypeInfo(typeof(Int64));

		#endregion
	}
}
