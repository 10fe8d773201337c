using System;
using System.Linq;
using System.Reflection;
using System.Text;
using Foundation.Encoding;

namespace Foundation.Reflection.Primitives {
	/// <summary>
	/// Represents the guid primitive.
	/// </summary>
	public class GuidPrimitive : PrimitiveCast
	{
        private static readonly System.Type _primitiveType = typeof(Guid);

        /// <summary>
        /// Gets the type of the literal.
        /// </summary>
        public override System.Type TypeInfo
        {
            get { return _primitiveType; }
        }

        /// <summary>
        /// Gets if the type is parsable from a string.
        /// </summary>
        public override bool IsParsable
        {
            get { return true; }
        }

        /// <summary>
        /// Casts a value to the designated type.
        /// </summary>
        /// <param name="value">The value to cast.</param>
        /// <param name="resultType">The type to cast to.</param>
        /// <param name="result">The resulting value.</param>
        public override bool TryExplicitCast(object value, Type resultType, out object result)
        {
            try
            {
                // The value must be a boxed Guid; otherwise the cast throws and falls through to
                // the base class.
                Guid current = (Guid)value;
                TypeCode typeCode = System.Type.GetTypeCode(resultType);
                if ( typeCode == TypeCode.String )
                {
                    // ToString with no format gives the hyphenated 36-character "D" form.
                    result = current.ToString();
                    return true;
                }
                if ( resultType == TypeInfo )
                {
                    result = current;
                    return true;
                }
            }
            catch
            {
            }

            result = Guid.Empty;
            return base.TryExplicitCast(value, resultType, out result);
        }

        /// <summary>
        /// Casts the value to the system type.
        /// </summary>
        /// <param name="value">The value to cast.</param>
        /// <param name="result">The resulting type.</param>
        /// <returns>The cast value.</returns>
        public override bool TryImplicitCast(object value, out object result)
        {
            try
            {
                Type currentType = value.GetType();
                TypeCode typeCode = System.Type.GetTypeCode(currentType);
                if ( typeCode == TypeCode.String )
                {
                    // Guid's constructor accepts only its standard text formats, not the URL-safe
                    // Base64 short form that ParseValue accepts.
                    result = new Guid((String)value);
                    return true;
                }
                if ( currentType == TypeInfo )
                {
                    result = (Guid)value;
                    return true;
                }
            }
            catch
            {
            }

            result = Guid.Empty;
            // Also reached when the value is null, because GetType throws inside the try.
            return base.TryImplicitCast(value, out result);
        }

        /// <summary>
        /// Parses a value.
        /// </summary>
        /// <param name="value">The value to parse.</param>
        /// <returns>The parsed guid.</returns>
        /// <exception cref="FormatException">The value has an invalid format.</exception>
        /// <exception cref="OverflowException">The value is too big for the type.</exception>
        public static Guid ParseValue(String value)
        {
            // Blank or null text gives Guid.Empty instead of an error.
            if ( String.IsNullOrWhiteSpace(value) )
                return Guid.Empty;

            value = value.Trim();
            // Text of 32 characters or more is taken as one of the standard Guid formats, since
            // the shortest, the bare "N" form, is exactly 32 hex digits. Anything shorter is
            // decoded as URL-safe Base64, which must decode to exactly 16 bytes for the Guid
            // constructor to accept it; for example 22 characters carry 132 bits, enough for 16
            // bytes.
            if ( value.Length >= 32 )
                return new Guid(value);
            return new Guid(Base64.Url.GetBytes(value));
        }

        /// <summary>
        /// Parses the value as a guid.
        /// </summary>
        /// <param name="value">The value to parse.</param>
        /// <returns>The parsed guid.</returns>
        public override Object Parse(string value)
        {
            return ParseValue(value);
        }

        /// <summary>
        /// Parses the value as a guid using a format.
        /// </summary>
        /// <param name="value">The value to parse.</param>
        /// <param name="format">The format for the value.</param>
        /// <returns>The parsed guid.</returns>
        /// <exception cref="FormatException">The value has an invalid format.</exception>
        /// <exception cref="OverflowException">The value is too big for the type.</exception>
        public override object Parse(string value, string format)
        {
            if ( String.IsNullOrWhiteSpace(value) )
                return Guid.Empty;

            // Format names are matched ignoring case; unrecognised or null formats fall back to
            // the length-based detection in ParseValue.
            if ( string.Equals(format, "url64", StringComparison.OrdinalIgnoreCase) ||
                 string.Equals(format, "base64", StringComparison.OrdinalIgnoreCase) ||
                 string.Equals(format, "base64url", StringComparison.OrdinalIgnoreCase) )
                return new Guid(Base64.Url.GetBytes(value));
            else if ( string.Equals(format, "x", StringComparison.OrdinalIgnoreCase) ||
                      string.Equals(format, "iso", StringComparison.OrdinalIgnoreCase) ||
                      string.Equals(format, "hex", StringComparison.OrdinalIgnoreCase) )
                return new Guid(value);
            return ParseValue(value);
        }

        /// <summary>
        /// Parses the value as a guid.
        /// </summary>
        /// <param name="value">The value to parse.</param>
        /// <param name="provider">The format to parse the value from.</param>
        /// <returns>The parsed value.</returns>
        /// <exception cref="FormatException">The value has an invalid format.</exception>
        /// <exception cref="OverflowException">The value is too big for the type.</exception>
        public override object Parse(string value, IFormatProvider provider)
        {
            return ParseValue(value);
        }

