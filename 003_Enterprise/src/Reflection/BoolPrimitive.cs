/*
 * Converts, parses and combines boolean values for the reflection layer's primitive-cast scheme.
 * Explicit casts turn a bool into text, or into 1 or 0 of a numeric type. Implicit casts accept a
 * bool or a string. Whatever the overrides cannot handle, including exceptions thrown along the
 * way, goes to the PrimitiveCast base. All Parse and TryParse overloads ignore format and provider
 * and funnel into two static helpers: ParseExtended recognises only true words, while
 * TryParseExtended recognises true and false words and reports anything else as a failure.
 */
using System;
using System.Reflection;

namespace Enterprise.Reflection
{
	public class BoolPrimitive : PrimitiveCast
	{
		private Type _baseType = typeof(bool);
		private TypeInfo _typeInfo = typeof(bool).GetTypeInfo();

		public override Type TypeBase
		{
			get
			{
				return this._baseType;
			}
		}
		public override TypeInfo TypeDetail
		{
			get
			{
				return this._typeInfo;
			}
		}
		public override bool IsParsable
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// The unboxing cast throws when value is not a bool, and the empty catch swallows that so
		/// the base class gets its turn. OpenIdentifier classifies the target type, and only string
		/// and the eleven numeric codes are handled here. For example, true to Int32 yields 1,
		/// false to Decimal yields 0m, and true to String yields "True". Any other target, Boolean
		/// included, falls out of the switch to the base.
		/// </summary>
		public override bool TryExplicitCast(object value, Type resultType, out object result)
		{
			try
			{
				bool? input = (bool)value;
				switch (OpenIdentifier.GetIdentifierCode(resultType))
				{
					case IdentifierType.String:
						result = input.Value.ToString();
						return true;
					case IdentifierType.Byte:
						result = (byte)(input.Value ? 1 : 0);
						return true;
					case IdentifierType.Int16:
						result = (short)(input.Value ? 1 : 0);
						return true;
					case IdentifierType.Int32:
						result = (int)(input.Value ? 1 : 0);
						return true;
					case IdentifierType.Int64:
						result = (long)(input.Value ? 1 : 0);
						return true;
					case IdentifierType.UInt16:
						result = (ushort)(input.Value ? 1 : 0);
						return true;
					case IdentifierType.UInt32:
						result = (uint)(input.Value ? 1 : 0);
						return true;
					case IdentifierType.UInt64:
						result = (ulong)(input.Value ? 1 : 0);
						return true;
					case IdentifierType.SByte:
						result = (sbyte)(input.Value ? 1 : 0);
						return true;
					case IdentifierType.Decimal:
						result = (decimal)(input.Value ? 1m : 0m);
						return true;
					case IdentifierType.Single:
						result = (float)(input.Value ? 1.0f : 0.0f);
						return true;
					case IdentifierType.Double:
						result = (double)(input.Value ? 1.0 : 0.0);
						return true;
				}
			}
			catch
			{ }
			result = (byte)0;
			return base.TryExplicitCast(value, resultType, out result);
		}

		/// <summary>
		/// A boxed bool passes through unchanged, and a string goes through Parse. ParseExtended
		/// answers false for anything it does not recognise, so every non-null string succeeds
		/// here: "banana" becomes false. A null value makes GetType throw, and the catch then hands
		/// it to the base.
		/// </summary>
		public override bool TryImplicitCast(object value, out object result)
		{
			try
			{
				IdentifierType type = OpenIdentifier.GetIdentifierCode(value.GetType());
				switch (type)
				{
					case IdentifierType.Boolean:
						result = (bool)value;
						return true;
					case IdentifierType.String:
						result = this.Parse((string)value);
						return true;
				}
			}
			catch
			{ }
			result = false;
			return base.TryImplicitCast(value, out result);
		}

		/// <summary>
		/// Every Parse overload ignores format and provider and returns the boxed result of
		/// ParseExtended.
		/// </summary>
		public override object Parse(string value)
		{
			return ParseExtended(value);
		}
		public override object Parse(string value, string format)
		{
			return ParseExtended(value);
		}
		public override object Parse(string value, IFormatProvider provider)
		{
			return ParseExtended(value);
		}
		public override object Parse(string value, string format, IFormatProvider provider)
		{
			return ParseExtended(value);
		}

