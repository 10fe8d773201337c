/*
 * Converts, parses and does arithmetic on boxed Int32 values for a dynamic type system built on
 * PrimitiveCast. Cast requests are looked up by an identifier code for the type; any input or
 * target not handled here, or any cast that throws, is passed to the base class. The Parse and
 * TryParse overloads turn an optional format string into NumberStyles through
 * DynamicCast.GetNumberStyle before calling the Int32 parsers. PerformOperation unboxes the left
 * operand as Int32, picks a typed helper from the runtime type of the right operand, and boxes
 * whatever type C# binary numeric promotion gives that helper.
 */
using System;
using System.Reflection;
using System.Globalization;

namespace Enterprise.Reflection
{
    public class Int32Primitive : PrimitiveCast
    {
        // --------------------------------------------------------------------
        #region Fields
        private Type _baseType = typeof(Int32);
        private TypeInfo _typeInfo = typeof(Int32).GetTypeInfo();
        #endregion

        // --------------------------------------------------------------------
        #region Properties
        public override Type TypeBase
        {
            get { return _baseType; }
        }

        public override TypeInfo TypeDetail
        {
            get { return _typeInfo; }
        }

        /// <summary>
        /// Reports true unconditionally, matching the Parse and TryParse overrides in this class,
        /// which all go to Int32.Parse or Int32.TryParse.
        /// </summary>
        public override bool IsParsable
        {
            get { return true; }
        }
        #endregion

        // --------------------------------------------------------------------
        #region Methods
        
        // ..................................
        // casting
        public override bool TryExplicitCast(object value, Type resultType, out object result)
        {
            // Unboxing to Int32 requires the boxed value to be exactly an Int32, so a boxed Int64
            // or a null value throws here; the empty catch turns that into a call to the base
            // implementation.
            try
            {
                Int32 val = (Int32)value;
                // The switch chooses the target from resultType's identifier code; a code not
                // listed leaves the try block through the default branch and reaches the base
                // call.
                switch (OpenIdentifier.GetIdentifierCode(resultType))
                {
                    case IdentifierType.String:
                        // Int32.ToString() with no arguments formats with the current culture, so
                        // for example -5 becomes "-5" using that culture's negative sign.
                        result = val.ToString();
                        return true;

                    case IdentifierType.Byte:
                        // Byte, Int16, UInt16, UInt32, UInt64 and SByte are narrower than Int32 or
                        // unsigned, so these branches can change the value when it is out of the
                        // target's range, or throw if the project compiles with overflow checking;
                        // a throw would be caught below.
                        result = (Byte)val;
                        return true;

                    case IdentifierType.Int16:
                        result = (Int16)val;
                        return true;

                    case IdentifierType.Int32:
                        result = (Int32)val;
                        return true;

                    case IdentifierType.Int64:
                        // Int64, Decimal and Double hold every Int32 value exactly, so these
                        // branches keep the number unchanged.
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

                    case IdentifierType.Decimal:
                        result = (Decimal)val;
                        return true;

                    case IdentifierType.Single:
                        // Single has a 24-bit significand, so values above 16777216 in magnitude
                        // can round, for example 16777217 becomes 16777216f.
                        result = (Single)val;
                        return true;

                    case IdentifierType.Double:
                        result = (Double)val;
                        return true;

                    default: 
                        break;
                }
            }
            catch { }

            // The out parameter must be assigned on every path before the base call, which then
            // sets the final result and return value.
            result = (Int32)0;
            return base.TryExplicitCast(value, resultType, out result);
        }