        /// <summary>
        /// Parses the value as a guid.
        /// </summary>
        /// <param name="value">The value to parse.</param>
        /// <param name="format">The format for the value.</param>
        /// <param name="provider">The format to parse the value from.</param>
        /// <returns>The parsed value.</returns>
        /// <exception cref="FormatException">The value has an invalid format.</exception>
        /// <exception cref="OverflowException">The value is too big for the type.</exception>
        public override object Parse(string value, string format, IFormatProvider provider)
        {
            // The provider plays no part in Guid parsing.
            return Parse(value, format);
        }

        /// <summary>
        /// Parses a value into a guid.
        /// </summary>
        /// <param name="value">The value to parse.</param>
        /// <param name="result">The resulting guid.</param>
        /// <returns>True if the value could be parsed.</returns>
        public static bool TryParse(String value, out Guid result)
        {
            // Blank text counts as a success with Guid.Empty, as it does in Parse.
            if ( string.IsNullOrWhiteSpace(value) )
            {
                result = Guid.Empty;
                return true;
            }
            // Standard formats are tried first; only text that fails them is decoded as Base64.
            if ( Guid.TryParse(value, out result) )
                return true;
            // Failures from the Base64 decoder or from the Guid constructor, such as a decoded
            // length other than 16 bytes, are caught and reported as false.
            try
            {
                byte[] bytes;
                if ( !Base64.Url.TryGetBytes(value, out bytes) )
                    return false;
                result = new Guid(bytes);
                return true;
            }
            catch
            {
                result = Guid.Empty;
                return false;
            }
        }

        /// <summary>
        /// Tries to parse the value into a guid.
        /// </summary>
        /// <param name="value">The value to parse.</param>
        /// <param name="format">The exact guid format to try first.</param>
        /// <param name="result">The resulting guid.</param>
        /// <returns>True if the value could be parsed.</returns>
        public static bool TryParse(string value, string format, out Guid result)
        {
            if ( string.IsNullOrWhiteSpace(value) )
            {
                result = Guid.Empty;
                return true;
            }
            // An exact match on the named format is tried first; TryParseExact throws for a format
            // other than N, D, B, P or X, and that exception is not caught here, because this call
            // sits outside the try.
            if ( Guid.TryParseExact(value, format, out result) )
                return true;
            try
            {
                byte[] bytes;
                // Falls back to Base64 even when a format was named, so "N" still accepts a short
                // encoded value.
                if ( !Base64.Url.TryGetBytes(value, out bytes) )
                    return false;
                result = new Guid(bytes);
                return true;
            }
            catch
            {
                result = Guid.Empty;
                return false;
            }
        }

        /// <summary>
        /// Parses the given guid value.
        /// </summary>
        /// <param name="value">The value to parse.</param>
        /// <param name="result">The parsed guid value.</param>
        public override bool TryParse(string value, out Object result)
        {
            Guid converted;
            if ( TryParse(value, out converted) )
            {
                result = converted;
                return true;
            }

            result = null;
            return false;
        }

        /// <summary>
        /// Parses the given guid value.
        /// </summary>
        /// <param name="value">The value to parse.</param>
        /// <param name="format">The format to use when parsing a guid.</param>
        /// <param name="result">The parsed guid value.</param>
        public override bool TryParse(string value, string format, out Object result)
        {
            Guid converted;
            if ( TryParse(value, format, out converted) )
            {
                result = converted;
                return true;
            }

            result = null;
            return false;
        }

        /// <summary>
        /// Parses the given guid value.
        /// </summary>
        /// <param name="value">The value to parse.</param>
        /// <param name="provider">The provider to parse the value.</param>
        /// <param name="result">The parsed guid value.</param>
        public override bool TryParse(string value, IFormatProvider provider, out Object result)
        {
            // The provider is ignored.
            return TryParse(value, out result);
        }

        /// <summary>
        /// Parses the given guid value.
        /// </summary>
        /// <param name="value">The value to parse.</param>
        /// <param name="format">The format to use when parsing a guid.</param>
        /// <param name="provider">The provider to parse the value.</param>
        /// <param name="result">The parsed guid value.</param>
        public override bool TryParse(string value, string format, IFormatProvider provider, out Object result)
        {
            return TryParse(value, format, out result);
        }

        /// <summary>
        /// Performs an operation against the primitive and object producing a new object.
        /// </summary>
        /// <param name="left">The operation on the left hand side.</param>
        /// <param name="operation">The operation to perform.</param>
        /// <param name="right">The operation on the right hand side.</param>
        /// <exception cref="Exception">Will occur when the object instance does not support
        /// left mathematical operations.</exception>
        /// <exception cref="NotSupportedException">Will occur when the operation is not
        /// a type that can be managed by the dynamic type.</exception>
        /// <returns>Returns the resulting value.</returns>
        public override object PerformOperation(Object left, BinaryOperationType operation, Object right)
        {
            // Only Guid against Guid is allowed; a string on the right is never parsed for
            // comparison.
            if ( !( right is Guid ) )
                throw DynamicOperation.CannotPerform(left, operation, right);
            // Left must be a boxed Guid; otherwise the unboxing throws InvalidCastException rather
            // than the CannotPerform error.
            Guid leftGuid = (Guid)left;
            Guid rightGuid = (Guid)right;
            
            if ( operation == BinaryOperationType.Equals )
                return leftGuid == rightGuid;
            if ( operation == BinaryOperationType.NotEquals )
                return leftGuid != rightGuid;
            // Ordering comparisons and arithmetic are not defined for Guid values.
            throw DynamicOperation.CannotPerform(left, operation, right);
        }
	}
}
