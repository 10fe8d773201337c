/*
 * Converts between Guid and other values for the dynamic casting layer and supplies Guid
 * comparison. Incoming strings are read either as standard Guid text or, when short or when the
 * format names base64, as bytes from Utility.FromBase64Mixed handed to the 16-byte Guid
 * constructor. Cast methods try the Guid-specific paths inside a catch and defer anything
 * unhandled to the base PrimitiveCast. Operations allow only equality and inequality against
 * another Guid.
 */
using System;
using System.Reflection;
using Enterprise.Reflection;

namespace Enterprise
{
    public class GuidPrimitive : PrimitiveCast
    {
        private Type _baseType = typeof(Guid);
        private TypeInfo _typeInfo = typeof(Guid).GetTypeInfo();

        public override Type TypeBase { get { return _baseType; } }

        public override TypeInfo TypeDetail { get { return _typeInfo; } }



        public override bool IsParsable { get { return true; } }


        /// <summary>
        /// The unbox to Guid runs first, so a value that is not a boxed Guid throws, is swallowed
        /// and goes straight to the base cast. A string target gets the default hyphenated form
        /// with 32 hex digits, and a Guid target gets the value back unchanged.
        /// </summary>
        public override bool TryExplicitCast(object value, Type resultType, out object result)
        {
            try
            {
                Guid val = ((Guid)value);
                switch (OpenIdentifier.GetIdentifierCode(resultType))
                {

                    case IdentifierType.String:
                        result = ((Guid)value).ToString();
                        return true;
                }
                if (resultType == TypeBase)
                {
                    result = val;
                    return true;
                }
            }
            catch { }
            result = Guid.Empty;
            // The Guid.Empty assignment above is replaced, because the base call must set result
            // itself.
            return base.TryExplicitCast(value, resultType, out result);
        }

        /// <summary>
        /// A string is parsed by the Guid string constructor, which throws on bad text. That case,
        /// and a null value failing at GetType, both land in the catch and fall back to the base
        /// implementation.
        /// </summary>
        public override bool TryImplicitCast(object value, out object result)
        {
            try
            {
                Type valueType = value.GetType();
                if (OpenIdentifier.GetIdentifierCode(valueType) == IdentifierType.String)
                {
                    result = new Guid((string)value);
                    return true;
                }
                if (valueType == TypeBase)
                {
                    result = (Guid)value;
                    return true;
                }
            }
            catch { }
            result = Guid.Empty;
            return base.TryImplicitCast(value, out result);

        }
 

        #region Parsing

        public static Guid ParseValue(string value)
        {
            // Blank or null input maps to Guid.Empty instead of failing.
            if (string.IsNullOrWhiteSpace(value))
                return Guid.Empty;
            value = value.Trim();
            // 32 is the length of the hex digits without separators, so every standard text form
            // reaches the string constructor and only shorter input is decoded as bytes. The Guid
            // byte constructor then requires exactly 16 bytes.
            if (value.Length >= 32)
                return new Guid(value);
            return new Guid(Utility.FromBase64Mixed(value));
        }

        public override object Parse(string value)
        {
            return ParseValue(value);
        }

        public override object Parse(string value, string format)
        {
            // Format names are compared without regard to case. A null or unknown format matches
            // none of them and drops through to ParseValue's length rule.
            if (string.Equals(format, "url64", StringComparison.OrdinalIgnoreCase)
                || string.Equals(format, "base64", StringComparison.OrdinalIgnoreCase)
                || string.Equals(format, "base64url", StringComparison.OrdinalIgnoreCase))
                return new Guid(Utility.FromBase64Mixed(value));
            // These formats skip the trim and blank check, so surrounding spaces or empty input
            // make the constructor throw.
            if (string.Equals(format, "x", StringComparison.OrdinalIgnoreCase)
                || string.Equals(format, "iso", StringComparison.OrdinalIgnoreCase)
                || string.Equals(format, "hex", StringComparison.OrdinalIgnoreCase))
                return new Guid(value);
            return ParseValue(value);
        }

        public override object Parse(string value, IFormatProvider provider)
        {
            return ParseValue(value);
        }

        /// <summary>
        /// The provider is not consulted; only the format selects the parsing path.
        /// </summary>
        public override object Parse(string value, string format, IFormatProvider provider)
        {
            return Parse(value, format);
        }


        /// <summary>
        /// Unlike Parse, this has no length threshold: standard text is tried first, and anything
        /// it rejects is then tried as bytes. Any exception there gives false and a null result.
        /// </summary>
        public override bool TryParse(string value, out object result)
        {
            Guid res;
            if (Guid.TryParse(value, out res))
            {
                result = res;
                return true;
            }
            try
            {
                byte[] val = Utility.FromBase64Mixed(value);
                result = new Guid(val);
                return true;
            }
            catch { }
            result = null;
            return false;
        }

        public override bool TryParse(string value, string format, out object result)
        {
            Guid res;
            // Matching uses Guid.TryParseExact's format specifiers rather than the names Parse
            // recognises. On a miss, the same byte fallback runs.
            if (Guid.TryParseExact(value, format, out res))
            {
                result = res;
                return true;
            }
            try
            {
                byte[] val = Utility.FromBase64Mixed(value);
                result = new Guid(val);
                return true;
            }
            catch { }
            result = null;
            return false;
        }

        public override bool TryParse(string value, IFormatProvider provider, out object result)
        {
            return TryParse(value, out result);
        }

        public override bool TryParse(string value, string format, IFormatProvider provider, out object result)
        {
            return TryParse(value, format, out result);
        }

        #endregion Parsing


        public override object PerformOperation(object left, BinaryOperationType operation, object right)
        {
            // right must be a boxed Guid, and left is unboxed as one. Only Equals and NotEquals
            // give a bool; other operations throw.
            if (!(right is Guid))
                throw DynamicOperation.CannotPerform(left, operation, right);
            Guid leftVal = ((Guid)left);
            Guid rightVal = ((Guid)right);
            switch (operation)
            {
                case BinaryOperationType.Equals: return leftVal == rightVal;
                case BinaryOperationType.NotEquals: return leftVal != rightVal;
            }
            throw DynamicOperation.CannotPerform(left, operation, right);
        }

    }
}
