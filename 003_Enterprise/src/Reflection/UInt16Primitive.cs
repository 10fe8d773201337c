/*
 * Converts, parses and computes with UInt16 values for the reflection casting layer.
 * TryExplicitCast widens or narrows a UInt16 to other numeric types or text, and TryImplicitCast
 * accepts only Byte, UInt16 and numeric text; both pass any failure or other type to the
 * PrimitiveCast base. Parse and TryParse map an optional format to NumberStyles through
 * DynamicCast.GetNumberStyle. PerformOperation sends a string right operand to StringPrimitive and
 * gives numeric right operands to one Against method per type, where C# promotion picks the result
 * type. Any other right operand is first converted by DynamicCast.TryOpenCast.
 */
using System;
using System.Globalization;
using System.Reflection;

namespace Enterprise.Reflection
{
    public class UInt16Primitive : PrimitiveCast
    {
        private Type _baseType = typeof(UInt16);
        private TypeInfo _typeInfo = typeof(UInt16).GetTypeInfo();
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
            get {
                return true;
            }
        }

        public override bool TryExplicitCast(object value, Type resultType, out object result)
        {
            try
            {
                // Unboxing requires exactly a boxed UInt16, so even a boxed Int32 throws here and
                // the empty catch sends it to the base cast.
                UInt16 v = (UInt16)value;

                switch (OpenIdentifier.GetIdentifierCode(resultType))
                {
                    case IdentifierType.String: { result = v.ToString(); return true; }
                    // Narrowing casts run unchecked by default and keep the low bits: 300 gives
                    // Byte 44, 40000 gives Int16 -25536 and 200 gives SByte -56.
                    case IdentifierType.Byte: { result = (Byte)v; return true; }
                    case IdentifierType.Int16: { result = (Int16)v; return true; }
                    case IdentifierType.Int32: { result = (Int32)v; return true; }
                    case IdentifierType.Int64: { result = (Int64)v; return true; }
                    case IdentifierType.UInt16: { result = v; return true; }
                    case IdentifierType.UInt32: { result = (UInt32)v; return true; }
                    case IdentifierType.UInt64: { result = (UInt64)v; return true; }
                    case IdentifierType.SByte: { result = (SByte)v; return true; }
                    case IdentifierType.Decimal: { result = (Decimal)v; return true; }
                    case IdentifierType.Single: { result = (Single)v; return true; }
                    case IdentifierType.Double: { result = (Double)v; return true; }
                }
            }
            catch
            { }

            // Reached for targets with no case, such as Boolean or DateTime, and after exceptions;
            // the base call then assigns the final result.
            result = (UInt16)0;
            return base.TryExplicitCast(value, resultType, out result);
        }

        public override bool TryImplicitCast(object value, out object result)
        {
            try
            {
                UInt16 v = 0;
                // A null value throws at GetType and is handled by the base through the catch.
                IdentifierType valueType = OpenIdentifier.GetIdentifierCode(value.GetType());

                switch (valueType)
                {
                    // Any Byte fits without loss, so 200 becomes UInt16 200.
                    case IdentifierType.Byte: { Byte x = (Byte)value; v = (UInt16)x; result = (UInt16)x; return true; }
                    case IdentifierType.UInt16: { result = (UInt16)value; return true; }
                }

                // Text parses under the current culture with the default integer style; "70000" or
                // "-1" throw OverflowException and fall to the base, as do Int32 and other numeric
                // values.
                if (valueType == IdentifierType.String) { result = UInt16.Parse((String)value); return true; }
            }
            catch
            { }

            result = (UInt16)0;
            return base.TryImplicitCast(value, out result);
        }

        public override object Parse(String value)
        {
            return UInt16.Parse(value);
        }

        public override object Parse(String value, String format)
        {
            // GetNumberStyle turns the format into NumberStyles or null, and null keeps the
            // default integer parse. Unlike TryParse, the Parse overloads let FormatException and
            // OverflowException reach the caller.
            NumberStyles? nss = DynamicCast.GetNumberStyle(format);

            if (nss.HasValue)
            {
                return UInt16.Parse(value, nss.Value);
            }
            else
            {
                return UInt16.Parse(value);
            }
        }

        public override object Parse(String value, IFormatProvider provider)
        {
            // provider supplies culture data such as the negative sign; a null provider means the
            // current culture.
            return UInt16.Parse(value, provider);
        }

