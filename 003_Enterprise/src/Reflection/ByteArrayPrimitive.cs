/*
 * Converts byte arrays to and from text for the primitive-cast scheme, writing with Utility's
 * Base64Url encoding and reading with FromBase64Mixed. Casts that match neither string nor byte[]
 * fall to the PrimitiveCast base. No binary operation is supported.
 */
using System;
using System.Reflection;

namespace Enterprise.Reflection
{
	public class ByteArrayPrimitive : PrimitiveCast
	{
		private Type _baseType = typeof(byte[]);
		private TypeInfo _typeInfo = typeof(byte[]).GetTypeInfo();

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
		/// A value that is not an array makes the cast throw, which the catch absorbs before
		/// deferring to the base. Casting to byte[] returns the same array instance, not a copy, so
		/// changes made through either reference are shared.
		/// </summary>
		public override bool TryExplicitCast(object value, Type resultType, out object result)
		{
			try
			{
				byte[] input = (byte[])value;
				switch (OpenIdentifier.GetIdentifierCode(resultType))
				{
					case IdentifierType.String:
						result = Utility.ToBase64Url(input);
						return true;
				}
				if (resultType == this.TypeBase)
				{
					result = input;
					return true;
				}
			}
			catch
			{ }
			result = null;
			return base.TryExplicitCast(value, resultType, out result);
		}

		/// <summary>
		/// Strings are decoded, and a byte[] passes through as the same instance. A null value
		/// throws on GetType and is handed to the base.
		/// </summary>
		public override bool TryImplicitCast(object value, out object result)
		{
			try
			{
				Type input = value.GetType();

				switch (OpenIdentifier.GetIdentifierCode(input))
				{
					case IdentifierType.String:
						result = Utility.FromBase64Mixed((string)value);
						return true;
				}
				if (input == this.TypeBase)
				{
					result = (byte[])value;
					return true;
				}
			}
			catch
			{ }
			result = null;
			return base.TryImplicitCast(value, out result);
		}

		public override object Parse(string value)
		{
			return Utility.FromBase64Mixed(value);
		}
		public override object Parse(string value, string format)
		{
			return Parse(value);
		}
		public override object Parse(string value, IFormatProvider provider)
		{
			return Parse(value);
		}
		public override object Parse(string value, string format, IFormatProvider provider)
		{
			return Parse(value);
		}

		/// <summary>
		/// Any exception raised by Parse is caught and reported as false with a null result.
		/// </summary>
		public override bool TryParse(string value, out object result)
		{
			try
			{
				result = Parse(value);
				return true;
			}
			catch
			{
				result = null;
				return false;
			}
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
		/// Every operator throws, whatever the operands.
		/// </summary>
		public override object PerformOperation(object left, BinaryOperationType operation, object right)
		{
			throw DynamicOperation.CannotPerform(left, operation, right);
		}
	}
}
