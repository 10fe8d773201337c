/*
 * Adapts DateTime to the PrimitiveCast contract: casts to and from String and DateTimeOffset,
 * parsing by culture or by exact format, and comparison and subtraction operators. Any cast that
 * throws or names an unlisted type is handed to the base class, and PerformOperation accepts only
 * DateTime or TimeSpan on the right.
 */
using System;
using System.Globalization;
using System.Reflection;

namespace Enterprise.Reflection
{
	public class DateTimePrimitive : PrimitiveCast
	{
		/// <summary>
		/// Static because the type handle is the same for every instance; it identifies
		/// DateTimeOffset in both cast directions.
		/// </summary>
		private static Type _offsetType = typeof(DateTimeOffset);

		private Type _baseType = typeof(DateTime);
		private TypeInfo _typeInfo = typeof(DateTime).GetTypeInfo();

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
				DateTime oldValue = (DateTime)value;

				switch (OpenIdentifier.GetIdentifierCode(resultType))
				{
					case IdentifierType.String:
						result = oldValue.ToString();
						return true;
					case IdentifierType.DateTime:
						result = oldValue;
						return true;
				}
				if (resultType == _offsetType)
				{
					// The offset comes from Kind: Utc gets zero, Local and Unspecified get the
					// local zone's offset; out-of-range results throw and are caught.
					result = new DateTimeOffset(oldValue);
					return true;
				}
			}
			catch { }

			result = DateTime.MinValue;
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
						result = DateTime.Parse((String)value);
						return true;
					case IdentifierType.DateTime:
						result = (DateTime)value;
						return true;
				}
				if (valueType == _offsetType)
				{
					// Keeps the clock reading and drops the offset, so 10:00 +02:00 becomes 10:00
					// with Kind Unspecified.
					result = ((DateTimeOffset)value).DateTime;
					return true;
				}
			}
			catch { }

			result = DateTime.MinValue;
			return base.TryImplicitCast(value, out result);
		}

		public override Object Parse(String value)
		{
			return DateTime.Parse(value);
		}

		public override Object Parse(String value, String format)
		{
			// Exact pattern read with the current culture; a mismatch throws FormatException.
			return DateTime.ParseExact(value, format, DateTimeFormatInfo.CurrentInfo);
		}

		public override Object Parse(String value, IFormatProvider provider)
		{
			return DateTime.Parse(value, provider);
		}

		public override Object Parse(String value, String format, IFormatProvider provider)
		{
			return DateTime.ParseExact(value, format, provider);
		}

		public override Boolean TryParse(String value, out Object result)
		{
			DateTime corvertedValue;
			if (DateTime.TryParse(value, out corvertedValue))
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
			DateTime corvertedValue;
			if (DateTime.TryParse(value, provider, DateTimeStyles.None, out corvertedValue))
			{
				result = corvertedValue;
				return true;
			}

			result = null;
			return false;
		}

		public override Boolean TryParse(String value, String format, IFormatProvider provider, out Object result)
		{
			DateTime corvertedValue;
			if (DateTime.TryParseExact(value, format, provider, DateTimeStyles.None, out corvertedValue))
			{
				result = corvertedValue;
				return true;
			}

			result = null;
			return false;
		}

		public override Object PerformOperation(Object left, BinaryOperationType operation, Object right)
		{
			// A DateTimeOffset on the right is not converted here and ends in the CannotPerform
			// exception.
			DateTime leftValue = (DateTime)left;

			if (right is DateTime)
				return AgainstDateTime(leftValue, operation, (DateTime)right);
			else if (right is TimeSpan)
				return AgainstTimeSpan(leftValue, operation, (TimeSpan)right);

			throw DynamicOperation.CannotPerform(left, operation, right);
		}

		private Object AgainstDateTime(DateTime left, BinaryOperationType operation, DateTime right)
		{
			// DateTime comparison looks at ticks alone and ignores Kind, so 10:00 Utc equals 10:00
			// Local; Subtract returns the TimeSpan between the tick counts.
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

		private Object AgainstTimeSpan(DateTime left, BinaryOperationType operation, TimeSpan right)
		{
			// The result keeps left's Kind; going past MinValue or MaxValue throws
			// ArgumentOutOfRangeException.
			if (operation == BinaryOperationType.Add)
				return left + right;
			else if (operation == BinaryOperationType.Subtract)
				return left - right;
			
			throw DynamicOperation.CannotPerform(left, operation, right);
		}
	}
}
