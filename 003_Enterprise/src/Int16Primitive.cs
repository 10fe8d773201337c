/*
 * Handles Int16 for the dynamic casting and operation layer: widening and narrowing casts, parsing
 * with optional number styles, and arithmetic, bitwise and comparison operations against other
 * numeric types. Cast methods try the Int16-specific paths inside a catch and defer anything
 * unhandled to the base PrimitiveCast. PerformOperation picks a private Against method from the
 * runtime type of the right operand. Each of those methods applies C# binary numeric promotion, so
 * results come back boxed as int, long, decimal, float, double or bool rather than Int16. Any
 * operation missing from a method's switch throws the CannotPerform exception.
 */
using System;
using System.Globalization;
using System.Reflection;
using Enterprise.Reflection;

namespace Enterprise
{
    public class Int16Primitive : PrimitiveCast
    {
        private Type _baseType = typeof(Int16);
        private TypeInfo _typeInfo = typeof(Int16).GetTypeInfo();

        public override Type TypeBase { get { return _baseType; } }

        public override TypeInfo TypeDetail { get { return _typeInfo; } }



        public override bool IsParsable { get { return true; } }


        /// <summary>
        /// value must be a boxed Int16; any other boxed type, or null, throws on the unbox, is
        /// swallowed and goes to the base cast.
        /// </summary>
        public override bool TryExplicitCast(object value, Type resultType, out object result)
        {
            try
            {
                Int16 val = ((Int16)value);
                switch (OpenIdentifier.GetIdentifierCode(resultType))
                {
                    // ToString formats with the current culture.
                    case IdentifierType.String:
                        result = val.ToString();
                        return true;
                    // Byte, SByte and the unsigned targets follow the overflow-checking context.
                    // Unchecked, -1 becomes 255 as Byte and 65535 as UInt16; checked, the cast
                    // throws and control falls to the base.
                    case IdentifierType.Byte:
                        result = (Byte)val;
                        return true;
                    case IdentifierType.Int16:
                        result = (Int16)val;
                        return true;
                    case IdentifierType.Int32:
                        result = (Int32)val;
                        return true;
                    case IdentifierType.Int64:
                        result = (Int64)val;
                        return true;
                    case IdentifierType.UInt16:
                        result = (UInt16)val;
                        return true;
                    case IdentifierType.UInt32:
                        result = (UInt32)val;
                        return true;
                    case IdentifierType.UInt64:
                        result = (UInt64)val;
                        return true;
                    case IdentifierType.SByte:
                        result = (SByte)val;
                        return true;
                    // Decimal, Single and Double hold every Int16 exactly, so these three
                    // conversions never lose precision.
                    case IdentifierType.Decimal:
                        result = (Decimal)val;
                        return true;
                    case IdentifierType.Single:
                        result = (Single)val;
                        return true;
                    case IdentifierType.Double:
                        result = (Double)val;
                        return true;
                }
            }
            catch { }
            // Replaced by the base call, which must assign result.
            result = (Int16)0;
            return base.TryExplicitCast(value, resultType, out result);
        }

        /// <summary>
        /// Only sources that convert without loss (Byte, SByte, Int16), plus strings, are accepted
        /// here. Wider types such as Int32 go to the base implementation.
        /// </summary>
        public override bool TryImplicitCast(object value, out object result)
        {
            try
            {
                Int16 val = 0;
                switch (OpenIdentifier.GetIdentifierCode(value.GetType()))
                {
                    // Byte 200 becomes Int16 200 and SByte -5 becomes -5; no value in either range
                    // can overflow Int16.
                    case IdentifierType.Byte:
                        Byte ost = (Byte)value;
                        val = ost;
                        result = (Int16)ost;
                        return true;
                    case IdentifierType.Int16:
                        result = (Int16)value;
                        return true;
                    case IdentifierType.SByte:
                        SByte sst = (SByte)value;
                        val = sst;
                        result = (Int16)sst;
                        return true;
                    case IdentifierType.String:
                        // Parsing uses the current culture and NumberStyles.Integer. Text that is
                        // not a number, or lies outside -32768 to 32767, throws, is caught, and
                        // then the base is tried.
                        result = Int16.Parse((string)value);
                        return true;
                }
            }
            catch { }
            result = (Int16)0;
            return base.TryImplicitCast(value, out result);

        }


