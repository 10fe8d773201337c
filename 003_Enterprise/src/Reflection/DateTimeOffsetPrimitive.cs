/*
 * Adapts DateTimeOffset to the PrimitiveCast contract: casts to and from String and DateTime,
 * parsing by culture or by exact format, and comparison and subtraction operators. Casts that
 * throw or meet an unlisted type fall back to the base class, while PerformOperation accepts only
 * DateTimeOffset, DateTime or TimeSpan on the right.
 */
using System;
using System.Globalization;
using System.Reflection;

namespace Enterprise.Reflection
{
	public class DateTimeOffsetPrimitive : PrimitiveCast
	{
		private Type _baseType = typeof(DateTimeOffset);
		private TypeInfo _typeInfo = typeof(DateTimeOffset).GetTypeInfo();

		public override Type TypeBase
		{
			get { return _baseType; }
		}

		public override TypeInfo TypeDetail
		{
			get { return _typeInfo; }
		}

		public override Boolean IsParsable
		{
			get { return true; }
		}

		public override Boolean TryExplicitCast(Object value, Type resultType, out Object result)
		{
			try
			{
				DateTimeOffset oldValue = (DateTimeOffset)value;

				switch (OpenIdentifier.GetIdentifierCode(resultType))
				{
					case IdentifierType.String:
						result = oldValue.ToString();
						return true;
					// Keeps the clock reading and drops the offset, so 10:00 +02:00 becomes 10:00
					// with Kind Unspecified.
					case IdentifierType.DateTime:
						result = oldValue.DateTime;
						return true;
				}
				// Asking for DateTimeOffset itself returns the value unchanged; every other target
				// goes to the base class.
				if (resultType == TypeBase)
				{
					result = oldValue;
					return true;
				}
			}
			catch { }

			result = DateTimeOffset.MinValue;
			return base.TryExplicitCast(value, resultType, out result);
		}

		public override Boolean TryImplicitCast(Object value, out Object result)
		{
			try
			{
				Type valueType = value.GetType();
				IdentifierType valueCode = OpenIdentifier.GetIdentifierCode(valueType);

				switch (valueCode)
				{
					case IdentifierType.String:
						// Parses with the current culture; unreadable text throws FormatException,
						// which is caught so the base class decides.
						result = DateTimeOffset.Parse((String)value);
						return true;
					case IdentifierType.DateTime:
						// The offset comes from the DateTime's Kind: Utc gets zero, Local and
						// Unspecified get the local zone's offset; a value too near MinValue or
						// MaxValue for that offset throws, is caught, and the base class decides.
						result = new DateTimeOffset((DateTime)value);
						return true;
				}
				if (valueType == TypeBase)
				{
					result = (DateTimeOffset)value;
					return true;
				}
			}
			catch { }

			result = DateTimeOffset.MinValue;
			return base.TryImplicitCast(value, out result);
		}

		public override Object Parse(String value)
		{
			return DateTimeOffset.Parse(value);
		}

		public override Object Parse(String value, String format)
		{
			// Format is an exact pattern read with the current culture's names and separators; any
			// mismatch throws FormatException.
			return DateTimeOffset.ParseExact(value, format, DateTimeFormatInfo.CurrentInfo);
		}

		public override Object Parse(String value, IFormatProvider provider)
		{
			return DateTimeOffset.Parse(value, provider);
		}

		public override Object Parse(String value, String format, IFormatProvider provider)
		{
			return DateTimeOffset.ParseExact(value, format, provider);
		}

		public override Boolean TryParse(String value, out Object result)
		{
			DateTimeOffset corvertedValue;
			if (DateTimeOffset.TryParse(value, out corvertedValue))
			{
				result = corvertedValue;
				return true;
			}

			result = null;
			return false;
		}

		public override Boolean TryParse(String value, String format, out Object result)
		{
			// A null provider makes TryParseExact use the current culture.
			return TryParse(value, format, null, out result);
		}

		public override Boolean TryParse(String value, IFormatProvider provider, out Object result)
		{
			DateTimeOffset corvertedValue;
			if (DateTimeOffset.TryParse(value, provider, DateTimeStyles.None, out corvertedValue))
			{
				result = corvertedValue;
				return true;
			}

			result = null;
			return false;
		}

		public override Boolean TryParse(String value, String format, IFormatProvider provider, out Object result)
		{
			DateTimeOffset corvertedValue;
			if (DateTimeOffset.TryParseExact(value, format, provider, DateTimeStyles.None, out corvertedValue))
			{
				result = corvertedValue;
				return true;
			}

			result = null;
			return false;
		}

		public override Object PerformOperation(Object left, BinaryOperationType operation, Object right)
		{
			// Left must be a boxed DateTimeOffset or this unboxing throws; a DateTime on the right
			// is converted by the same Kind rule as the constructor above.
			DateTimeOffset leftValue = (DateTimeOffset)left;

			if (right is DateTimeOffset)
				return AgainstDateTimeOffset(leftValue, operation, (DateTimeOffset)right);
			else if (right is DateTime)
				return AgainstDateTimeOffset(leftValue, operation, (DateTimeOffset)(DateTime)right);
			else if (right is TimeSpan)
				return AgainstTimeSpan(leftValue, operation, (TimeSpan)right);

			throw DynamicOperation.CannotPerform(left, operation, right);
		}

		private Object AgainstDateTimeOffset(DateTimeOffset left, BinaryOperationType operation, DateTimeOffset right)
		{
			// Comparisons use the UTC instant, so 10:00 +02:00 equals 08:00 +00:00, and Subtract
			// returns the TimeSpan between the two instants.
			if (operation == BinaryOperationType.Equals)
				return left == right;
			else if (operation == BinaryOperationType.NotEquals)
				return left != right;
			else if (operation == BinaryOperationType.LessThan)
				return left < right;
			else if (operation == BinaryOperationType.LessThanOrEqual)
				return left <= right;
			else if (operation == BinaryOperationType.GreaterThan)
				return left > right;
			else if (operation == BinaryOperationType.GreaterThanOrEqual)
				return left >= right;
			else if (operation == BinaryOperationType.Subtract)
				return left - right;

			throw DynamicOperation.CannotPerform(left, operation, right);
		}

		private Object AgainstTimeSpan(DateTimeOffset left, BinaryOperationType operation, TimeSpan right)
		{
			// Adding or subtracting a TimeSpan keeps left's offset; leaving the representable
			// range throws ArgumentOutOfRangeException.
			if (operation == BinaryOperationType.Add)
				return left + right;
			else if (operation == BinaryOperationType.Subtract)
				return left - right;

			throw DynamicOperation.CannotPerform(left, operation, right);
		}
	}
}