        public override bool TryImplicitCast(object value, out object result)
        {
            // Any exception in the block below, including the NullReferenceException from calling
            // GetType on a null value, is swallowed and the base implementation gets the value
            // instead.
            try
            {
                Int32 val = 0;
                // Only Byte, Int16, Int32, UInt16, SByte and String are accepted here; the numeric
                // ones all fit in Int32 without loss, so each cast keeps the value, for example
                // (Byte)200 gives 200 and (SByte)-3 gives -3.
                switch (OpenIdentifier.GetIdentifierCode(value.GetType()))
                {
                    case IdentifierType.Byte:
                        Byte bvalue = (Byte)value;
                        val = (Int32)bvalue;
                        result = (Int32)bvalue;
                        return true;

                    case IdentifierType.Int16:
                        Int16 i2value = (Int16)value;
                        val = (Int32)i2value;
                        result = (Int32)i2value;
                        return true;

                    case IdentifierType.Int32:
                        result = (Int32)value;
                        return true;

                    case IdentifierType.UInt16:
                        UInt16 u2value = (UInt16)value;
                        val = (Int32)u2value;
                        result = (Int32)u2value;
                        return true;

                    case IdentifierType.String:
                        // Int32.Parse uses NumberStyles.Integer and the current culture; a string
                        // like "12.5" or "3000000000" throws, the catch swallows it, and the base
                        // class tries the conversion.
                        result = (Int32.Parse((String)value));
                        return true;

                    case IdentifierType.SByte:
                        SByte s1value = (SByte)value;
                        val = (Int32)s1value;
                        result = (Int32)s1value;
                        return true;

                    default: 
                        break;
                }
            }
            catch { }

            // Reached when the source type is not listed above or a conversion threw; the base
            // call decides the result.
            result = (Int32)0;
            return base.TryImplicitCast(value, out result);
        }

        // ..................................
        // direct conversion

        public override object Parse(string value)
        {
            // Throws on null, badly formatted or out-of-range input instead of returning a failure
            // flag; TryParse is the non-throwing counterpart.
            return Int32.Parse(value);
        }

        public override object Parse(string value, string format)
        {
            // A null style from GetNumberStyle means the format string gave no style, so the plain
            // overload with NumberStyles.Integer is used.
            NumberStyles? numStyle = DynamicCast.GetNumberStyle(format);
            if (numStyle != null) return Int32.Parse(value, (NumberStyles)numStyle);

            return Int32.Parse(value);
        }

        public override object Parse(string value, IFormatProvider provider)
        {
            // The provider supplies culture data such as the negative sign, while the style stays
            // NumberStyles.Integer.
            return Int32.Parse(value, provider);
        }

        public override object Parse(string value, string format, IFormatProvider provider)
        {
            NumberStyles? numStyle = DynamicCast.GetNumberStyle(format);
            if (numStyle != null) return Int32.Parse(value, (NumberStyles)numStyle, provider);

            return Int32.Parse(value, provider);
        }

        public override bool TryParse(string value, out object result)
        {
            Int32 resultInt;
            // Example: " -42 " succeeds because NumberStyles.Integer allows surrounding white
            // space and a leading sign, giving a boxed -42; "2147483648" fails because it exceeds
            // Int32.MaxValue.
            if (Int32.TryParse(value, out resultInt))
            {
                result = resultInt;
                return true;
            }

            // On failure the result is null rather than a boxed zero, so callers cannot mistake a
            // failed parse for the value 0.
            result = null;
            return false;
        }
        public override bool TryParse(string value, string format, out object result)
        {
            // Delegates to the four-argument overload with a null provider, which Int32.TryParse
            // treats as the current culture.
            return TryParse(value, format, null, out result);
        }

        public override bool TryParse(string value, IFormatProvider provider, out object result)
        {
            // Delegates with a null format, so the style comes from whatever GetNumberStyle
            // returns for null, or NumberStyles.Integer if that is null.
            return TryParse(value, null, provider, out result);
        }

        public override bool TryParse(string value, string format, IFormatProvider provider, out object result)
        {
            NumberStyles? numStyle = DynamicCast.GetNumberStyle(format);
            Int32 resultInt;
            // Unlike the two-argument Parse with a format, this path always calls the style-taking
            // TryParse, substituting NumberStyles.Integer when the format yields no style.
            if (Int32.TryParse(value, numStyle ?? NumberStyles.Integer, provider, out resultInt))
            {
                result = resultInt;
                return true;
            }

            result = null;
            return false;
        }

