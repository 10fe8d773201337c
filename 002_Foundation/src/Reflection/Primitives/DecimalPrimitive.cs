/*
 * Lets decimal take part in a shared primitive conversion layer. It converts a boxed decimal to
 * other primitive types or a string, turns other primitives and strings into a decimal, parses
 * text with an optional format and provider, and evaluates arithmetic and comparison operators
 * with a decimal on the left. Casts that the local switch does not cover, or that throw, fall
 * through to the PrimitiveCast base. Every parse path first trims the text and drops a trailing
 * percent sign, then treats blank input as zero. Static helpers trim decimal places and convert a
 * decimal to and from a 16-byte big-endian form.
 */
using System;
using System.Globalization;
using System.Net;

namespace Foundation.Reflection.Primitives
{
    public class DecimalPrimitive : PrimitiveCast
    {
        /// <summary>
        /// Shared by every instance and settable at run time. It supplies the culture for
        /// decimal-to-string conversion, for string-to-decimal conversion, and for any parse call
        /// made without a provider.
        /// </summary>
        public static CultureInfo DefaultCulture { get; set; } = new CultureInfo("en-US");
        private static readonly Type _primitiveType = typeof(decimal);
        public override Type TypeInfo => _primitiveType;
        public override bool IsParsable { get { return true; } }
        /// <summary>
        /// Both the unboxing and the narrowing casts run inside the try. A value that is not a
        /// boxed decimal, or a number that does not fit the target, is caught and sent to the base
        /// class instead of surfacing as an exception.
        /// </summary>
        public override bool TryExplicitCast(object value, Type resultType, out object result)
        {
            try
            {
                // Unboxing needs the exact type, so a boxed int or double throws
                // InvalidCastException here and takes the catch path.
                decimal val = (decimal)value;
                switch (Type.GetTypeCode(resultType))
                {
                    case TypeCode.String:
                        // Uses DefaultCulture rather than the current thread culture, so the
                        // decimal separator stays the same no matter where the code runs.
                        result = val.ToString(DefaultCulture);
                        return true;

                    case TypeCode.Byte:
                        // Decimal-to-integer conversions drop the fraction toward zero, so 2.9M
                        // gives 2 and -2.9M gives -2. A value out of range, such as 300M to byte,
                        // throws OverflowException, and the catch handles it.
                        result = (byte)val;
                        return true;
                    case TypeCode.Int16:
                        result = (short)val;
                        return true;
                    case TypeCode.Int32:
                        result = (int)val;
                        return true;
                    case TypeCode.Int64:
                        result = (long)val;
                        return true;
                    case TypeCode.UInt16:
                        result = (ushort)val;
                        return true;
                    case TypeCode.UInt32:
                        result = (uint)val;
                        return true;
                    case TypeCode.UInt64:
                        result = (ulong)val;
                        return true;
                    case TypeCode.SByte:
                        result = (sbyte)val;
                        return true;
                    case TypeCode.Decimal:
                        result = val;
                        return true;
                    case TypeCode.Single:
                        // Conversions to float and double never throw but can lose digits, because
                        // decimal keeps up to 28 significant digits.
                        result = (float)val;
                        return true;
                    case TypeCode.Double:
                        result = (double)val;
                        return true;
                }
            }
            catch { }

            result = 0M;
            // Reached for target types with no case here, such as Boolean or DateTime, and for any
            // cast that threw above.
            return base.TryExplicitCast(value, resultType, out result);
        }
        /// <summary>
        /// Picks the conversion by the runtime type code of value. A null value throws inside the
        /// try when GetType is called, is caught, and is handed to the base class.
        /// </summary>
        public override bool TryImplicitCast(object value, out object result)
        {
            try
            {
                decimal val;
                switch (Type.GetTypeCode(value.GetType()))
                {
                    case TypeCode.String:
                        // Uses the plain Number style with DefaultCulture. It does not strip
                        // percent signs or accept currency symbols, unlike the Parse overloads,
                        // and malformed text throws FormatException, which the catch sends to the
                        // base class.
                        result = decimal.Parse((string)value, DefaultCulture);
                        return true;
                    case TypeCode.Byte:
                        // Every integer type up to 64 bits fits in a decimal, so these widenings
                        // never lose data. Float and double have no case here and so always go to
                        // the base class.
                        result = val = (byte)value;
                        return true;
                    case TypeCode.Int16:
                        result = val = (short)value;
                        return true;
                    case TypeCode.Int32:
                        result = val = (int)value;
                        return true;
                    case TypeCode.Int64:
                        result = val = (long)value;
                        return true;
                    case TypeCode.UInt16:
                        result = val = (ushort)value;
                        return true;
                    case TypeCode.UInt32:
                        result = val = (uint)value;
                        return true;
                    case TypeCode.UInt64:
                        result = val = (ulong)value;
                        return true;
                    case TypeCode.SByte:
                        result = val = (sbyte)value;
                        return true;
                    case TypeCode.Decimal:
                        result = (decimal)value;
                        return true;
                }
            }
            catch { }

            result = 0M;
            return base.TryImplicitCast(value, out result);
        }
        /// <summary>
        /// Returns null unchanged. Otherwise it trims whitespace and strips trailing percent
        /// characters taken from the current thread culture, not from DefaultCulture or a given
        /// provider. The number is not scaled, so " 50% " becomes "50" and parses as 50, not 0.5.
        /// TrimEnd removes repeats as well, so "5%%" becomes "5".
        /// </summary>
        private static string StripKnownCharacters(string value)
        {
            if (value == null)
                return value;

            value = value.Trim();
            if (value.EndsWith(CultureInfo.CurrentCulture.NumberFormat.PercentSymbol))
                return value.TrimEnd(NumberFormatInfo.CurrentInfo.PercentSymbol.ToCharArray());

            return value;
        }
        /// <summary>
        /// Blank or null input gives 0M. Otherwise it parses with the Currency style, which accepts
        /// a currency symbol, group separators, a decimal point, signs and parentheses for
        /// negatives. Under en-US, "$1,234.50" gives 1234.50 and "(5)" gives -5. Bad text throws
        /// FormatException, with no fallback.
        /// </summary>
        public override object Parse(string value)
        {
            value = StripKnownCharacters(value);

            if (string.IsNullOrWhiteSpace(value))
                return 0M;

            return decimal.Parse(value, NumberStyles.Currency, DefaultCulture);
        }
        public override object Parse(string value, string format)
        {
            value = StripKnownCharacters(value);

            if (string.IsNullOrWhiteSpace(value))
                return 0M;

            // When the format does not map to a style, the call uses the same Currency style as
            // the single-argument overload.
            NumberStyles? style = DynamicCast.GetNumberStyle(format);
            return decimal.Parse(value, style ?? NumberStyles.Currency, DefaultCulture);
        }
        public override object Parse(string value, IFormatProvider provider)
        {
            value = StripKnownCharacters(value);

            if (string.IsNullOrWhiteSpace(value))
                return 0M;

            // A null provider falls back to DefaultCulture. Percent stripping still uses the
            // current thread culture.
            return decimal.Parse(value, NumberStyles.Currency, provider ?? DefaultCulture);
        }
        public override object Parse(string value, string format, IFormatProvider provider)
        {
            value = StripKnownCharacters(value);

            if (string.IsNullOrWhiteSpace(value))
                return 0M;

            NumberStyles? style = DynamicCast.GetNumberStyle(format);
            return decimal.Parse(value, style ?? NumberStyles.Currency, provider ?? DefaultCulture);
        }
        /// <summary>
        /// Blank input counts as success and yields 0M, not failure. A real parse failure sets
        /// result to null, not 0M, so callers must check the return value before unboxing.
        /// </summary>
        public override bool TryParse(string value, out object result)
        {
            value = StripKnownCharacters(value);

            if (string.IsNullOrWhiteSpace(value))
            {
                result = 0M;
                return true;
            }

            if (decimal.TryParse(value, NumberStyles.Currency, DefaultCulture, out decimal tempValue))
            {
                result = tempValue;
                return true;
            }

            result = null;
            return false;
        }
        public override bool TryParse(string value, string format, out object result)
        {
            // Passes a null provider so that the four-argument overload falls back to
            // DefaultCulture.
            return this.TryParse(value, format, null, out result);
        }
        public override bool TryParse(string value, IFormatProvider provider, out object result)
        {
            // Passes a null format so that the four-argument overload uses the Currency style.
            return this.TryParse(value, null, provider, out result);
        }
        public override bool TryParse(string value, string format, IFormatProvider provider, out object result)
        {
            // With neither a style nor a provider, the shorter overload gives the same result as
            // the path below, which would fall back to Currency and DefaultCulture anyway.
            NumberStyles? style = DynamicCast.GetNumberStyle(format);
            if (style == null && provider == null)
                return this.TryParse(value, out result);

            value = StripKnownCharacters(value);

            if (string.IsNullOrWhiteSpace(value))
            {
                result = 0M;
                return true;
            }

            // Each missing part falls back on its own, so a caller can give just a format or just
            // a provider.
            if (decimal.TryParse(value, style ?? NumberStyles.Currency, provider ?? DefaultCulture, out decimal tempValue))
            {
                result = tempValue;
                return true;
            }

            result = null;
            return false;
        }
        /// <summary>
        /// Dispatches on the exact runtime type of right. Left must be a boxed decimal, or the
        /// unboxing throws InvalidCastException. A string on the right is handed to StringPrimitive
        /// with the operands swapped, so string rules apply. Other types go to the typed helpers,
        /// and anything else is first tried through DynamicCast. If that also fails, the exception
        /// from CannotPerform is thrown.
        /// </summary>
        public override object PerformOperation(object left, BinaryOperationType operation, object right)
        {
            if (right is string)
                return new StringPrimitive().PerformOperationInverted(right, operation, left);

            decimal leftValue = (decimal)left;

            if (right is byte)
                return AgainstByte(leftValue, operation, (byte)right);

            if (right is short)
                return AgainstInt16(leftValue, operation, (short)right);

            if (right is int)
                return AgainstInt32(leftValue, operation, (int)right);

            if (right is long)
                return AgainstInt64(leftValue, operation, (long)right);

            if (right is decimal)
                return AgainstDecimal(leftValue, operation, (decimal)right);

            if (right is sbyte)
                return AgainstSByte(leftValue, operation, (sbyte)right);

            if (right is ushort)
                return AgainstUInt16(leftValue, operation, (ushort)right);

            if (right is uint)
                return AgainstUInt32(leftValue, operation, (uint)right);

            if (right is ulong)
                return AgainstUInt64(leftValue, operation, (ulong)right);

            // Catches types with no typed branch, such as float, double or a custom type. A
            // successful conversion is treated as a decimal-to-decimal operation.
            if (DynamicCast.TryOpenCast(right, typeof(decimal), out object outRight))
                return AgainstDecimal(leftValue, operation, (decimal)outRight);

            throw DynamicOperation.CannotPerform(left, operation, right);
        }
        /// <summary>
        /// Right is widened to decimal before each operator, so arithmetic returns a boxed decimal
        /// and comparisons return a boxed bool. Any operation without a case here throws the
        /// exception built by CannotPerform.
        /// </summary>
        private object AgainstByte(decimal left, BinaryOperationType operation, byte right)
        {
            switch (operation)
            {
                case BinaryOperationType.Add: return left + right;
                case BinaryOperationType.Subtract: return left - right;
                case BinaryOperationType.Multiply: return left * right;
                // Divide and Remainder by zero throw DivideByZeroException. Add and Multiply throw
                // OverflowException when the result exceeds decimal's range. Remainder keeps the
                // sign of left, so -7M % 2 gives -1M.
                case BinaryOperationType.Divide: return left / right;
                case BinaryOperationType.Remainder: return left % right;
                case BinaryOperationType.LessThan: return left < right;
                case BinaryOperationType.LessThanOrEqual: return left <= right;
                case BinaryOperationType.GreaterThan: return left > right;
                case BinaryOperationType.GreaterThanOrEqual: return left >= right;
                case BinaryOperationType.Equals: return left == right;
                case BinaryOperationType.NotEquals: return left != right;
                default: throw DynamicOperation.CannotPerform(left, operation, right);
            }
        }
        /// <summary>
        /// Follows the same pattern as AgainstByte, with the same result types and the same
        /// divide-by-zero and overflow behaviour.
        /// </summary>
        private object AgainstInt16(decimal left, BinaryOperationType operation, short right)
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
                default: throw DynamicOperation.CannotPerform(left, operation, right);
            }
        }
        /// <summary>
        /// Follows the same pattern as AgainstByte. The int is widened to decimal without loss
        /// before each operator.
        /// </summary>
        private object AgainstInt32(decimal left, BinaryOperationType operation, int right)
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
                default: throw DynamicOperation.CannotPerform(left, operation, right);
            }
        }
        /// <summary>
        /// Follows the same pattern as AgainstByte. Every long fits exactly in a decimal, so
        /// comparisons are exact.
        /// </summary>
        private object AgainstInt64(decimal left, BinaryOperationType operation, long right)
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
                default: throw DynamicOperation.CannotPerform(left, operation, right);
            }
        }
        /// <summary>
        /// Also receives the right operand after a successful DynamicCast conversion in
        /// PerformOperation.
        /// </summary>
        private object AgainstDecimal(decimal left, BinaryOperationType operation, decimal right)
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
                default: throw DynamicOperation.CannotPerform(left, operation, right);
            }
        }
        /// <summary>
        /// Follows the same pattern as AgainstByte. A negative sbyte widens with its sign kept.
        /// </summary>
        private object AgainstSByte(decimal left, BinaryOperationType operation, sbyte right)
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
                default: throw DynamicOperation.CannotPerform(left, operation, right);
            }
        }
        /// <summary>
        /// Follows the same pattern as AgainstByte for ushort operands.
        /// </summary>
        private object AgainstUInt16(decimal left, BinaryOperationType operation, ushort right)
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
                default: throw DynamicOperation.CannotPerform(left, operation, right);
            }
        }
        /// <summary>
        /// Follows the same pattern as AgainstByte for uint operands.
        /// </summary>
        private object AgainstUInt32(decimal left, BinaryOperationType operation, uint right)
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
                default: throw DynamicOperation.CannotPerform(left, operation, right);
            }
        }
        /// <summary>
        /// Follows the same pattern as AgainstByte. Even ulong.MaxValue fits exactly in a decimal.
        /// </summary>
        private object AgainstUInt64(decimal left, BinaryOperationType operation, ulong right)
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
                default: throw DynamicOperation.CannotPerform(left, operation, right);
            }
        }

        /// <summary>
        /// Truncates a decimal value to the maximum specified decimal places without rounding where possible
        /// </summary>
        public static decimal? Truncate(decimal? value, int minDecimals, int maxDecimals = 28)
        {
            // A null value stays null, and a non-null value goes to the non-nullable overload.
            if (value == null)
                return value;
            else
                return Truncate(value.Value, minDecimals, maxDecimals);
        }
        /// <summary>
        /// Truncates a decimal value to the maximum specified decimal places without rounding where possible
        /// </summary>
        public static decimal Truncate(decimal value, int minDecimals, int maxDecimals = 28)
        {
            // With no decimals allowed, the fraction is dropped toward zero, so -2.7M gives -2M,
            // with no rounding.
            if (maxDecimals == 0)
                return decimal.Truncate(value);

            // Tries scales from minDecimals upward and returns the first one that rounds without
            // changing the value. Decimal equality ignores scale, so 2.50M with minDecimals 0
            // fails at 0 places (2 is not 2.50) and matches at 1 place, returning 2.5. A value
            // with fewer places than minDecimals is returned unpadded. If minDecimals is at least
            // maxDecimals, the loop is skipped.
            for (int i = minDecimals; i < maxDecimals; i++)
            {
                decimal roundedValue = decimal.Round(value, i);
                if (roundedValue == value)
                    return roundedValue;
            }

            // Reached only when no shorter scale keeps the value. This step rounds, using banker's
            // rounding, rather than cutting digits: 1.23456M with limits 0 and 3 misses at 0, 1
            // and 2 places and returns 1.235. Scales outside 0 to 28 make decimal.Round throw
            // ArgumentOutOfRangeException.
            return decimal.Round(value, maxDecimals);
        }

        /// <summary>
        /// Converts from a byte array to a decimal
        /// </summary>
        public static decimal ToDecimal(byte[] bytes)
        {
            // Reads four 32-bit words at offsets 0, 4, 8 and 12 and reverses each on little-endian
            // hosts, so each word is read as big-endian. The word order is lo, mid, hi, flags, as
            // the decimal constructor expects, which makes this the inverse of GetBytes. An array
            // shorter than 16 bytes makes BitConverter throw, and an invalid flags word makes the
            // constructor throw ArgumentException.
            return new decimal(new[] {
                IPAddress.HostToNetworkOrder(BitConverter.ToInt32(bytes, 0)),
                IPAddress.HostToNetworkOrder(BitConverter.ToInt32(bytes, 4)),
                IPAddress.HostToNetworkOrder(BitConverter.ToInt32(bytes, 8)),
                IPAddress.HostToNetworkOrder(BitConverter.ToInt32(bytes, 12))
            });
        }
        /// <summary>
        /// Converts from any decimal to a byte array
        /// </summary>
        public static byte[] GetBytes(decimal value)
        {
            var bytes = new byte[16];
            // GetBits returns the words lo, mid, hi and flags, where flags holds the sign and the
            // scale.
            var bits = decimal.GetBits(value);

            // NetworkToHostOrder performs the same byte swap as HostToNetworkOrder, so each word
            // is stored big-endian here and restored by ToDecimal on any host.
            bits[0] = IPAddress.NetworkToHostOrder(bits[0]);
            bits[1] = IPAddress.NetworkToHostOrder(bits[1]);
            bits[2] = IPAddress.NetworkToHostOrder(bits[2]);
            bits[3] = IPAddress.NetworkToHostOrder(bits[3]);

            // Copies the raw memory of the four-int array, 16 bytes in all, into the byte array.
            // The words keep their order, and each one already has its bytes arranged above.
            Buffer.BlockCopy(bits, 0, bytes, 0, 16);
            return bytes;
        }
    }
}
