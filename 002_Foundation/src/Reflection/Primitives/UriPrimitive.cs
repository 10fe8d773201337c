/*
 * Adapts System.Uri to the dynamic conversion layer. A Uri can become a string or stay a Uri,
 * strings can become Uris, and only equality and inequality are evaluated between two Uris. Parse
 * and TryParse behave differently: Parse builds an absolute Uri and returns null for blank input,
 * while TryParse also accepts relative references. Anything not handled falls back to the
 * PrimitiveCast base class.
 */
using System;

namespace Foundation.Reflection.Primitives
{
    /// <summary>
    /// Uniform Resource Identifier (URI) primitive; which is more than just a uniform resource identifier.
    /// </summary>
    public class UriPrimitive : PrimitiveCast
    {
        static readonly Type _primitiveType = typeof(Uri);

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

        /// <summary>
        /// value is read with as, so a non-Uri becomes null. Converting that null to a string
        /// throws and is caught, which leaves the decision to the base class.
        /// </summary>
        public override bool TryExplicitCast(object value, Type resultType, out object result)
        {
            try
            {
                Uri uriValue = value as Uri;
                var code = Type.GetTypeCode(resultType);
                switch (code)
                {
                    case TypeCode.String:
                        result = uriValue.ToString();
                        return true;
                }

                // A null value may be cast to Uri and yields null. A non-null value of another
                // type fails this test.
                if (resultType == TypeInfo && (value == null || uriValue != null))
                {
                    result = uriValue;
                    return true;
                }
            }
            catch
            {
            }

            result = null;
            return base.TryExplicitCast(value, resultType, out result);
        }

        /// <summary>
        /// A null value throws on GetType and is caught, so it goes to the base class.
        /// </summary>
        public override bool TryImplicitCast(object value, out object result)
        {
            try
            {
                Type type = value.GetType();
                var code = Type.GetTypeCode(type);
                switch (code)
                {
                    case TypeCode.String:
                        // A string returns TryParse's answer directly, so a string that fails to
                        // parse never reaches the base class.
                        return TryParse((string)value, out result);
                }

                if (type == TypeInfo)
                {
                    result = value as Uri;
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
        /// Blank input gives null instead of an exception. Any other text must form an absolute
        /// URI, or the Uri constructor throws UriFormatException.
        /// </summary>
        public static Uri ParseValue(string value)
        {
            if (!String.IsNullOrWhiteSpace(value))
                return new Uri(value);

            return null;
        }

        public override object Parse(string value)
        {
            return ParseValue(value);
        }

        public override object Parse(string value, string format)
        {
            // We don't support a format string for a Uri.
            return ParseValue(value);
        }

        public override object Parse(string value, IFormatProvider provider)
        {
            // We don't support a culture for a Uri.
            return ParseValue(value);
        }

        public override object Parse(string value, string format, IFormatProvider provider)
        {
            // We don't support a format string for a Uri.
            return Parse(value, format);
        }

        /// <summary>
        /// Accepts relative references as well as absolute ones, so "images/a.png" succeeds here
        /// even though ParseValue would throw for it.
        /// </summary>
        public override bool TryParse(string value, out object result)
        {
            Uri uriValue;
            if (Uri.TryCreate(value, UriKind.RelativeOrAbsolute, out uriValue))
            {
                result = uriValue;
                return true;
            }

            result = null;
            return false;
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

        public override object PerformOperation(object left, BinaryOperationType operation, object right)
        {
            // Only a Uri on the right is accepted. left is read with as, so a non-Uri left becomes
            // null and compares unequal to any right Uri.
            if (!(right is Uri))
                throw DynamicOperation.CannotPerform(left, operation, right);

            Uri leftValue = left as Uri;
            Uri rightValue = right as Uri;

            // Uri's == and != operators compare by value, not by reference.
            if (operation == BinaryOperationType.Equals)
                return leftValue == rightValue;
            if (operation == BinaryOperationType.NotEquals)
                return leftValue != rightValue;

            throw DynamicOperation.CannotPerform(left, operation, right);
        }
    }
}