        // --------------------------------------------------------------------
        // Math

        public override object PerformOperation(object left, BinaryOperationType operation, object right)
        {
            // A string on the right is handed to StringPrimitive with the operands swapped, so the
            // string side does the work and left stays the logical left operand.
            if (right is String)
                return new StringPrimitive().PerformOperationInverted(right, operation, left);

            // This unboxing is outside any try block, so a left operand that is not exactly a
            // boxed Int32 throws InvalidCastException to the caller.
            Int32 lpri = (Int32)left;
            if (right is Byte)
                return AgainstByte(lpri, operation, (Byte)right);

            if (right is Int16)
                return AgainstInt16(lpri, operation, (Int16)right);

            if (right is Int32)
                return AgainstInt32(lpri, operation, (Int32)right );

            if (right is Int64)
                return AgainstInt64(lpri, operation, (Int64)right);

            if (right is Decimal)
                return AgainstDecimal(lpri, operation, (Decimal)right);

            if (right is Single)
                return AgainstSingle(lpri, operation, (Single)right);

            if (right is Double)
                return AgainstDouble(lpri, operation, (Double)right);

            if (right is SByte)
                return AgainstSByte(lpri, operation, (SByte)right);

            if (right is UInt16)
                return AgainstUInt16(lpri, operation, (UInt16)right);

            if (right is UInt32)
                return AgainstUInt32(lpri, operation, (UInt32)right);
            
            // A right operand of any other type, for example UInt64 or a type with its own
            // conversion, is tried as an Int32 through DynamicCast, and on success the operation
            // runs as Int32 with Int32.
            Object r;
            if (DynamicCast.TryOpenCast(right, typeof(Int32), out r))
            {
                return AgainstInt32(lpri, operation, (Int32)r);
            }

            // Reached only when the right operand could be neither matched by type nor converted
            // to Int32.
            throw DynamicOperation.CannotPerform(left, operation, right);
        }

        private object AgainstByte(Int32 left, BinaryOperationType operation, Byte right)
        {
            switch (operation)
            {
                case BinaryOperationType.Add: return left + right;
                case BinaryOperationType.Subtract: return left - right;
                case BinaryOperationType.Multiply: return left * right;
                case BinaryOperationType.Divide: return left / right;
                case BinaryOperationType.Remainder: return left % right;
                // The byte is promoted to int, and C# masks an int shift count to its low five
                // bits, so a count of 33 shifts by 1.
                case BinaryOperationType.LeftShift: return left << right;
                case BinaryOperationType.RightShift: return left >> right;
                case BinaryOperationType.LessThan: return left < right;
                case BinaryOperationType.LessThanOrEqual: return left <= right;
                case BinaryOperationType.GreaterThan: return left > right;
                case BinaryOperationType.GreaterThanOrEqual: return left >= right;
                case BinaryOperationType.Equals: return left == right;
                case BinaryOperationType.NotEquals: return left != right;
                // Each case promotes the byte to int, so every arithmetic and bitwise result is a
                // boxed Int32 and every comparison is a boxed Boolean; integer Divide and
                // Remainder throw DivideByZeroException when right is 0.
                case BinaryOperationType.LogicalAnd: return left & right;
                case BinaryOperationType.LogicalExclusiveOr: return left ^ right;
                case BinaryOperationType.LogicalOr: return left | right;
            }

            throw DynamicOperation.CannotPerform(left, operation, right);
        }

        private object AgainstInt16(Int32 left, BinaryOperationType operation, Int16 right)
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
                // The Int16 is sign-extended to Int32 first, so right = -1 becomes all 32 bits set
                // and left | r is -1 whatever left is.
                case BinaryOperationType.LogicalOr: 
                    Int32 r = right;
                    return left | r;
            }

