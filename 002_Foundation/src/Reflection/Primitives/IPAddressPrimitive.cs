/*
 * Adapts System.Net.IPAddress to the PrimitiveCast conversion and operation scheme. Casts handle
 * strings and IPAddress values directly and hand every other case to the base class's generated,
 * cached cast delegates. Parsing goes through IPAddress.TryParse, treats blank input as a null
 * address, and ignores any format or provider argument. Two addresses support only equality and
 * inequality.
 */
#region

using System;
using System.Net;
using Foundation.Reflection.Primitives;

#endregion

namespace Foundation.Reflection.Primitives
{
    public class IPAddressPrimitive : PrimitiveCast
    {
        private static readonly Type _primitiveType = typeof(IPAddress);

        public override Type TypeInfo
        {
            get
            {
                return _primitiveType;
            }
        }


        public override Boolean IsParsable
        {
            get
            {
                return true;
            }
        }


        public override Boolean TryExplicitCast(Object value,
                                                Type resultType,
                                                out Object result)
        {
            try
            {
                // The cast throws InvalidCastException for any value that is not an IPAddress, and
                // the empty catch below then sends the call on to the base class lookup. A null
                // value passes the cast; it fails only at ToString in the string branch and is
                // caught the same way.
                var address = (IPAddress)value;
                var typeCode = Type.GetTypeCode(resultType);

                if (typeCode == TypeCode.String)
                {
                    result = address.ToString();
                    return true;
                }

                // Returns the same instance. A null value reaches this branch and comes back as a
                // null result with true.
                if (resultType == TypeInfo)
                {
                    result = address;
                    return true;
                }
            }

            catch
            {}

            result = IPAddress.Loopback;

            return base.TryExplicitCast(value, resultType, out result);
        }


        public override Boolean TryImplicitCast(Object value,
                                                out Object result)
        {
            try
            {
                var type = value.GetType();
                var typeCode = Type.GetTypeCode(type);

                if (typeCode == TypeCode.String)
                {
                    // IPAddress.Parse throws FormatException on text that is not an address, such
                    // as "abc". The catch turns that into a fall-through to the base implicit
                    // lookup rather than an error here.
                    result = IPAddress.Parse((String)value);
                    return true;
                }

                if (type == TypeInfo)
                {
                    result = (IPAddress)value;
                    return true;
                }
            }

            catch
            {}

            result = IPAddress.Loopback;
            return base.TryImplicitCast(value, out result);
        }


        /// <summary>
        /// Empty or null text returns null. Text that IPAddress.TryParse rejects also returns null,
        /// so bad input is reported as null rather than thrown.
        /// </summary>
        public override Object Parse(String value)
        {
            if (String.IsNullOrEmpty(value))
            {
                return null;
            }

            if (!IPAddress.TryParse(value,
                                    out IPAddress output))
            {
                output = null;
            }

            // ReSharper disable once AssignNullToNotNullAttribute
            return output;
        }


        /// <summary>
        /// The format and provider overloads all discard those arguments and share the plain parse
        /// above.
        /// </summary>
        public override Object Parse(String value,
                                     String format)
        {
            return Parse(value);
        }


        public override Object Parse(String value,
                                     IFormatProvider provider)
        {
            return Parse(value);
        }


        public override Object Parse(String value,
                                     String format,
                                     IFormatProvider provider)
        {
            return Parse(value);
        }


        public override Boolean TryParse(String value,
                                         out Object result)
        {
            // Blank text, including whitespace, counts as a successful parse to a null address, so
            // callers must check result as well as the return value.
            if (String.IsNullOrWhiteSpace(value))
            {
                result = null;
                return true;
            }

            if (IPAddress.TryParse(value, out IPAddress output))
            {
                result = output;
                return true;
            }

            result = null;
            return false;
        }


        public override Boolean TryParse(String value,
                                         String format,
                                         out Object result)
        {
            return TryParse(value, out result);
        }


        public override Boolean TryParse(String value,
                                         IFormatProvider provider,
                                         out Object result)
        {
            return TryParse(value, out result);
        }


        public override Boolean TryParse(String value,
                                         String format,
                                         IFormatProvider provider,
                                         out Object result)
        {
            return TryParse(value, out result);
        }


        public override Object PerformOperation(Object left,
                                                BinaryOperationType operation,
                                                Object right)
        {
            // Any right operand that is not an IPAddress, including null, is rejected before the
            // left one is cast. A non-address left operand instead fails at the cast with
            // InvalidCastException.
            if (!(right is IPAddress))
            {
                throw DynamicOperation.CannotPerform(
                    left,
                    operation,
                    right);
            }

            var leftAddress = (IPAddress)left;
            var rightAddress = (IPAddress)right;

            if (operation == BinaryOperationType.Equals)
            {
                // The static Object.Equals treats two null addresses as equal and otherwise defers
                // to the addresses' own Equals.
                return Equals(leftAddress, rightAddress);
            }

            if (operation == BinaryOperationType.NotEquals)
            {
                return !Equals(leftAddress, rightAddress);
            }

            throw DynamicOperation.CannotPerform(left,
                                                 operation,
                                                 right);
        }
    }
}
