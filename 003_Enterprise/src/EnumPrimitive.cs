/*
 * Wraps one enum type so the dynamic casting and operation layer can convert values to and from
 * it. DynamicType builds it with the enum's Type, and that Type then serves as TypeBase for every
 * Enum.ToObject and Enum.Parse call. Incoming integers, floating numbers and strings become enum
 * values, while outgoing conversion only produces strings, and every binary operation is refused.
 * All Parse overloads collapse into one case-insensitive Enum.Parse, and each TryParse wraps its
 * matching Parse in a catch that reports false with a null result.
 */
using System;
using System.Reflection;
using Enterprise.Reflection;

namespace Enterprise
{
    public class EnumPrimitive : PrimitiveCast
    {
        /// <summary>
        /// The constructor always replaces this initializer, so TypeBase is the enum type passed
        /// in.
        /// </summary>
        private Type _baseType = typeof(DateTimeOffset);
        private TypeInfo _typeInfo;

        public override Type TypeBase { get { return _baseType; } }

        public override TypeInfo TypeDetail { get { return _typeInfo; } }



        public override bool IsParsable { get { return true; } }


        internal EnumPrimitive(Type info)
        {
            _baseType = info;
            _typeInfo = info.GetTypeInfo();
        }


        /// <summary>
        /// Only a string target succeeds, through the enum's ToString, which gives the member name,
        /// or the number when no member matches. Any other target, or a null value whose ToString
        /// throws, returns false with a zero byte result and does not consult the base class.
        /// </summary>
        public override bool TryExplicitCast(object value, Type resultType, out object result)
        {
            try
            {
                switch (OpenIdentifier.GetIdentifierCode(resultType))
                {
                    case IdentifierType.String:
                        result = value.ToString();
                        return true;
                }
            }
            catch { }
            result = (byte)0;
            return false; 
        }
        
        public override bool TryImplicitCast(object value, out object result)
        {
            try
            {
                // Each integer case unboxes to its exact type. Enum.ToObject accepts numbers that
                // name no member, so 99 still yields an enum value even when no member equals 99.
                switch (OpenIdentifier.GetIdentifierCode(value.GetType()))
                {
                    case IdentifierType.String:
                        result = Parse((string)value);
                        return true;
                    case IdentifierType.Byte:
                        result = Enum.ToObject(TypeBase, (byte)value);
                        return true;
                    case IdentifierType.Int16:
                        result = Enum.ToObject(TypeBase, (Int16)value);
                        return true;
                    case IdentifierType.Int32:
                        result = Enum.ToObject(TypeBase, (Int32)value);
                        return true;
                    case IdentifierType.Int64:
                        result = Enum.ToObject(TypeBase, (Int64)value);
                        return true;
                    case IdentifierType.UInt16:
                        result = Enum.ToObject(TypeBase, (UInt16)value);
                        return true;
                    case IdentifierType.UInt32:
                        result = Enum.ToObject(TypeBase, (UInt32)value);
                        return true;
                    case IdentifierType.UInt64:
                        result = Enum.ToObject(TypeBase, (UInt64)value);
                        return true;
                    case IdentifierType.SByte:
                        result = Enum.ToObject(TypeBase, (SByte)value);
                        return true;
                    // Fractional inputs go through Convert.ToInt64, which rounds to nearest with
                    // ties to even: 2.5 becomes 2 and 3.5 becomes 4. Values outside Int64 range
                    // throw and end in the catch below.
                    case IdentifierType.Decimal:
                        result = Enum.ToObject(TypeBase, Convert.ToInt64((Decimal)value));
                        return true;
                    case IdentifierType.Single:
                        result = Enum.ToObject(TypeBase, Convert.ToInt64((Single)value));
                        return true;
                    case IdentifierType.Double:
                        result = Enum.ToObject(TypeBase, Convert.ToInt64((Double)value));
                        return true;
                }
            }
            catch {}
            // A failed or unsupported input leaves result as boxed false, not null, and never
            // reaches the base class.
            result = false; return false;
        }


        public override object Parse(string value)
        {
            // Case is ignored, so "red" and "RED" match the same member. The string may also be a
            // number or a comma-separated list of names, and a string that matches nothing throws.
            return Enum.Parse(TypeBase, value, true);
        }

        /// <summary>
        /// The format here, and the provider in the next two overloads, are not consulted, so all
        /// three give the same result as the one-argument form.
        /// </summary>
        public override object Parse(string value, string format)
        {
            return Enum.Parse(TypeBase, value, true); 
        }

        public override object Parse(string value, System.IFormatProvider provider)
        {
            return Enum.Parse(TypeBase, value, true); 
        }

        public override object Parse(string value, string format, System.IFormatProvider provider)
        {
            return Enum.Parse(TypeBase, value, true); 
        }


        /// <summary>
        /// Any exception from Parse, including one caused by null input, becomes false with a null
        /// result.
        /// </summary>
        public override bool TryParse(string value, out object result)
        {
            try
            {
                result = Parse(value);
                return true;
            }
            catch { result = null; return false; } 
        }

        public override bool TryParse(string value, string format, out object result)
        {
            try
            {
                result = Parse(value, format);
                return true;
            }
            catch { result = null; return false; } 
        }

        public override bool TryParse(string value, System.IFormatProvider provider, out object result)
        {
            try
            {
                result = Parse(value, provider);
                return true;
            }
            catch { result = null; return false; } 
        }

        public override bool TryParse(string value, string format, System.IFormatProvider provider, out object result)
        {
            try
            {
                result = Parse(value, format, provider);
                return true;
            }
            catch { result = null; return false; } 
        }


        /// <summary>
        /// Enum values support no binary operation here, not even equality, and every call throws
        /// the CannotPerform exception.
        /// </summary>
        public override object PerformOperation(object left, BinaryOperationType operation, object right)
        {
            throw DynamicOperation.CannotPerform(left, operation, right);
        }
    }
}