        public override object Parse(String value, String format, IFormatProvider provider)
        {
            NumberStyles? nss = DynamicCast.GetNumberStyle(format);

            if (nss.HasValue)
            {
                return UInt16.Parse(value, nss.Value, provider);
            }
            else
            {
                return UInt16.Parse(value, provider);
            }
        }

        public override bool TryParse(String value, out object result)
        {
            UInt16 x;
            // On failure the result is null, not zero: "65536" is one past UInt16.MaxValue and
            // fails.
            if (UInt16.TryParse(value, out x)) { result = x; return true; }

            result = null;
            return false;
        }

        public override bool TryParse(String value, String format, out object result)
        {
            // Both shorter overloads pass null for the missing argument into the four-argument
            // TryParse.
            return TryParse(value, format, null, out result);
        }

        public override bool TryParse(String value, IFormatProvider provider, out object result)
        {
            return TryParse(value, null, provider, out result);
        }

        public override bool TryParse(String value, String format, IFormatProvider provider, out object result)
        {
            // A format GetNumberStyle cannot map falls back to NumberStyles.Integer, which allows
            // surrounding white space and a leading sign, so " 42 " parses as 42 while "-1" fails.
            NumberStyles nss = DynamicCast.GetNumberStyle(format) ?? NumberStyles.Integer;
            UInt16 x;
            if (UInt16.TryParse(value, nss, provider, out x)) { result = x; return true; }

            result = null;
            return false;
        }

        public override object PerformOperation(object left, BinaryOperationType operation, object right)
        {
            // Runs before left is unboxed. The operands are swapped for
            // StringPrimitive.PerformOperationInverted, so 5 + "x" gives "5x"; any other operation
            // with a string throws there.
            if (right is String) { return new StringPrimitive().PerformOperationInverted(right, operation, left); }

            // left must be a boxed UInt16; anything else throws InvalidCastException, which is not
            // caught here.
            UInt16 l = (UInt16)left;

            // Each test matches the exact boxed type of right, so only the string check above
            // depends on order.
            if (right is Byte) { return AgainstByte(l, operation, (Byte)right); }
            if (right is Int16) { return AgainstInt16(l, operation, (Int16)right); }
            if (right is Int32) { return AgainstInt32(l, operation, (Int32)right); }
            if (right is Int64) { return AgainstInt64(l, operation, (Int64)right); }
            if (right is Decimal) { return AgainstDecimal(l, operation, (Decimal)right); }
            if (right is Single) { return AgainstSingle(l, operation, (Single)right); }
            if (right is Double) { return AgainstDouble(l, operation, (Double)right); }
            if (right is SByte) { return AgainstSByte(l, operation, (SByte)right); }
            if (right is UInt16) { return AgainstUInt16(l, operation, (UInt16)right); }
            if (right is UInt32) { return AgainstUInt32(l, operation, (UInt32)right); }
            if (right is UInt64) { return AgainstUInt64(l, operation, (UInt64)right); }

            object r;
            
            // Any other right value is converted to UInt16 by DynamicCast.TryOpenCast and computed
            // as two UInt16 values; if conversion fails, CannotPerform is thrown.
            if(DynamicCast.TryOpenCast(right, typeof(UInt16), out r))
            { return AgainstUInt16(l, operation, (UInt16)r); }

            throw DynamicOperation.CannotPerform(left, operation, right);
        }

        /// <summary>
        /// Both operands promote to Int32, so results are Int32 or Boolean and never wrap at 16
        /// bits: 65535 + 1 gives 65536 and 3 - 5 gives -2. Divide and Remainder by zero throw
        /// DivideByZeroException. The shift count is masked to its low five bits, so left &lt;&lt;
        /// 33 shifts by 1.
        /// </summary>
        private object AgainstByte(UInt16 left, BinaryOperationType operation, byte right)
        {
            switch (operation)
            {
                case BinaryOperationType.Add: return left + right;
                case BinaryOperationType.Subtract: return left - right;
                case BinaryOperationType.Multiply: return left * right;
                case BinaryOperationType.Divide: return left / right;
                case BinaryOperationType.Remainder: return left % right;
                case BinaryOperationType.LeftShift: return left << right;
                case BinaryOperationType.RightShift: return left >> right;
                case BinaryOperationType.LessThan: return left < right;
                case BinaryOperationType.LessThanOrEqual: return left <= right;
                case BinaryOperationType.GreaterThan: return left > right;
                case BinaryOperationType.GreaterThanOrEqual: return left >= right;
                case BinaryOperationType.Equals: return left == right;
                case BinaryOperationType.NotEquals: return left != right;
                case BinaryOperationType.LogicalAnd: return left & right;
                case BinaryOperationType.LogicalExclusiveOr: return left ^ right;
                case BinaryOperationType.LogicalOr: return left | right;
            }