            throw DynamicOperation.CannotPerform(left, operation, right);
        }

        private object AgainstInt32(Int32 left, BinaryOperationType operation, Int32 right)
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

        private object AgainstInt64(Int32 left, BinaryOperationType operation, Int64 right)
        {
            switch (operation)
            {
                // Left is widened to Int64, so every result here is a boxed Int64 or Boolean, for
                // example Int32.MaxValue + 1L gives 2147483648 without wrapping.
                case BinaryOperationType.Add: return left + right;
                case BinaryOperationType.Subtract: return left - right;
                case BinaryOperationType.Multiply: return left * right;
                case BinaryOperationType.Divide: return left / right;
                case BinaryOperationType.Remainder: return left % right;
                // shift operators not overloaded in spec
                case BinaryOperationType.LessThan: return left < right;
                case BinaryOperationType.LessThanOrEqual: return left <= right;
                case BinaryOperationType.GreaterThan: return left > right;
                case BinaryOperationType.GreaterThanOrEqual: return left >= right;
                case BinaryOperationType.Equals: return left == right;
                case BinaryOperationType.NotEquals: return left != right;
                // For the bitwise operators left is sign-extended to 64 bits, so -1 & 0xFFL gives
                // 255.
                case BinaryOperationType.LogicalAnd: return left & right;
                case BinaryOperationType.LogicalExclusiveOr: return left ^ right;
                case BinaryOperationType.LogicalOr: return left | right;
            }

            throw DynamicOperation.CannotPerform(left, operation, right);
        }

        /// <summary>
        /// Int32 converts to Decimal exactly, so results are boxed Decimal, for example 7 / 2m
        /// gives 3.5m; division or remainder by zero throws DivideByZeroException.
        /// </summary>
        private object AgainstDecimal(Int32 left, BinaryOperationType operation, Decimal right)
        {
            switch (operation)
            {
                case BinaryOperationType.Add: return left + right;
                case BinaryOperationType.Subtract: return left - right;
                case BinaryOperationType.Multiply: return left * right;
                case BinaryOperationType.Divide: return left / right;
                case BinaryOperationType.Remainder: return left % right;
                // shift operators not overloaded in spec
                case BinaryOperationType.LessThan: return left < right;
                case BinaryOperationType.LessThanOrEqual: return left <= right;
                case BinaryOperationType.GreaterThan: return left > right;
                case BinaryOperationType.GreaterThanOrEqual: return left >= right;
                case BinaryOperationType.Equals: return left == right;
                case BinaryOperationType.NotEquals: return left != right;
                // logical not overloaded for decimal
            }

            throw DynamicOperation.CannotPerform(left, operation, right);
        }

        private object AgainstSingle(Int32 left, BinaryOperationType operation, Single right)
        {
            switch (operation)
            {
                // Left is converted to Single before the operation, so the result is a boxed
                // Single and large ints may round, as in the explicit cast above.
                case BinaryOperationType.Add: return left + right;
                case BinaryOperationType.Subtract: return left - right;
                case BinaryOperationType.Multiply: return left * right;
                // Floating division does not throw on zero: 1 / 0f gives positive infinity and 0 /
                // 0f gives NaN.
                case BinaryOperationType.Divide: return left / right;
                case BinaryOperationType.Remainder: return left % right;
                // shift operators not overloaded in spec
                case BinaryOperationType.LessThan: return left < right;
                case BinaryOperationType.LessThanOrEqual: return left <= right;
                case BinaryOperationType.GreaterThan: return left > right;
                case BinaryOperationType.GreaterThanOrEqual: return left >= right;
                case BinaryOperationType.Equals: return left == right;
                case BinaryOperationType.NotEquals: return left != right;
                // logical not overloaded for float
            }

            throw DynamicOperation.CannotPerform(left, operation, right);
        }

        private object AgainstDouble(Int32 left, BinaryOperationType operation, Double right)
        {
            switch (operation)
            {
                // Left converts to Double exactly, so results are boxed Double, for example 7 /
                // 2.0 gives 3.5.
                case BinaryOperationType.Add: return left + right;
                case BinaryOperationType.Subtract: return left - right;
                case BinaryOperationType.Multiply: return left * right;
                // As with Single, division by 0.0 yields infinity or NaN instead of an exception.
                case BinaryOperationType.Divide: return left / right;
                case BinaryOperationType.Remainder: return left % right;
                // shift operators not overloaded in spec
                case BinaryOperationType.LessThan: return left < right;
                case BinaryOperationType.LessThanOrEqual: return left <= right;
                case BinaryOperationType.GreaterThan: return left > right;
                case BinaryOperationType.GreaterThanOrEqual: return left >= right;
                case BinaryOperationType.Equals: return left == right;
                case BinaryOperationType.NotEquals: return left != right;
                // logical not overloaded for double
            }

            throw DynamicOperation.CannotPerform(left, operation, right);
        }

        private object AgainstSByte(Int32 left, BinaryOperationType operation, SByte right)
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
                // The SByte is sign-extended into an Int32 local before the OR, so right = -128
                // contributes the bits of 0xFFFFFF80.
                case BinaryOperationType.LogicalOr:
                    Int32 r = right;
                    return left | r;
            }

            throw DynamicOperation.CannotPerform(left, operation, right);
        }

        private object AgainstUInt16(Int32 left, BinaryOperationType operation, UInt16 right)
        {
            switch (operation)
            {
                // The UInt16 is zero-extended to int, so results are boxed Int32 and, for example,
                // 10 - (ushort)65535 gives -65525.
                case BinaryOperationType.Add: return left + right;
                case BinaryOperationType.Subtract: return left - right;
                case BinaryOperationType.Multiply: return left * right;
                case BinaryOperationType.Divide: return left / right;
                case BinaryOperationType.Remainder: return left % right;
                // Shift counts are taken from the low five bits, so a UInt16 count of 32 leaves
                // left unchanged.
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

        private object AgainstUInt32(Int32 left, BinaryOperationType operation, UInt32 right)
        {
            switch (operation)
            {
                // Int32 mixed with UInt32 promotes both to Int64, so every result here is a boxed
                // Int64 or Boolean, for example -1 + 4000000000u gives 3999999999.
                case BinaryOperationType.Add: return left + right;
                case BinaryOperationType.Subtract: return left - right;

                // The largest product, 2147483647 times 4294967295, is about 9.2e18 and the most
                // negative, -2147483648 times 4294967295, is also inside Int64's range, so
                // Multiply cannot wrap.
                case BinaryOperationType.Multiply:
                    // remember that we're multiplying out, so don't overflow
                    return left * right;

                case BinaryOperationType.Divide: return left / right;
                case BinaryOperationType.Remainder: return left % right;
                // shift operators not overloaded in spec
                case BinaryOperationType.LessThan: return left < right;
                case BinaryOperationType.LessThanOrEqual: return left <= right;
                case BinaryOperationType.GreaterThan: return left > right;
                case BinaryOperationType.GreaterThanOrEqual: return left >= right;
                case BinaryOperationType.Equals: return left == right;
                case BinaryOperationType.NotEquals: return left != right;
                // Left is sign-extended to 64 bits while right is zero-extended, so -1 &
                // 0xFFFFFFFFu gives 4294967295 rather than -1.
                case BinaryOperationType.LogicalAnd: return left & right;
                case BinaryOperationType.LogicalExclusiveOr: return left ^ right;
                case BinaryOperationType.LogicalOr: return left | right;
            }

            // Shift operations and any other operation not listed above end here.
            throw DynamicOperation.CannotPerform(left, operation, right);
        }
        #endregion
    }
}
