/*
 * Converts, parses and combines values whose base type is String for the reflection casting layer.
 * TryExplicitCast parses a string into a number, Boolean, DateTime or one of the types in
 * _allowed, and passes every failure or unlisted target to the PrimitiveCast base. TryImplicitCast
 * turns any non-null value into text. PerformOperation supports concatenation and ordinal
 * equality, and PerformOperationInverted serves numeric primitives such as UInt16Primitive when a
 * string is their right operand.
 */
using System;
using System.Reflection;

namespace Enterprise.Reflection
{
    public class StringPrimitive : PrimitiveCast
    {
        /// <summary>
        /// Matched by position in TryExplicitCast's default branch: 0 Guid, 1 DateTimeOffset, 2
        /// byte[], 3 TimeSpan, so reordering this array changes which parser each target gets.
        /// </summary>
        static Type[] _allowed = new Type[]
        {
            typeof(Guid),
            typeof(DateTimeOffset),
            typeof(byte[]),
            typeof(TimeSpan)
        };

        Type _baseType = typeof(String);
        TypeInfo _typeInfo = typeof(String).GetTypeInfo();

        public override Type TypeBase
        {
            get { return _baseType; }
        }

        public override TypeInfo TypeDetail
        {
            get { return _typeInfo; }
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
                // A non-string value throws InvalidCastException here and the empty catch hands it
                // to the base. A null value passes: the String case returns null with true, and
                // the framework parsers throw on null and fall through to the base.
                String v = (String)value;

                switch (OpenIdentifier.GetIdentifierCode(resultType))
                {
                    case IdentifierType.String: { result = v; return true; }
                    case IdentifierType.Boolean: { result = BoolPrimitive.ParseExtended(v); return true; }
                    // Numeric and DateTime parsers use the current culture; a FormatException or
                    // OverflowException, e.g. "300" for Byte, is caught and the base cast is tried
                    // instead.
                    case IdentifierType.Byte: { result = Byte.Parse(v); return true; }
                    case IdentifierType.Int16: { result = Int16.Parse(v); return true; }
                    case IdentifierType.Int32: { result = Int32.Parse(v); return true; }
                    case IdentifierType.Int64: { result = Int64.Parse(v); return true; }
                    case IdentifierType.UInt16: { result = UInt16.Parse(v); return true; }
                    case IdentifierType.UInt32: { result = UInt32.Parse(v); return true; }
                    case IdentifierType.UInt64: { result = UInt64.Parse(v); return true; }
                    case IdentifierType.SByte: { result = SByte.Parse(v); return true; }
                    case IdentifierType.Decimal: { result = Decimal.Parse(v); return true; }
                    case IdentifierType.Single: { result = Single.Parse(v); return true; }
                    case IdentifierType.Double: { result = Double.Parse(v); return true; }
                    case IdentifierType.DateTime: { result = DateTime.Parse(v); return true; }

                    default:
                        {
                            if (resultType == _allowed[0]) { result = new Guid(v); return true; }
                            if (resultType == _allowed[1]) { result = DateTimeOffset.Parse(v); return true; }
                            // byte[] targets are decoded by Utility.FromBase64Mixed; any target
                            // outside _allowed breaks out to the base.
                            if (resultType == _allowed[2]) { result = Utility.FromBase64Mixed(v); return true; }
                            if (resultType == _allowed[3]) { result = TimeSpan.Parse(v); return true; }
                            break;
                        }
                }
            }
            catch { }

            result = null;
            return base.TryExplicitCast(value, resultType, out result);
        }

        public override bool TryImplicitCast(object value, out object result)
        {
            try
            {
                // A null value matches neither test, so value.ToString() throws and the catch
                // returns false; a byte[] goes through Utility.ToBase64Url rather than ToString,
                // which would give its type name.
                if (value is String)
                { result = value; }
                else if (value is Byte[])
                { result = Utility.ToBase64Url((Byte[])value); return true; }
                else
                { result = value.ToString(); }

                return true;
            }
            catch
            {
                result = null;
                return false;
            }
        }

        /// <summary>
        /// Each Parse and TryParse overload returns the input unchanged, ignoring format and
        /// provider, and TryParse reports success even for null.
        /// </summary>
        public override object Parse(String value)
        {
            return value;
        }

        public override object Parse(String value, String format)
        {
            return value;
        }

        public override object Parse(String value, IFormatProvider provider)
        {
            return value;
        }

        public override object Parse(String value, String format, IFormatProvider provider)
        {
            return value;
        }

        public override bool TryParse(String value, out object result)
        {
            result = value;
            return true;
        }

        public override bool TryParse(String value, String format, out object result)
        {
            result = value;
            return true;
        }

        public override bool TryParse(String value, IFormatProvider provider, out object result)
        {
            result = value;
            return true;
        }

        public override bool TryParse(String value, String format, IFormatProvider provider, out object result)
        {
            result = value;
            return true;
        }

        public override object PerformOperation(object left, BinaryOperationType operation, object right)
        {
            // left must be non-null. For Add, right is converted with ToString, so "a" + 5 gives
            // "a5".
            String l = left.ToString();

            if (operation == BinaryOperationType.Add) { return l + right.ToString(); }

            // Among relational operations only Equals and NotEquals are handled, with ordinal
            // string equality and only when right is a string; LessThan and everything else reach
            // CannotPerform.
            if (DynamicOperation.IsRelational(operation) && (right is String))
            {
                String r = right as String;

                switch (operation)
                {
                    case BinaryOperationType.Equals: { return l == r; }
                    case BinaryOperationType.NotEquals: { return l != r; }
                }
            }

            throw DynamicOperation.CannotPerform(left, operation, right);
        }

        /// <summary>
        /// Here left is the string and right the other operand as written, so UInt16 5 added to "x"
        /// yields "5x"; the error arguments are swapped back to the written order.
        /// </summary>
        public Object PerformOperationInverted(object left, BinaryOperationType operation, object right)
        {
            if (operation == BinaryOperationType.Add) { return right.ToString() + left.ToString(); }

            throw DynamicOperation.CannotPerform(right, operation, left);
        }
    }
}