            // Any operation without a case throws CannotPerform with the original operands.
            throw DynamicOperation.CannotPerform(left, operation, right);
        }

        /// <summary>
        /// Int16 also promotes to Int32 and keeps its sign: 1 - (-1) is 2 and 1 &amp; -1 is 1. A
        /// negative shift count is masked to five bits, so -1 shifts by 31.
        /// </summary>
        private object AgainstInt16(UInt16 left, BinaryOperationType operation, Int16 right)
        {
            switch (operation)
            {
                case BinaryOperationType.Add: return left + right;
                case BinaryOperationType.Subtract: return left - right;
                case BinaryOperationType.Multiply: return left * right;
                case BinaryOperationType.Divide: return left / right;
                case BinaryOperationType.Remainder: return left % right;
                case BinaryOperationType.LeftShift: return left << right;
                case BinaryOperationType.RightShift: return left >> right;
                case BinaryOperationType.LessThan: return left < right;
                case BinaryOperationType.LessThanOrEqual: return left <= right;
                case BinaryOperationType.GreaterThan: return left > right;
                case BinaryOperationType.GreaterThanOrEqual: return left >= right;
                case BinaryOperationType.Equals: return left == right;
                case BinaryOperationType.NotEquals: return left != right;
                case BinaryOperationType.LogicalAnd: return left & right;
                case BinaryOperationType.LogicalExclusiveOr: return left ^ right;
                // LogicalOr alone reinterprets right as 16-bit unsigned first, so -1 becomes 65535
                // and 1 | -1 gives Int32 65535, while LogicalExclusiveOr on the same pair gives
                // -2.
                case BinaryOperationType.LogicalOr:

                    { UInt16 v = (UInt16)right; return left | v; }

            }

            throw DynamicOperation.CannotPerform(left, operation, right);
        }

        /// <summary>
        /// Int32 arithmetic in an unchecked context wraps past Int32.MaxValue, so 65535 * 65535
        /// gives -131071; integer division by zero throws.
        /// </summary>
        private object AgainstInt32(UInt16 left, BinaryOperationType operation, Int32 right)
        {
            switch (operation)
            {
                case BinaryOperationType.Add: return left + right;
                case BinaryOperationType.Subtract: return left - right;
                case BinaryOperationType.Multiply: return left * right;
                case BinaryOperationType.Divide: return left / right;
                case BinaryOperationType.Remainder: return left % right;
                case BinaryOperationType.LeftShift: return left << right;
                case BinaryOperationType.RightShift: return left >> right;
                case BinaryOperationType.LessThan: return left < right;
                case BinaryOperationType.LessThanOrEqual: return left <= right;
                case BinaryOperationType.GreaterThan: return left > right;
                case BinaryOperationType.GreaterThanOrEqual: return left >= right;
                case BinaryOperationType.Equals: return left == right;
                case BinaryOperationType.NotEquals: return left != right;
                case BinaryOperationType.LogicalAnd: return left & right;
                case BinaryOperationType.LogicalExclusiveOr: return left ^ right;
                case BinaryOperationType.LogicalOr: return left | right;
            }

            throw DynamicOperation.CannotPerform(left, operation, right);
        }

        /// <summary>
        /// left widens to Int64, so every arithmetic and bitwise result is Int64. There are no
        /// shift cases because C# needs an int shift count and a long does not convert to one
        /// implicitly, so shifts reach CannotPerform.
        /// </summary>
        private object AgainstInt64(UInt16 left, BinaryOperationType operation, Int64 right)
        {
            switch (operation)
            {
                case BinaryOperationType.Add: return left + right;
                case BinaryOperationType.Subtract: return left - right;
                case BinaryOperationType.Multiply: return left * right;
                case BinaryOperationType.Divide: return left / right;
                case BinaryOperationType.Remainder: return left % right;
                case BinaryOperationType.LessThan: return left < right;
                case BinaryOperationType.LessThanOrEqual: return left <= right;
                case BinaryOperationType.GreaterThan: return left > right;
                case BinaryOperationType.GreaterThanOrEqual: return left >= right;
                case BinaryOperationType.Equals: return left == right;
                case BinaryOperationType.NotEquals: return left != right;
                case BinaryOperationType.LogicalAnd: return left & right;
                case BinaryOperationType.LogicalExclusiveOr: return left ^ right;
                case BinaryOperationType.LogicalOr: return left | right;
            }

