using System;
using System.Linq;
using System.Reflection;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Foundation.Reflection.Primitives
{
    /// <summary>
    /// Contains an enum primitive.
    /// </summary>
    public class EnumPrimitive : PrimitiveCast
    {
        private System.Type _typeInfo;

        /// <summary>
        /// Constructs an enum primitive.
        /// </summary>
        /// <param name="info">The type of the enum.</param>
        internal EnumPrimitive(System.Type info)
        {
            // No check is made that info is an enum type; the Enum calls below throw if it is not.
            _typeInfo = info;
        }

        /// <summary>
        /// Gets the type of the literal.
        /// </summary>
        public override System.Type TypeInfo
        {
            get { return _typeInfo; }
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
                // Only a cast to string is supported, and it yields the member name, or the number
                // for a value with no name.
                switch ( System.Type.GetTypeCode(resultType) )
                {
                    case TypeCode.String:
                        result = value.ToString();
                        return true;
                }
            }
            catch
            {
            }

            // Unlike the numeric primitives, a failed cast returns false directly and never asks
            // the base class.
            result = (byte)0;
            return false;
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
                Type enumType = TypeInfo;
                // Numeric values become enum members without range checks, so a number with no
                // defined member still produces a value of the enum type.
                switch ( System.Type.GetTypeCode(value.GetType()) )
                {
                    case TypeCode.String:
                        // String input follows Parse, so names match case-insensitively and blank
                        // text gives the zero value.
                        result = Parse((string)value);
                        return true;
                    case TypeCode.Byte:
                        result = Enum.ToObject(enumType, (Byte)value);
                        return true;
                    case TypeCode.Int16:
                        result = Enum.ToObject(enumType, (Int16)value);
                        return true;
                    case TypeCode.Int32:
                        result = Enum.ToObject(enumType, (Int32)value);
                        return true;
                    case TypeCode.Int64:
                        result = Enum.ToObject(enumType, (Int64)value);
                        return true;
                    case TypeCode.UInt16:
                        result = Enum.ToObject(enumType, (UInt16)value);
                        return true;
                    case TypeCode.UInt32:
                        result = Enum.ToObject(enumType, (UInt32)value);
                        return true;
                    case TypeCode.UInt64:
                        result = Enum.ToObject(enumType, (UInt64)value);
                        return true;
                    case TypeCode.SByte:
                        result = Enum.ToObject(enumType, (SByte)value);
                        return true;
                    case TypeCode.Decimal:
                        // Enum.ToObject only accepts integral types, so Decimal, Single and Double
                        // are converted to Int64 first.
                        result = Enum.ToObject(enumType, Convert.ToInt64((Decimal)value));
                        return true;
                    case TypeCode.Single:
                        result = Enum.ToObject(enumType, Convert.ToInt64((Single)value));
                        return true;
                    case TypeCode.Double:
                        result = Enum.ToObject(enumType, Convert.ToInt64((Double)value));
                        return true;
                }
            }
            catch
            {
            }
            // Any failure, including a null value, reports false with a placeholder result.
            result = false;
            return false;
        }

        /// <summary>
        /// Parses the given enum value.
        /// </summary>
        /// <param name="value">The value to parse.</param>
        /// <returns>Returns the parsed enum value.</returns>
        /// <exception cref="ArgumentException">Thrown when the requested value does not exist
        /// within the bounds of the enum.</exception>
        public override object Parse(string value)
        {
            // Blank text gives the zero value of the enum even when no member is defined as zero.
            if ( string.IsNullOrWhiteSpace(value) )
                return Enum.ToObject(TypeInfo, 0);
            // The final true argument makes name matching case-insensitive; comma-separated names
            // and numeric strings are also accepted by Enum.Parse.
            return Enum.Parse(TypeInfo, value, true);
        }

        /// <summary>
        /// Parses the given enum value.
        /// </summary>
        /// <param name="value">The value to parse.</param>
        /// <param name="format">The format to use when parsing an enum.</param>
        /// <returns>Returns the parsed enum value.</returns>
        /// <exception cref="ArgumentException">Thrown when the requested value does not exist
        /// within the bounds of the enum.</exception>
        public override object Parse(string value, string format)
        {
            // Format and provider are ignored; every overload parses the same way.
            return Parse(value);
        }

        /// <summary>
        /// Parses the given enum value.
        /// </summary>
        /// <param name="value">The value to parse.</param>
        /// <param name="provider">The provider to parse the value.</param>
        /// <returns>Returns the parsed enum value.</returns>
        /// <exception cref="ArgumentException">Thrown when the requested value does not exist
        /// within the bounds of the enum.</exception>
        public override object Parse(string value, IFormatProvider provider)
        {
            return Parse(value);
        }

        /// <summary>
        /// Parses the given enum value.
        /// </summary>
        /// <param name="value">The value to parse.</param>
        /// <param name="format">The format to use when parsing an enum.</param>
        /// <param name="provider">The provider to parse the value.</param>
        /// <returns>Returns the parsed enum value.</returns>
        /// <exception cref="ArgumentException">Thrown when the requested value does not exist
        /// within the bounds of the enum.</exception>
        public override object Parse(string value, string format, IFormatProvider provider)
        {
            return Parse(value);
        }

        /// <summary>
        /// Tries to parse the value into an object.
        /// </summary>
        /// <param name="value">The value to parse.</param>
        /// <param name="result">The resulting object.</param>
        /// <remarks>The resulting object should be the native type for the literal.</remarks>
        public override bool TryParse(string value, out Object result)
        {
            try
            {
                // Any exception, including an unknown name, becomes a false result with a null
                // value.
                result = Parse(value);
                return true;
            }
            catch
            {
                result = null;
                return false;
            }
        }

        /// <summary>
        /// Tries to parse the value into an object.
        /// </summary>
        /// <param name="value">The value to parse.</param>
        /// <param name="format">The format to use.</param>
        /// <param name="result">The resulting object.</param>
        /// <remarks>The resulting object should be the native type for the literal.</remarks>
        public override bool TryParse(string value, string format, out Object result)
        {
            try
            {
                result = Parse(value, format);
                return true;
            }
            catch
            {
                result = null;
                return false;
            }
        }

        /// <summary>
        /// Tries to parse the value into an object.
        /// </summary>
        /// <param name="value">The value to parse.</param>
        /// <param name="provider">The format provider to use.</param>
        /// <param name="result">The resulting object.</param>
        /// <remarks>The resulting object should be the native type for the literal.</remarks>
        public override bool TryParse(string value, IFormatProvider provider, out Object result)
        {
            try
            {
                result = Parse(value, provider);
                return true;
            }
            catch
            {
                result = null;
                return false;
            }
        }

        /// <summary>
        /// Tries to parse the value into an object.
        /// </summary>
        /// <param name="value">The value to parse.</param>
        /// <param name="format">The format to use to a provider.</param>
        /// <param name="provider">The format provider to use.</param>
        /// <param name="result">The resulting object.</param>
        /// <remarks>The resulting object should be the native type for the literal.</remarks>
        public override bool TryParse(string value, string format, IFormatProvider provider, out Object result)
        {
            try
            {
                result = Parse(value, format, provider);
                return true;
            }
            catch
            {
                result = null;
                return false;
            }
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
            // Enum values support no binary operations, equality included, so every request
            // throws.
            throw DynamicOperation.CannotPerform(left, operation, right);
        }
    }
}