		/// <summary>
		/// Trims the input and compares it ordinally, ignoring case, against "true", "1", "yes",
		/// "y" and "on". Null, whitespace and any other string give false, so " YES " yields true
		/// and "2" yields false. The result cannot tell a false word from unreadable input;
		/// TryParseExtended can.
		/// </summary>
		public static bool ParseExtended(string value)
		{
			if (!string.IsNullOrWhiteSpace(value))
			{
				value = value.Trim();
				if (string.Compare("true", value, StringComparison.OrdinalIgnoreCase) == 0)
				{
					return true;
				}
				if (string.Compare("1", value, StringComparison.OrdinalIgnoreCase) == 0)
				{
					return true;
				}
				if (string.Compare("yes", value, StringComparison.OrdinalIgnoreCase) == 0)
				{
					return true;
				}
				if (string.Compare("y", value, StringComparison.OrdinalIgnoreCase) == 0)
				{
					return true;
				}
				if (string.Compare("on", value, StringComparison.OrdinalIgnoreCase) == 0)
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Accepts five true words ("true", "1", "yes", "y", "on") and five false words ("false",
		/// "0", "no", "n", "off"), trimmed and matched without regard to case. "Off" sets result to
		/// false and returns true, while "maybe" or whitespace set result to false and return
		/// false. Callers must therefore check the return value, not result.
		/// </summary>
		public static bool TryParseExtended(string value, out bool result)
		{
			if (!string.IsNullOrWhiteSpace(value))
			{
				value = value.Trim();
				if (string.Compare("true", value, StringComparison.OrdinalIgnoreCase) == 0)
				{
					result = true;
					return true;
				}
				if (string.Compare("false", value, StringComparison.OrdinalIgnoreCase) == 0)
				{
					result = false;
					return true;
				}
				if (string.Compare("1", value, StringComparison.OrdinalIgnoreCase) == 0)
				{
					result = true;
					return true;
				}
				if (string.Compare("0", value, StringComparison.OrdinalIgnoreCase) == 0)
				{
					result = false;
					return true;
				}
				if (string.Compare("yes", value, StringComparison.OrdinalIgnoreCase) == 0)
				{
					result = true;
					return true;
				}
				if (string.Compare("no", value, StringComparison.OrdinalIgnoreCase) == 0)
				{
					result = false;
					return true;
				}
				if (string.Compare("y", value, StringComparison.OrdinalIgnoreCase) == 0)
				{
					result = true;
					return true;
				}
				if (string.Compare("n", value, StringComparison.OrdinalIgnoreCase) == 0)
				{
					result = false;
					return true;
				}
				if (string.Compare("on", value, StringComparison.OrdinalIgnoreCase) == 0)
				{
					result = true;
					return true;
				}
				if (string.Compare("off", value, StringComparison.OrdinalIgnoreCase) == 0)
				{
					result = false;
					return true;
				}
			}
			result = false;
			return false;
		}

		/// <summary>
		/// On failure the boxed result is null rather than false.
		/// </summary>
		public override bool TryParse(string value, out object result)
		{
			bool temp;
			if (TryParseExtended(value, out temp))
			{
				result = temp;
				return true;
			}
			result = null;
			return false;
		}
		public override bool TryParse(string value, string format, out object result)
		{
			return TryParse(value, out result);
		}
		public override bool TryParse(string value, IFormatProvider provider, out object result)
		{
			return TryParse(value, out result);
		}
		public override bool TryParse(string value, string format, IFormatProvider provider, out object result)
		{
			return TryParse(value, out result);
		}

		/// <summary>
		/// The right operand must be a bool, or CannotPerform is thrown. Left is unboxed directly
		/// and throws if it is not a bool. Both operands arrive already evaluated, so
		/// ConditionalAnd and LogicalAnd give the same answer, as do the two Or forms. Any operator
		/// not listed reaches the final throw.
		/// </summary>
		public override object PerformOperation(object left, BinaryOperationType operation, object right)
		{
			if (!(right is bool))
			{
				throw DynamicOperation.CannotPerform(left, operation, right);
			}
			bool input0 = (bool)left;
			bool input1 = (bool)right;
			if (operation == BinaryOperationType.ConditionalAnd)
			{
				return input0 && input1;
			}
			else if (operation == BinaryOperationType.ConditionalOr)
			{
				return input0 || input1;
			}
			else if (operation == BinaryOperationType.Equals)
			{
				return input0 == input1;
			}
			else if (operation == BinaryOperationType.NotEquals)
			{
				return input0 != input1;
			}
			else if (operation == BinaryOperationType.LogicalAnd)
			{
				return input0 & input1;
			}
			else if (operation == BinaryOperationType.LogicalOr)
			{
				return input0 | input1;
			}
			else if (operation == BinaryOperationType.LogicalExclusiveOr)
			{
				return input0 ^ input1;
			}
			throw DynamicOperation.CannotPerform(left, operation, right);
		}
	}
}
