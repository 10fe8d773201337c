/*
 * Gives Windows security identifiers a place in the PrimitiveCast framework. It converts a
 * SecurityIdentifier to its string or binary form, builds one from a string or byte array, parses
 * string forms and compares two identifiers. The casts try these conversions inside a catch that
 * swallows failures and then defer to the base class, while TryParse turns a constructor exception
 * into a false result. Blank text parses to null, and every parse overload ignores its format and
 * provider arguments.
 */
using System;
using System.Security.Principal;

using Foundation.Collections;

namespace Foundation.Reflection.Primitives
{
    public class SecurityIdentifierPrimitive : PrimitiveCast
    {
        /// <summary>
        /// The one extra type besides string that converts to and from SecurityIdentifier; both
        /// cast methods read it at index 0.
        /// </summary>
        private static readonly Type[] _allowed = new Type[] { typeof(byte[]) };
        private static readonly Type _primitiveType = typeof(SecurityIdentifier);

        public override Type TypeInfo
        {
            get
            {
                return _primitiveType;
            }
        }

        public override bool IsParsable
        {
            get
            {
                return true;
            }
        }

        public override bool TryExplicitCast(object value, Type resultType, out object result)
        {
            try
            {
                SecurityIdentifier current = value as SecurityIdentifier;

                // SecurityIdentifier and byte[] both report TypeCode.Object, so this switch
                // catches only string targets and the type checks below handle the rest.
                switch (Type.GetTypeCode(resultType))
                {
                    case TypeCode.String:
                        // If value is not a SecurityIdentifier, current is null and this call
                        // throws; the catch turns that into a base-class fallback.
                        result = current.ToString();
                        return true;
                }

                if (resultType == TypeInfo)
                {
                    result = current;
                    return true;
                }

                if (resultType == _allowed[0])
                {
                    // GetBinaryForm writes BinaryLength bytes starting at offset 0, so the array
                    // is sized exactly to fit.
                    byte[] binary = new byte[current.BinaryLength];
                    current.GetBinaryForm(binary, 0);

                    result = binary;
                    return true;
                }
            }
            catch
            {
            }

            result = null;
            return base.TryExplicitCast(value, resultType, out result);
        }

        public override bool TryImplicitCast(object value, out object result)
        {
            try
            {
                Type type = value.GetType();

                switch (Type.GetTypeCode(type))
                {
                    case TypeCode.String:
                        // The constructor reads the string form and throws on text it cannot read;
                        // the catch then passes the value to the base class.
                        result = new SecurityIdentifier(value as string);
                        return true;
                }

                if (type == TypeInfo)
                {
                    result = value as SecurityIdentifier;
                    return true;
                }

                if (type == _allowed[0])
                {
                    // Reads the binary form from offset 0; a malformed array throws and falls back
                    // to the base class.
                    result = new SecurityIdentifier(value as byte[], 0);
                    return true;
                }
            }
            catch
            {
            }

            result = null;
            return base.TryImplicitCast(value, out result);
        }

        /// <summary>
        /// Returns null instead of throwing for blank text; other text goes to the constructor,
        /// which throws if it cannot read it.
        /// </summary>
        public static SecurityIdentifier ParseValue(string value)
        {
            if (!string.IsNullOrWhiteSpace(value))
            {
                return new SecurityIdentifier(value);
            }

            return null;
        }

        public override object Parse(string value)
        {
            return ParseValue(value);
        }

        public override object Parse(string value, string format)
        {
            return ParseValue(value);
        }

        public override object Parse(string value, IFormatProvider provider)
        {
            return ParseValue(value);
        }

        public override object Parse(string value, string format, IFormatProvider provider)
        {
            return Parse(value, format);
        }

        /// <summary>
        /// Blank text succeeds with a null result; only a constructor exception makes this return
        /// false.
        /// </summary>
        public override bool TryParse(string value, out object result)
        {
            try
            {
                result = ParseValue(value);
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
        /// Only Equals and NotEquals are supported, and only when right is a SecurityIdentifier;
        /// every other case throws CannotPerform.
        /// </summary>
        public override object PerformOperation(object left, BinaryOperationType operation, object right)
        {
            if (!(right is SecurityIdentifier))
            {
                throw DynamicOperation.CannotPerform(left, operation, right);
            }

            SecurityIdentifier l = left as SecurityIdentifier;
            SecurityIdentifier r = right as SecurityIdentifier;

            switch (operation)
            {
                case BinaryOperationType.Equals:
                    // These use SecurityIdentifier's own == and != operators, so two separate
                    // instances of the same identifier compare equal.
                    return l == r;
                case BinaryOperationType.NotEquals:
                    return l != r;
            }

            throw DynamicOperation.CannotPerform(left, operation, right);
        }
    }
}