            throw DynamicOperation.CannotPerform(left, operation, right);
        }

        /// <summary>
        /// left converts to Decimal exactly; division by zero throws DivideByZeroException, and
        /// shifts and bitwise operations do not exist for Decimal, so they reach CannotPerform.
        /// </summary>
        private object AgainstDecimal(UInt16 left, BinaryOperationType operation, Decimal right)
        {
            switch (operation)
            {
                case BinaryOperationType.Add: return left + right;
                case BinaryOperationType.Subtract: return left - right;
                case BinaryOperationType.Multiply: return left * right;
                case BinaryOperationType.Divide: return left / right;
                case BinaryOperationType.Remainder: return left % right;
                case BinaryOperationType.LessThan: return left < right;
                case BinaryOperationType.LessThanOrEqual: return left <= right;
                case BinaryOperationType.GreaterThan: return left > right;
                case BinaryOperationType.GreaterThanOrEqual: return left >= right;
                case BinaryOperationType.Equals: return left == right;
                case BinaryOperationType.NotEquals: return left != right;
            }

            throw DynamicOperation.CannotPerform(left, operation, right);
        }

        /// <summary>
        /// left converts to Single exactly, since every UInt16 fits in its 24-bit significand.
        /// Division by zero does not throw: 1 / 0f is positive infinity and 0 / 0f is NaN.
        /// </summary>
        private object AgainstSingle(UInt16 left, BinaryOperationType operation, Single right)
        {
            switch (operation)
            {
                case BinaryOperationType.Add: return left + right;
                case BinaryOperationType.Subtract: return left - right;
                case BinaryOperationType.Multiply: return left * right;
                case BinaryOperationType.Divide: return left / right;
                case BinaryOperationType.Remainder: return left % right;
                case BinaryOperationType.LessThan: return left < right;
                case BinaryOperationType.LessThanOrEqual: return left <= right;
                case BinaryOperationType.GreaterThan: return left > right;
                case BinaryOperationType.GreaterThanOrEqual: return left >= right;
                case BinaryOperationType.Equals: return left == right;
                case BinaryOperationType.NotEquals: return left != right;
            }

            throw DynamicOperation.CannotPerform(left, operation, right);
        }

        /// <summary>
        /// Double arithmetic: 5 % 2.5 gives 0, and dividing by 0.0 gives infinity or NaN rather
        /// than an exception.
        /// </summary>
        private object AgainstDouble(UInt16 left, BinaryOperationType operation, Double right)
        {
            switch (operation)
            {
                case BinaryOperationType.Add: return left + right;
                case BinaryOperationType.Subtract: return left - right;
                case BinaryOperationType.Multiply: return left * right;
                case BinaryOperationType.Divide: return left / right;
                case BinaryOperationType.Remainder: return left % right;
                case BinaryOperationType.LessThan: return left < right;
                case BinaryOperationType.LessThanOrEqual: return left <= right;
                case BinaryOperationType.GreaterThan: return left > right;
                case BinaryOperationType.GreaterThanOrEqual: return left >= right;
                case BinaryOperationType.Equals: return left == right;
                case BinaryOperationType.NotEquals: return left != right;
            }

            throw DynamicOperation.CannotPerform(left, operation, right);
        }

        /// <summary>
        /// SByte promotes to Int32 like Int16, so 1 + (-128) is -127; LogicalOr reinterprets right
        /// as UInt16 first, turning -1 into 65535, whereas LogicalAnd and LogicalExclusiveOr use
        /// the sign-extended value.
        /// </summary>
        private object AgainstSByte(UInt16 left, BinaryOperationType operation, SByte right)
        {
            switch (operation)
            {
                case BinaryOperationType.Add: return left + right;
                case BinaryOperationType.Subtract: return left - right;
                case BinaryOperationType.Multiply: return left * right;
                case BinaryOperationType.Divide: return left / right;
                case BinaryOperationType.Remainder: return left % right;
                case BinaryOperationType.LeftShift: return left << right;
                case BinaryOperationType.RightShift: return left >> right;
                case BinaryOperationType.LessThan: return left < right;
                case BinaryOperationType.LessThanOrEqual: return left <= right;
                case BinaryOperationType.GreaterThan: return left > right;
                case BinaryOperationType.GreaterThanOrEqual: return left >= right;
                case BinaryOperationType.Equals: return left == right;
                case BinaryOperationType.NotEquals: return left != right;
                case BinaryOperationType.LogicalAnd: return left & right;
                case BinaryOperationType.LogicalExclusiveOr: return left ^ right;
                case BinaryOperationType.LogicalOr:

                    { UInt16 v = (UInt16)right; return left | v; }
            }