        #region Parsing


        public override object Parse(string value)
        {
            return Int16.Parse(value);
        }

        /// <summary>
        /// When DynamicCast.GetNumberStyle yields no style for the format, the call falls back to
        /// the default integer parse.
        /// </summary>
        public override object Parse(string value, string format)
        {
            NumberStyles? val = DynamicCast.GetNumberStyle(format);
            if (val != null)
                return Int16.Parse(value, val.Value);
            return Int16.Parse(value);
        }

        public override object Parse(string value, IFormatProvider provider)
        {
            return Int16.Parse(value, provider);
        }

        /// <summary>
        /// Uses the same style selection as the two-argument overload, with the provider supplying
        /// the culture for signs and separators.
        /// </summary>
        public override object Parse(string value, string format, IFormatProvider provider)
        {
            NumberStyles? val = DynamicCast.GetNumberStyle(format);
            if (val != null)
                return Int16.Parse(value, val.Value, provider);
            return Int16.Parse(value, provider);
        }


        /// <summary>
        /// Uses the current culture and integer style; unlike the four-argument overload, it does
        /// no style or provider selection.
        /// </summary>
        public override bool TryParse(string value, out object result)
        {
            Int16 res;
            if (Int16.TryParse(value, out res))
            {
                result = res;
                return true;
            }
            result = null;
            return false;
        }

        public override bool TryParse(string value, string format, out object result)
        {
            // A null provider makes Int16.TryParse use the current culture.
            return TryParse(value, format, null, out result);
        }

        public override bool TryParse(string value, IFormatProvider provider, out object result)
        {
            // Passing a null format reaches the four-argument overload, where the style becomes
            // NumberStyles.Integer if GetNumberStyle yields null.
            return TryParse(value, null, provider, out result);
        }

        public override bool TryParse(string value, string format, IFormatProvider provider, out object result)
        {
            // Without a recognised style this is NumberStyles.Integer, which allows leading and
            // trailing white space and a leading sign, so " -12 " parses to -12.
            NumberStyles val = DynamicCast.GetNumberStyle(format) ?? NumberStyles.Integer;
            Int16 res;
            if (Int16.TryParse(value, val, provider, out res))
            {
                result = res;
                return true;
            }
            result = null;
            return false;
        }

        #endregion Parsing

        /// <summary>
        /// A string right operand is handled first, before left is unboxed: a new StringPrimitive
        /// receives the operands swapped through PerformOperationInverted.
        /// </summary>
        public override object PerformOperation(object left, BinaryOperationType operation, object right)
        {
            if (right is string)
                return new StringPrimitive().PerformOperationInverted(right, operation, left);

            // left must be a boxed Int16; anything else throws InvalidCastException here.
            Int16 leftVal = ((Int16)left);
            // Right types are tested in this order by exact boxed type. UInt64 and every
            // non-numeric type miss all branches.
            if (right is Byte)
                return AgainstByte(leftVal, operation, (Byte)right);
            else if (right is Int16)
                return AgainstInt16(leftVal, operation, (Int16)right);
            else if (right is Int32)
                return AgainstInt32(leftVal, operation, (Int32)right);
            else if (right is Int64)
                return AgainstInt64(leftVal, operation, (Int64)right);
            else if (right is Decimal)
                return AgainstDecimal(leftVal, operation, (Decimal)right);
            else if (right is Single)
                return AgainstSingle(leftVal, operation, (Single)right);
            else if (right is Double)
                return AgainstDouble(leftVal, operation, (Double)right);
            else if (right is SByte)
                return AgainstSByte(leftVal, operation, (SByte)right);
            else if (right is UInt16)
                return AgainstUInt16(leftVal, operation, (UInt16)right);
            else if (right is UInt32)
                return AgainstUInt32(leftVal, operation, (UInt32)right);
            // Remaining values get one chance through DynamicCast.TryOpenCast to Int16, after
            // which the operation runs as Int16 against Int16. If that also fails, the
            // CannotPerform exception is thrown.
            object custom;
            if (DynamicCast.TryOpenCast(right, typeof(Int16), out custom))
                return AgainstInt16(leftVal, operation, (Int16)custom);
            throw DynamicOperation.CannotPerform(left, operation, right);
        }


