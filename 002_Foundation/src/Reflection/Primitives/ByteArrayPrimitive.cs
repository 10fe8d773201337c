using System;

using Foundation.Encoding;

// This is a generated library class. 
// If you edit it, your changes will be overwritten the next time you run Fabricate.
// Changes should be made in T4 template (*.tt) directly.
namespace Foundation.Reflection.Primitives
{
    /// <summary>
    /// A primitive cast for byte[] values. 
    /// Also provides parsing methods for casting.
    /// </summary>
    public class ByteArrayPrimitive : PrimitiveCast
    {
        // Exact underlying value type.
        private static readonly Type _primitiveType = typeof (byte[]);
    
        /// <summary>
        /// Reference type for underlying value.
        /// </summary>
        /// <value>The type info.</value>
        public override Type TypeInfo { get { return _primitiveType; } }
        
        /// <summary>
        /// Indicates the type can be parsed.
        /// </summary>
        /// <value>If TRUE the type supports parsing, if FALSE not.</value>
        public override bool IsParsable { get { return true; } }

        /// <summary>
        /// Attempts to cast the specified value to the specified type with a result.
        /// </summary>
        /// <remarks>
        /// This is the method called to explicitly cast a value if <see cref="ICaster.CanCast(object, Type)" /> is true.
        /// If this method returns FALSE indicating the value is not castable, a <see cref="CouldNotCastException" />
        /// will be thrown by the caster. Therefore, ensure this method adheres to the contract for correct behavior.
        /// </remarks>
        /// <param name="value">The original value to cast from.</param>
        /// <param name="resultType">The type to cast the original value to.</param>
        /// <param name="result">The result of the cast.</param>
        /// <returns>TRUE if the cast was successful, FALSE if it was not.</returns>
        public override bool TryExplicitCast(object value, Type resultType, out object result)
        {
            // Any exception from the cast or encoding is swallowed, so the base class always gets
            // the final say.
            try
            {
                // A null value yields a null array here instead of throwing. A non-array value
                // throws and is caught below.
                var castValue = (byte[]) value;

                switch(Type.GetTypeCode(resultType))
                {
                    // The interface cast selects the IByteArrayEncoding Encode overload, which
                    // produces URL-safe Base64 text.
                    case TypeCode.String: result = ((IByteArrayEncoding) Base64.Url).Encode(castValue); return true;
                }

                 // Casting to byte[] returns the same array instance, so later changes to it are
                 // visible to the caller.
                 if(resultType == TypeInfo) { result = castValue; return true; }
            }
            catch {}

            // This placeholder is replaced by whatever the base cast writes into result.
            result = null;

            return base.TryExplicitCast(value, resultType, out result);
        }

        /// <summary>
        /// Attempts to cast the specified value to the dynamic type with a result.
        /// </summary>
        /// <param name="value">The value to cast.</param>
        /// <param name="result">Receieves the result of the cast.</param>
        /// <returns>TRUE if the cast was successful, FALSE if it was not.</returns>
        public override bool TryImplicitCast(object value, out object result)
        {
            try
            {
                // A null value throws on GetType(). That exception is caught, and the base cast
                // decides the outcome.
                var type = value.GetType();
                var code = Type.GetTypeCode(type);

                switch (code)
                {
                    // Text is decoded as URL-safe Base64. Text that is not valid Base64 throws, is
                    // caught, and falls through to the base cast.
                    case TypeCode.String: result = Base64.Url.GetBytes((string) value); return true;
                }

                // The same array instance is returned, not a copy.
                if(type == TypeInfo) { result = (byte[]) value;  return true;  }
            }
            catch {}

            result = null;

            return base.TryImplicitCast(value, out result);
        }

	/// <summary>
        /// Parses a string representation of a byte[] value.
        /// </summary>
        /// <param name="value">String representation of a byte[] value to parse.</param>
        /// <returns>Resulting value from parsing the parameter value.</returns>
        public override object Parse(string value) 
        { 
            // Blank input yields an empty array rather than null or an exception.
            if(string.IsNullOrWhiteSpace(value)) return new byte[0];
            // Input that is not valid Base64 propagates whatever exception the decoder throws.
            return Base64.Url.GetBytes(value);
        }


	/// <summary>
        /// Parses a string representation of a byte[] value. 
        /// </summary>
        /// <param name="value">String representation of a byte[] value to parse.</param>
        /// <param name="format">Formatting style to use when parsing the value.</param>
        /// <returns>Resulting value from parsing the parameter value.</returns>
        public override object Parse(string value, string format) 
        { 
            return Parse(value);
        }

