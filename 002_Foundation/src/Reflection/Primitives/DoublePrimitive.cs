/*
 * Converts, parses and applies binary operators for double values through the overrides of
 * PrimitiveCast. TryExplicitCast turns a boxed double into another primitive chosen by TypeCode.
 * TryImplicitCast turns a supported primitive or string into a boxed double. Both hand anything
 * unmatched or failing to the base class. Every Parse and TryParse overload treats null or
 * whitespace-only text as 0.0, and turns an optional format string into NumberStyles through
 * DynamicCast.GetNumberStyle. PerformOperation picks a private Against helper by the runtime type
 * of the right operand, so each arithmetic result is a double and each comparison result is a
 * bool.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Globalization;

namespace Foundation.Reflection.Primitives
{
    /// <summary>
    /// Represents a double primitive type.
    /// </summary>
    public class DoublePrimitive : PrimitiveCast
    {
        /// <summary>
        /// Static and read-only, so every instance returns the same Type object from TypeInfo
        /// without a new typeof lookup.
        /// </summary>
        private static readonly System.Type _primitiveType = typeof(double);

        /// <summary>
        /// Gets the type of the literal.
        /// </summary>
        public override System.Type TypeInfo
        {
            get { return _primitiveType; }
        }

        /// <summary>
        /// Gets if the type is parsable from a string.
        /// </summary>
        public override bool IsParsable
        {
            // Always true, so callers may route strings of this type to the Parse and TryParse
            // overloads below.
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
            // The unbox on the next line throws InvalidCastException unless value is a boxed
            // double; a boxed int 5, for example, cannot be unboxed as double. The empty catch
            // swallows that and any conversion failure, so control reaches the base-class fallback
            // instead of leaving the method with an exception.
            try
            {
                double current = (double)value;
                switch ( System.Type.GetTypeCode(resultType) )
                {
                    case TypeCode.String:
                        // double.ToString() formats with the current culture, so 1.5 can come out
                        // as "1,5" under a culture that uses a comma as decimal separator.
                        result = current.ToString();
                        return true;
                    case TypeCode.Byte:
                        // Casting a double to an integral type drops the fraction toward zero, so
                        // 3.9 gives 3 and -3.9 gives -3; whether an out-of-range value throws
                        // depends on the checked or unchecked context the project compiles with.
                        result = (Byte)current;
                        return true;
                    case TypeCode.Int16:
                        result = (Int16)current;
                        return true;
                    case TypeCode.Int32:
                        result = (Int32)current;
                        return true;
                    case TypeCode.Int64:
                        result = (Int64)current;
                        return true;
                    case TypeCode.UInt16:
                        result = (UInt16)current;
                        return true;
                    case TypeCode.UInt32:
                        result = (UInt32)current;
                        return true;
                    case TypeCode.UInt64:
                        result = (UInt64)current;
                        return true;
                    case TypeCode.SByte:
                        result = (SByte)current;
                        return true;
                    case TypeCode.Decimal:
                        // The decimal conversion throws OverflowException for NaN, infinities or
                        // magnitudes beyond decimal's range; the catch below then sends the call
                        // to the base class.
                        result = (Decimal)current;
                        return true;
                    case TypeCode.Single:
                        // Narrowing to float rounds to the nearest float, and a double beyond
                        // float's range becomes an infinity.
                        result = (Single)current;
                        return true;
                    case TypeCode.Double:
                        result = (Double)current;
                        return true;
                }
            }
            catch
            {
            }
            result = 0.0;

            // Reached when the target TypeCode matches no case above (Boolean, DateTime, Object
            // and so on) or when a cast threw; the base class decides the result and the return
            // value.
            return base.TryExplicitCast(value, resultType, out result);
        }

        /// <summary>
        /// Casts the value to the system type.
        /// </summary>
        /// <param name="value">The value to cast.</param>
        /// <param name="result">The resulting type.</param>
        /// <returns>The cast value.</returns>
        public override bool TryImplicitCast(object value, out object result)
        {
            // A null value makes value.GetType() throw a NullReferenceException; the catch turns
            // that into the base-class fallback.
            try
            {
                // Assigning through this double variable forces each integral or float value to
                // widen to double before it is boxed. Without it, result would hold a boxed byte
                // or int rather than a double; for example, byte 7 becomes boxed 7.0 here.
                double converted = 0.0;
                switch ( System.Type.GetTypeCode(value.GetType()) )
                {
                    case TypeCode.String:
                        // Unlike Parse(string), this path does not map blank text to 0.0: an empty
                        // or non-numeric string such as "abc" makes double.Parse throw
                        // FormatException, which the catch routes to the base class. Parsing uses
                        // the current culture.
                        result = double.Parse((String)value);
                        return true;
                    case TypeCode.Byte:
                        result = (converted = (Byte)value);
                        return true;
                    case TypeCode.Int16:
                        result = (converted = (Int16)value);
                        return true;
                    case TypeCode.Int32:
                        result = (converted = (Int32)value);
                        return true;
                    case TypeCode.Int64:
                        // Int64 values above 2^53 in magnitude lose precision on widening;
                        // 9007199254740993 becomes 9007199254740992.0.
                        result = (converted = (Int64)value);
                        return true;
                    case TypeCode.UInt16:
                        result = (converted = (UInt16)value);
                        return true;
                    case TypeCode.UInt32:
                        result = (converted = (UInt32)value);
                        return true;
                    case TypeCode.UInt64:
                        // UInt64 widening rounds the same way as Int64, and the largest values
                        // become about 1.8E19 with their low digits lost.
                        result = (converted = (UInt64)value);
                        return true;
                    case TypeCode.SByte:
                        result = (converted = (SByte)value);
                        return true;
                    case TypeCode.Single:
                        // Float widening is exact but shows the float's binary value: 0.1f becomes
                        // 0.100000001490116.
                        result = (converted = (Single)value);
                        return true;
                    case TypeCode.Double:
                        // An input already of type double is unboxed and boxed again unchanged. A
                        // Decimal input matches no case in this switch and goes to the base class.
                        result = (Double)value;
                        return true;
                }
            }
            catch
            {
            }
            result = 0.0;

            // Reached for any input type not listed above or when a conversion threw; the base
            // class supplies the result.
            return base.TryImplicitCast(value, out result);
        }


        /// <summary>
        /// Parses the value as a Double.
        /// </summary>
        /// <param name="value">The value to parse.</param>
        /// <returns>Returns the parsed value.</returns>
        public override Object Parse(string value)
        {
            // Null, empty or whitespace-only text gives 0.0 instead of throwing. Other text is
            // parsed with the current culture and the default float styles, so "1e3" gives 1000.0,
            // and text that is not a number throws FormatException.
            if ( string.IsNullOrWhiteSpace(value) ) return 0.0;
            return double.Parse(value);
        }

        /// <summary>
        /// Parses the value as a Double.
        /// </summary>
        /// <param name="value">The value to parse.</param>
        /// <param name="format">The format to use when parsing.</param>
        /// <returns>Returns the parsed value.</returns>
        /// <exception cref="FormatException">If the format cannot provide a NumberStyle,
        /// or the value does not match the format.</exception>
        public override object Parse(string value, string format)
        {
            if ( string.IsNullOrWhiteSpace(value) ) return 0.0;
            // A null result means the format string gave no NumberStyles and the plain
            // culture-default parse is used. Otherwise the returned styles decide which signs,
            // separators and exponents the text may contain.
            NumberStyles? style = DynamicCast.GetNumberStyle(format);

            if ( style == null )
                return double.Parse(value);
            // This overload pairs the chosen styles with the current culture's separators.
            return double.Parse(value, style.Value);
        }

        /// <summary>
        /// Parses the value as a Double.
        /// </summary>
        /// <param name="value">The value to parse.</param>
        /// <param name="provider">How to parse the value.</param>
        /// <returns>Returns the value.</returns>
        /// <exception cref="FormatException">Will occur when the value does not match
        /// the expected form for the provider.</exception>
        public override object Parse(string value, IFormatProvider provider)
        {
            if ( string.IsNullOrWhiteSpace(value) ) return 0.0;
            // The provider supplies the separators; with a German CultureInfo, for example, "1,5"
            // parses as 1.5, while the same text under the invariant culture reads the comma as a
            // thousands separator and gives 15.0.
            return double.Parse(value, provider);
        }

        /// <summary>
        /// Parses the value as a Double.
        /// </summary>
        /// <param name="value">The value to parse.</param>
        /// <param name="format">The format to use to create the provider.</param>
        /// <param name="provider">How to parse the value.</param>
        /// <returns>Returns the value.</returns>
        /// <exception cref="FormatException">Will occur when the value does not match the 
        /// expected form for the provider generated by the format.</exception>
        /// <seealso cref="DynamicCast.GetNumberStyle" />
        public override object Parse(string value, string format, IFormatProvider provider)
        {
            if ( string.IsNullOrWhiteSpace(value) ) return 0.0;
            // Both the format and the provider may be absent, so the branches below choose among
            // three double.Parse overloads.
            NumberStyles? style = DynamicCast.GetNumberStyle(format);

            if ( style == null )
            {
                // Without styles or a provider this is the same as the single-argument Parse
                // above.
                if ( provider == null )
                    return double.Parse(value);
                return double.Parse(value, provider);
            }
            // Styles from the format together with the provider; double.Parse treats a null
            // provider as the current culture here.
            return double.Parse(value, style.Value, provider);
        }

        /// <summary>
        /// Tries to parse the value into an object.
        /// </summary>
        /// <param name="value">The value to parse.</param>
        /// <param name="result">The resulting object.</param>
        /// <remarks>The resulting object should be the native type for the literal.</remarks>
        public override bool TryParse(string value, out Object result)
        {
            // Blank input counts as success with 0.0, which matches the Parse overloads, so
            // TryParse never reports failure for null or whitespace-only text.
            if ( string.IsNullOrWhiteSpace(value) )
            {
                result = 0.0;
                return true;
            }
            double converted;
            // double.TryParse without styles or a provider uses the current culture and the
            // default float styles, so it accepts the same text as double.Parse(string).
            if ( double.TryParse(value, out converted) )
            {
                result = converted;
                return true;
            }
            // On failure the result is null, not 0.0, so callers must check the return value
            // before unboxing the result.
            result = null;
            return false;
        }

        /// <summary>
        /// Tries to parse the value into an object.
        /// </summary>
        /// <param name="value">The value to parse.</param>
        /// <param name="format">The format to use to a provider.</param>
        /// <param name="result">The resulting object.</param>
        /// <remarks>The resulting object should be the native type for the literal.</remarks>
        /// <seealso cref="DynamicCast.GetNumberStyle" />
        public override bool TryParse(string value, string format, out object result)
        {
            // Delegates with a null provider; the four-argument overload handles blank input, the
            // format lookup and failure.
            return TryParse(value, format, null, out result);
        }

        /// <summary>
        /// Tries to parse the value into an object.
        /// </summary>
        /// <param name="value">The value to parse.</param>
        /// <param name="provider">The format provider to use.</param>
        /// <param name="result">The resulting object.</param>
        /// <remarks>The resulting object should be the native type for the literal.</remarks>
        public override bool TryParse(string value, IFormatProvider provider, out object result)
        {
            // Delegates with a null format, so the styles used are whatever
            // DynamicCast.GetNumberStyle returns for null.
            return TryParse(value, null, provider, out result);
        }

        /// <summary>
        /// Tries to parse the value into an object.
        /// </summary>
        /// <param name="value">The value to parse.</param>
        /// <param name="format">The format to use to make a provider.</param>
        /// <param name="provider">The format provider to use.</param>
        /// <param name="result">The resulting object.</param>
        /// <remarks>The resulting object should be the native type for the literal.</remarks>
        /// <seealso cref="DynamicCast.GetNumberStyle" />
        public override bool TryParse(string value, string format, IFormatProvider provider, out object result)
        {
            // Handled before the format lookup, so blank input succeeds with 0.0 whatever the
            // format string is.
            if ( string.IsNullOrWhiteSpace(value) )
            {
                result = 0.0;
                return true;
            }
            NumberStyles? style = DynamicCast.GetNumberStyle(format);
            double converted;

            // With no styles from the format, the provider decides the path; with styles, the else
            // branch below parses with those styles and the provider, where a null provider means
            // the current culture.
            if ( style == null )
            {
                // Neither styles nor provider: the two-argument TryParse gives the culture-default
                // result.
                if ( provider == null )
                    return TryParse(value, out result);

                // Float with AllowThousands matches double.TryParse's own default styles, so this
                // path differs from the one above only in the provider; under the invariant
                // culture, "1,234.5" gives 1234.5.
                if ( double.TryParse(value, NumberStyles.Float | NumberStyles.AllowThousands, provider, out converted) )
                {
                    result = converted;
                    return true;
                }
            }
            else if ( double.TryParse(value, style.Value, provider, out converted) )
            {
                result = converted;
                return true;
            }
            // Reached when the styled parse fails or when the provider parse fails; as in the
            // simpler overload, the result is null.
            result = null;
            return false;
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
            // Checked before left is unboxed, so a string right operand goes to StringPrimitive
            // even if left is not a double. The arguments are passed with the string first.
            if ( right is String )
                return new StringPrimitive().PerformOperationInverted(right, operation, left);

            // This unbox is not guarded: if left is not a boxed double (a boxed float, for
            // example), InvalidCastException leaves the method. Callers must pass a double on the
            // left.
            double doubleLeft = (double)left;

            // Each check matches the exact boxed type of right and sends it to the helper for that
            // type. A null right matches none of them and goes on to TryOpenCast.
            if ( right is Byte )
                return AgainstByte(doubleLeft, operation, (byte)right);

            if ( right is Int16 )
                return AgainstInt16(doubleLeft, operation, (Int16)right);

            if ( right is Int32 )
                return AgainstInt32(doubleLeft, operation, (int)right);

            if ( right is Int64 )
                return AgainstInt64(doubleLeft, operation, (Int64)right);
            
            if ( right is Single )
                return AgainstSingle(doubleLeft, operation, (Single)right);

            if ( right is Double )
                return AgainstDouble(doubleLeft, operation, (Double)right);

            if ( right is SByte )
                return AgainstSByte(doubleLeft, operation, (SByte)right);

            if ( right is UInt16 )
                return AgainstUInt16(doubleLeft, operation, (UInt16)right);

            if ( right is UInt32 )
                return AgainstUInt32(doubleLeft, operation, (UInt32)right);

            if ( right is UInt64 )
                return AgainstUInt64(doubleLeft, operation, (UInt64)right);

            object converted;

            // Decimal and every other type not tested above get one chance to become a double
            // through DynamicCast.TryOpenCast. On success the double helper runs on the converted
            // value.
            if ( DynamicCast.TryOpenCast(right, typeof(Double), out converted) )
                return AgainstDouble(doubleLeft, operation, (Double)converted);

            // The operands are passed as given, so the exception reports the original boxed left
            // and right.
            throw DynamicOperation.CannotPerform(left, operation, right);
        }

        /// <summary>
        /// Each Against helper widens right to double inside every expression, so arithmetic cases
        /// return a boxed double and comparison cases return a boxed bool; 7.0 divided by byte 2
        /// gives 3.5, not 3.
        /// </summary>
        private object AgainstByte(double left, BinaryOperationType operation, byte right)
        {
            switch ( operation )
            {
                case BinaryOperationType.Add:
                    return left + right;
                case BinaryOperationType.Subtract:
                    return left - right;
                case BinaryOperationType.Multiply:
                    return left * right;
                case BinaryOperationType.Divide:
                    // Floating division never throws on a zero divisor: 7.0 / 0 gives
                    // PositiveInfinity and 0.0 / 0 gives NaN.
                    return left / right;
                case BinaryOperationType.Remainder:
                    // The remainder takes the sign of left: 7.5 % 2 gives 1.5, and -7.5 % 2 gives
                    // -1.5.
                    return left % right;
                case BinaryOperationType.LessThan:
                    return left < right;
                case BinaryOperationType.LessThanOrEqual:
                    return left <= right;
                case BinaryOperationType.GreaterThan:
                    return left > right;
                case BinaryOperationType.GreaterThanOrEqual:
                    return left >= right;
                case BinaryOperationType.Equals:
                    return left == right;
                case BinaryOperationType.NotEquals:
                    return left != right;
            }
            // Any BinaryOperationType outside the eleven cases above ends here. Unlike the call in
            // PerformOperation, this one reports the unboxed double and the typed right value.
            throw DynamicOperation.CannotPerform(left, operation, right);
        }

        /// <summary>
        /// Negative Int16 values keep their sign when widened: 2.0 - (short)-3 gives 5.0.
        /// </summary>
        private object AgainstInt16(double left, BinaryOperationType operation, Int16 right)
        {
            switch ( operation )
            {
                case BinaryOperationType.Add:
                    return left + right;
                case BinaryOperationType.Subtract:
                    return left - right;
                case BinaryOperationType.Multiply:
                    return left * right;
                case BinaryOperationType.Divide:
                    return left / right;
                case BinaryOperationType.Remainder:
                    return left % right;
                case BinaryOperationType.LessThan:
                    return left < right;
                case BinaryOperationType.LessThanOrEqual:
                    return left <= right;
                case BinaryOperationType.GreaterThan:
                    return left > right;
                case BinaryOperationType.GreaterThanOrEqual:
                    return left >= right;
                case BinaryOperationType.Equals:
                    return left == right;
                case BinaryOperationType.NotEquals:
                    return left != right;
            }
            throw DynamicOperation.CannotPerform(left, operation, right);
        }

        /// <summary>
        /// Every Int32 fits exactly in a double, so these results carry only the rounding of the
        /// double arithmetic itself.
        /// </summary>
        private object AgainstInt32(double left, BinaryOperationType operation, int right)
        {
            switch ( operation )
            {
                case BinaryOperationType.Add:
                    return left + right;
                case BinaryOperationType.Subtract:
                    return left - right;
                case BinaryOperationType.Multiply:
                    return left * right;
                case BinaryOperationType.Divide:
                    return left / right;
                case BinaryOperationType.Remainder:
                    return left % right;
                case BinaryOperationType.LessThan:
                    return left < right;
                case BinaryOperationType.LessThanOrEqual:
                    return left <= right;
                case BinaryOperationType.GreaterThan:
                    return left > right;
                case BinaryOperationType.GreaterThanOrEqual:
                    return left >= right;
                case BinaryOperationType.Equals:
                    return left == right;
                case BinaryOperationType.NotEquals:
                    return left != right;
            }
            throw DynamicOperation.CannotPerform(left, operation, right);
        }

        /// <summary>
        /// Int64 operands above 2^53 in magnitude are rounded when widened before the operation, so
        /// the result can differ from exact integer arithmetic.
        /// </summary>
        private object AgainstInt64(double left, BinaryOperationType operation, Int64 right)
        {
            switch ( operation )
            {
                case BinaryOperationType.Add:
                    return left + right;
                case BinaryOperationType.Subtract:
                    return left - right;
                case BinaryOperationType.Multiply:
                    // Multiplying large values does not throw; a product beyond double's range
                    // becomes an infinity.
                    return left * right;
                case BinaryOperationType.Divide:
                    return left / right;
                case BinaryOperationType.Remainder:
                    return left % right;
                case BinaryOperationType.LessThan:
                    return left < right;
                case BinaryOperationType.LessThanOrEqual:
                    return left <= right;
                case BinaryOperationType.GreaterThan:
                    return left > right;
                case BinaryOperationType.GreaterThanOrEqual:
                    return left >= right;
                case BinaryOperationType.Equals:
                    return left == right;
                case BinaryOperationType.NotEquals:
                    return left != right;
            }
            throw DynamicOperation.CannotPerform(left, operation, right);
        }

        /// <summary>
        /// The float is widened to double first, so the result shows the float's binary value: 1.0
        /// + 0.1f gives 1.100000001490116, not 1.1.
        /// </summary>
        private object AgainstSingle(double left, BinaryOperationType operation, Single right)
        {
            switch ( operation )
            {
                case BinaryOperationType.Add:
                    return left + right;
                case BinaryOperationType.Subtract:
                    return left - right;
                case BinaryOperationType.Multiply:
                    return left * right;
                case BinaryOperationType.Divide:
                    return left / right;
                case BinaryOperationType.Remainder:
                    return left % right;
                case BinaryOperationType.LessThan:
                    return left < right;
                case BinaryOperationType.LessThanOrEqual:
                    return left <= right;
                case BinaryOperationType.GreaterThan:
                    return left > right;
                case BinaryOperationType.GreaterThanOrEqual:
                    return left >= right;
                case BinaryOperationType.Equals:
                    // For the same reason, a double 0.1 compared with 0.1f is not equal, because
                    // the widened float is 0.100000001490116.
                    return left == right;
                case BinaryOperationType.NotEquals:
                    return left != right;
            }
            throw DynamicOperation.CannotPerform(left, operation, right);
        }

        /// <summary>
        /// Reached both for a boxed double on the right and for any value that
        /// DynamicCast.TryOpenCast could convert to double.
        /// </summary>
        private object AgainstDouble(double left, BinaryOperationType operation, Double right)
        {
            switch ( operation )
            {
                case BinaryOperationType.Add:
                    return left + right;
                case BinaryOperationType.Subtract:
                    return left - right;
                case BinaryOperationType.Multiply:
                    return left * right;
                case BinaryOperationType.Divide:
                    return left / right;
                case BinaryOperationType.Remainder:
                    return left % right;
                case BinaryOperationType.LessThan:
                    return left < right;
                case BinaryOperationType.LessThanOrEqual:
                    return left <= right;
                case BinaryOperationType.GreaterThan:
                    return left > right;
                case BinaryOperationType.GreaterThanOrEqual:
                    return left >= right;
                case BinaryOperationType.Equals:
                    // NaN is never equal to anything, itself included, so Equals returns false and
                    // NotEquals returns true whenever either side is NaN.
                    return left == right;
                case BinaryOperationType.NotEquals:
                    return left != right;
            }
            throw DynamicOperation.CannotPerform(left, operation, right);
        }

        /// <summary>
        /// Negative SByte values widen with their sign kept: 10.0 % (sbyte)-3 gives 1.0, since the
        /// sign follows left.
        /// </summary>
        private object AgainstSByte(double left, BinaryOperationType operation, SByte right)
        {
            switch ( operation )
            {
                case BinaryOperationType.Add:
                    return left + right;
                case BinaryOperationType.Subtract:
                    return left - right;
                case BinaryOperationType.Multiply:
                    return left * right;
                case BinaryOperationType.Divide:
                    return left / right;
                case BinaryOperationType.Remainder:
                    return left % right;
                case BinaryOperationType.LessThan:
                    return left < right;
                case BinaryOperationType.LessThanOrEqual:
                    return left <= right;
                case BinaryOperationType.GreaterThan:
                    return left > right;
                case BinaryOperationType.GreaterThanOrEqual:
                    return left >= right;
                case BinaryOperationType.Equals:
                    return left == right;
                case BinaryOperationType.NotEquals:
                    return left != right;
            }
            throw DynamicOperation.CannotPerform(left, operation, right);
        }

        /// <summary>
        /// Every UInt16 value is exact as a double, so comparisons here are exact.
        /// </summary>
        private object AgainstUInt16(double left, BinaryOperationType operation, UInt16 right)
        {
            switch ( operation )
            {
                case BinaryOperationType.Add:
                    return left + right;
                case BinaryOperationType.Subtract:
                    return left - right;
                case BinaryOperationType.Multiply:
                    return left * right;
                case BinaryOperationType.Divide:
                    return left / right;
                case BinaryOperationType.Remainder:
                    return left % right;
                case BinaryOperationType.LessThan:
                    return left < right;
                case BinaryOperationType.LessThanOrEqual:
                    return left <= right;
                case BinaryOperationType.GreaterThan:
                    return left > right;
                case BinaryOperationType.GreaterThanOrEqual:
                    return left >= right;
                case BinaryOperationType.Equals:
                    return left == right;
                case BinaryOperationType.NotEquals:
                    return left != right;
            }
            throw DynamicOperation.CannotPerform(left, operation, right);
        }

        /// <summary>
        /// Every UInt32 value, up to 4294967295, is also exact as a double.
        /// </summary>
        private object AgainstUInt32(double left, BinaryOperationType operation, UInt32 right)
        {
            switch ( operation )
            {
                case BinaryOperationType.Add:
                    return left + right;
                case BinaryOperationType.Subtract:
                    return left - right;
                case BinaryOperationType.Multiply:
                    return left * right;
                case BinaryOperationType.Divide:
                    return left / right;
                case BinaryOperationType.Remainder:
                    return left % right;
                case BinaryOperationType.LessThan:
                    return left < right;
                case BinaryOperationType.LessThanOrEqual:
                    return left <= right;
                case BinaryOperationType.GreaterThan:
                    return left > right;
                case BinaryOperationType.GreaterThanOrEqual:
                    return left >= right;
                case BinaryOperationType.Equals:
                    return left == right;
                case BinaryOperationType.NotEquals:
                    return left != right;
            }
            throw DynamicOperation.CannotPerform(left, operation, right);
        }

        /// <summary>
        /// UInt64 operands above 2^53 are rounded when widened; 9007199254740993 becomes
        /// 9007199254740992.0.
        /// </summary>
        private object AgainstUInt64(double left, BinaryOperationType operation, UInt64 right)
        {
            switch ( operation )
            {
                case BinaryOperationType.Add:
                    return left + right;
                case BinaryOperationType.Subtract:
                    return left - right;
                case BinaryOperationType.Multiply:
                    return left * right;
                case BinaryOperationType.Divide:
                    return left / right;
                case BinaryOperationType.Remainder:
                    return left % right;
                case BinaryOperationType.LessThan:
                    return left < right;
                case BinaryOperationType.LessThanOrEqual:
                    return left <= right;
                case BinaryOperationType.GreaterThan:
                    return left > right;
                case BinaryOperationType.GreaterThanOrEqual:
                    return left >= right;
                case BinaryOperationType.Equals:
                    // Because of that rounding, 9007199254740992.0 compared with UInt64
                    // 9007199254740993 returns true for Equals.
                    return left == right;
                case BinaryOperationType.NotEquals:
                    return left != right;
            }
            throw DynamicOperation.CannotPerform(left, operation, right);
        }

    }
}