        /// <summary>
        /// Both operands promote to int, so results are boxed int or bool: Int16 30000 + Byte 200
        /// gives int 30200 with no overflow. Divide and Remainder by a zero Byte throw
        /// DivideByZeroException. Shifts use the byte as the count, masked to its low five bits, so
        /// 1 &lt;&lt; 33 gives 2.
        /// </summary>
        private object AgainstByte(Int16 left, BinaryOperationType operation, Byte right)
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
        /// Int16 with Int16 also promotes to int, so -32768 - 1 returns int -32769 instead of
        /// wrapping. Divide rounds toward zero, so -7 / 2 is -3, and -7 % 2 is -1.
        /// </summary>
        private object AgainstInt16(Int16 left, BinaryOperationType operation, Int16 right)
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
        /// The Int32 right side keeps the int type, so int arithmetic can overflow here: 2 *
        /// Int32.MaxValue wraps when unchecked or throws when checked. Shift counts come from the
        /// Int32 and are masked, so a count of -1 shifts by 31.
        /// </summary>
        private object AgainstInt32(Int16 left, BinaryOperationType operation, Int32 right)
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
        /// Both sides promote to long. There are no shift cases, so LeftShift and RightShift reach
        /// the CannotPerform throw. Bitwise operations act on the sign-extended value, so Int16 -1
        /// &amp; Int64 255 gives 255L.
        /// </summary>
        private object AgainstInt64(Int16 left, BinaryOperationType operation, Int64 right)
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
        /// left converts exactly to decimal. Only arithmetic and comparison cases exist, so bitwise
        /// and shift operations throw CannotPerform, and dividing by a zero decimal throws
        /// DivideByZeroException.
        /// </summary>
        private object AgainstDecimal(Int16 left, BinaryOperationType operation, Decimal right)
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
        /// left becomes float. Division by 0f gives infinity or NaN instead of throwing, so 5 / 0f
        /// returns positive infinity, and every comparison with NaN except NotEquals is false.
        /// </summary>
        private object AgainstSingle(Int16 left, BinaryOperationType operation, Single right)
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
        /// Works like the Single case but in double. Remainder follows floating-point rules, so 7 %
        /// 2.5 gives 2.
        /// </summary>
        private object AgainstDouble(Int16 left, BinaryOperationType operation, Double right)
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
        /// Both operands promote to int, and the SByte is sign-extended before bitwise operations,
        /// so Int16 255 &amp; SByte -1 gives 255. A negative shift count is masked, so -1 acts as a
        /// shift of 31.
        /// </summary>
        private object AgainstSByte(Int16 left, BinaryOperationType operation, SByte right)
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
        /// Both operands promote to int, so signed and unsigned values compare by value: Int16 -1
        /// &lt; UInt16 65535 is true, and -1 + 65535 is int 65534.
        /// </summary>
        private object AgainstUInt16(Int16 left, BinaryOperationType operation, UInt16 right)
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
        /// Int16 with UInt32 promotes both to long, so -1 - 4294967295 gives long -4294967296
        /// without wrapping. No shift cases exist, so those operations throw CannotPerform.
        /// </summary>
        private object AgainstUInt32(Int16 left, BinaryOperationType operation, UInt32 right)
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