	/// <summary>
        /// Parses a string representation of a byte[] value. 
        /// </summary>
        /// <param name="value">String representation of a byte[] value to parse.</param>
        /// <param name="provider">A <see cref="System.IFormatProvider"/> instance to apply regional information.</param>
        /// <returns>Resulting value from parsing the parameter value.</returns>
        public override object Parse(string value, System.IFormatProvider provider) 
        { 
            return Parse(value);
        }

	/// <summary>
        /// Parses a string representation of a byte[] value. 
        /// </summary>
        /// <param name="value">String representation of a byte[] value to parse.</param>
        /// <param name="format">Formatting style to use when parsing the value.</param>
        /// <param name="provider">A <see cref="System.IFormatProvider"/> instance to apply regional information.</param>
        /// <returns>Resulting value from parsing the parameter value.</returns>
        public override object Parse(string value, string format, System.IFormatProvider provider) 
        { 
            return Parse(value);
        }

        /// <summary>
        /// Tries to parse a string representation of a byte[] value.
        /// </summary>
        /// <param name="value">String representation of a byte[] value to parse.</param>
        /// <param name="result">An output parameter set to <see langword="true"/> if <paramref name="value"/> was parsed successfully; 
        /// otherwise set to <see langword="false"/>.</param>
        /// <returns>TRUE if value was converted successfully; otherwise, false.</returns>
        public override bool TryParse(string value, out object result)
        {
            // Blank input is a successful parse to an empty array, matching Parse.
            if(string.IsNullOrWhiteSpace(value)) { result = new byte[0]; return true; }

            // The try/catch ensures that exceptions from the decoder are reported as a FALSE
            // result rather than escaping.
            try
            {
                if(Base64.Url.TryGetBytes(value, out var parsed))
                {
                    result = parsed;
                    return true;
                }

                result = default(byte[]);
                return false;
            }
            catch
            {
                result = default(byte[]);
                return false;
            }
        }

        /// <summary>
        /// Tries to parse a string representation of a byte[] value.
        /// </summary>
        /// <param name="value">String representation of a byte[] value to parse.</param>
        /// <param name="format">Formatting style to use when parsing the value.</param>
        /// <param name="result">An output parameter set to <see langword="true"/> if <paramref name="value"/> was parsed successfully; 
        /// otherwise set to <see langword="false"/>.</param>
        /// <returns>TRUE if value was converted successfully; otherwise, false.</returns>
        public override bool TryParse(string value, string format, out object result)
        {
            // The format is ignored.
            return TryParse(value, out result);
        }

        /// <summary>
        /// Tries to parse a string representation of a byte[] value.
        /// </summary>
        /// <param name="value">String representation of a byte[] value to parse.</param>
        /// <param name="provider">A <see cref="IFormatProvider"/> instance to apply regional information.</param>
        /// <param name="result">An output parameter set to <see langword="true"/> if <paramref name="value"/> was parsed successfully; 
        /// otherwise set to <see langword="false"/>.</param>
        /// <returns>TRUE if value was converted successfully; otherwise, false.</returns>
        public override bool TryParse(string value, IFormatProvider provider, out object result)
        {
            // The provider is ignored.
            return TryParse(value, out result);
        }

        /// <summary>
        /// Tries to parse a string representation of a byte[] value.
        /// </summary>
        /// <param name="value">String representation of a byte[] value to parse.</param>
        /// <param name="format">Formatting style to use when parsing the value.</param>
        /// <param name="provider">A <see cref="IFormatProvider"/> instance to apply regional information.</param>
        /// <param name="result">An output parameter set to <see langword="true"/> if <paramref name="value"/> was parsed successfully; 
        /// otherwise set to <see langword="false"/>.</param>
        /// <returns>TRUE if value was converted successfully; otherwise, false.</returns>
        public override bool TryParse(string value, string format, IFormatProvider provider, out object result)
        {
            // Both format and provider are ignored.
            return TryParse(value, out result);
        }

        /// <summary>
        /// Performs an operation for the current type using this type's operational rules.
        /// </summary>
        /// <remarks>
        /// Each type extending primitive cast can utilize the new operator overrides allowing cross-type
        /// operations to be performed.
        /// </remarks>
        /// <param name="left">The left operand value in the operation.</param>
        /// <param name="operation">The operation to perform.</param>
        /// <param name="right">The right operand value in the operation.</param>
        /// <returns>The result of performing the operation.</returns>
        public override object PerformOperation(object left, BinaryOperationType operation, object right)
        {
            // No binary operations are defined for byte arrays, so every request throws.
            throw DynamicOperation.CannotPerform(left, operation, right);
        }
    }
} // end of generated code