            throw DynamicOperation.CannotPerform(left, operation, right);
        }

        /// <summary>
        /// Two UInt16 operands still promote to Int32, so results do not stay UInt16: 5 - 7 gives
        /// Int32 -2 and 300 * 300 gives 90000. Values converted by TryOpenCast also arrive here.
        /// </summary>
        private object AgainstUInt16(UInt16 left, BinaryOperationType operation, UInt16 right)
        {
            switch (operation)
            {
                case BinaryOperationType.Add: return left + right;
                case BinaryOperationType.Subtract: return left - right;
                case BinaryOperationType.Multiply: return left * right;
                case BinaryOperationType.Divide: return left / right;
                case BinaryOperationType.Remainder: return left % right;
                case BinaryOperationType.LeftShift: return left << right;
                case BinaryOperationType.RightShift: return left >> right;
                case BinaryOperationType.LessThan: return left < right;
                case BinaryOperationType.LessThanOrEqual: return left <= right;
                case BinaryOperationType.GreaterThan: return left > right;
                case BinaryOperationType.GreaterThanOrEqual: return left >= right;
                case BinaryOperationType.Equals: return left == right;
                case BinaryOperationType.NotEquals: return left != right;
                case BinaryOperationType.LogicalAnd: return left & right;
                case BinaryOperationType.LogicalExclusiveOr: return left ^ right;
                case BinaryOperationType.LogicalOr: return left | right;
            }

            throw DynamicOperation.CannotPerform(left, operation, right);
        }

        /// <summary>
        /// Both sides promote to UInt32, so results are UInt32 or Boolean, and subtraction below
        /// zero wraps in an unchecked context: 1 - 2 gives 4294967295. There are no shift cases
        /// because a uint count has no implicit conversion to int.
        /// </summary>
        private object AgainstUInt32(UInt16 left, BinaryOperationType operation, UInt32 right)
        {
            switch (operation)
            {
                case BinaryOperationType.Add: return left + right;
                case BinaryOperationType.Subtract: return left - right;
                case BinaryOperationType.Multiply: return left * right;
                case BinaryOperationType.Divide: return left / right;
                case BinaryOperationType.Remainder: return left % right;
                case BinaryOperationType.LessThan: return left < right;
                case BinaryOperationType.LessThanOrEqual: return left <= right;
                case BinaryOperationType.GreaterThan: return left > right;
                case BinaryOperationType.GreaterThanOrEqual: return left >= right;
                case BinaryOperationType.Equals: return left == right;
                case BinaryOperationType.NotEquals: return left != right;
                case BinaryOperationType.LogicalAnd: return left & right;
                case BinaryOperationType.LogicalExclusiveOr: return left ^ right;
                case BinaryOperationType.LogicalOr: return left | right;
            }

            throw DynamicOperation.CannotPerform(left, operation, right);
        }

        /// <summary>
        /// Both sides promote to UInt64, so 1 - 2 wraps to 18446744073709551615 in an unchecked
        /// context; shifts are absent for the same int-count reason as in the Int64 and UInt32
        /// methods.
        /// </summary>
        private object AgainstUInt64(UInt16 left, BinaryOperationType operation, UInt64 right)
        {
            switch (operation)
            {
                case BinaryOperationType.Add: return left + right;
                case BinaryOperationType.Subtract: return left - right;
                case BinaryOperationType.Multiply: return left * right;
                case BinaryOperationType.Divide: return left / right;
                case BinaryOperationType.Remainder: return left % right;
                case BinaryOperationType.LessThan: return left < right;
                case BinaryOperationType.LessThanOrEqual: return left <= right;
                case BinaryOperationType.GreaterThan: return left > right;
                case BinaryOperationType.GreaterThanOrEqual: return left >= right;
                case BinaryOperationType.Equals: return left == right;
                case BinaryOperationType.NotEquals: return left != right;
                case BinaryOperationType.LogicalAnd: return left & right;
                case BinaryOperationType.LogicalExclusiveOr: return left ^ right;
                case BinaryOperationType.LogicalOr: return left | right;
            }

            throw DynamicOperation.CannotPerform(left, operation, right);
        }
    }
}
