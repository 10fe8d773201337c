/*
 * Stores a non-negative decimal number of up to 255 digits as packed binary-coded decimal, while
 * keeping the leading zeros it was written with. Parsing strips the leading zeros, packs the
 * significant digits two per byte, and records both the significant-digit count and the full
 * written length. ToString rebuilds the text by emitting the missing zeros before unpacking the
 * digits. The same three pieces form the byte-array encoding. CompareTo orders by digit count,
 * then packed bytes, then written length, and Equals and the operators build on it. Integer
 * conversions unpack the digits and range-check them.
 */
using Foundation.Serialization;
using System;
using System.Linq;
using System.Text;

namespace Foundation
{
    /// <summary>
    /// Represents an integer with numeric padding. This is used to allow indexing of values without losing 
    /// what may be leading zeroes. This further allows numerical values up to 255 characters in length to be represented.
    /// For indexing, the integer's BCD representation is represented as a subset of a byte array is compared to see if it is 
    /// less than, equal to, or greater than the values in the array.
    /// </summary>
    [DataObject]
    public sealed class PaddedInteger : IConvertible, IComparable<PaddedInteger>, IFormattable
    {
        /// <summary>
        /// Shared instance with no digits and a written length of 0; it prints as an empty string.
        /// </summary>
        private static readonly PaddedInteger _empty = new PaddedInteger();
        /// <summary>
        /// Holds byte[] as the one type beyond the numeric and string type codes that ToType and
        /// Equals accept.
        /// </summary>
        private static Type[] _allowed = new Type[] { typeof(byte[]) };
        private static Type _baseType = typeof(PaddedInteger);

        /// <summary>
        /// Count of significant digits, leading zeros excluded: 3 for "00123".
        /// </summary>
        private byte _precision;
        /// <summary>
        /// Packed digits, two per byte with the earlier digit in the high nibble; with an odd digit
        /// count the last byte uses only its high nibble, so "00123" packs to {0x12, 0x30}.
        /// </summary>
        private byte[] _value;
        /// <summary>
        /// Written length including leading zeros, 5 for "00123"; every path that sets it keeps it
        /// at or above _precision, which ToCharArray relies on when sizing its zero padding.
        /// </summary>
        private byte _length;

        /// <summary>
        /// Gets a value indicating the empty number.
        /// </summary>
        public static PaddedInteger Empty { get { return _empty; } }

        private const byte ZeroChar = (byte)'0';

        /// <summary>
        /// Initializes the value to that of an empty number.
        /// </summary>
        public PaddedInteger()
        {
            _value = new byte[0];
            _length = 0;
            _precision = 0;
        }

        /// <summary>
        /// Initializes a new instance of a padded integer from a string.
        /// </summary>
        /// <param name="value">The value of the padded integer.</param>
        public PaddedInteger(string value)
        {
            ParseInternal(value);
        }

        /// <summary>
        /// Initializes a new instance from an integer value.
        /// </summary>
        /// <param name="value">The value of the integer.</param>
        public PaddedInteger(long value)
        {
            // The encoding has no sign, so negatives are rejected here; the short, int and long
            // implicit conversions all reach this check.
            if (value < 0) { throw new ArgumentException("The value of a PaddedBigInteger cannot be negative."); }
            ParseInternal(value.ToString());
        }
        /// <summary>
        /// Initializes a new instance from an integer value.
        /// </summary>
        /// <param name="value">The value of the integer.</param>
        public PaddedInteger(ulong value)
        {
            ParseInternal(value.ToString());
        }

        /// <summary>
        /// Initializes a new instance from an array of bytes.
        /// </summary>
        /// <param name="value">The value of the padded integer.</param>
        public PaddedInteger(byte[] value)
        {
            // The layout is a precision byte, the packed digits, then a length byte, so two bytes
            // (zero digits) is the smallest valid input.
            if (value == null) { throw new ArgumentException("A PaddedBigInteger has a minimum binary requirement of 2 bytes."); }
            if (value.Length < 2) { throw new ArgumentException("A PaddedBigInteger has a minimum binary requirement of 2 bytes."); }

            _value = new byte[value.Length - 2];
            
            _precision = value[0];
            // Copies only the middle bytes: index 0 is the precision and the last index is the
            // written length.
            Array.Copy(value, 1, _value, 0, _value.Length);
            _length = value[value.Length - 1];
            // A stored length below the digit count is raised to it, so ToCharArray never computes
            // negative padding.
            if (_length < _precision) { _length = _precision; }
        }

        /// <summary>
        /// Serialization goes through the decimal text, leading zeros included, and the private
        /// setter reparses it.
        /// </summary>
        [DataProperty("value")]
        public string Value
        {
            get { return ToString(); }
            private set { ParseInternal(value); }
        }

        public byte Precision { get { return _precision; } }
        public byte Length { get { return _length; } }

        /// <summary>
        /// Hashes the text, so numbers that differ only in leading zeros hash differently, in line
        /// with Equals also comparing written length.
        /// </summary>
        public override int GetHashCode() { return ToString().GetHashCode(); }

        public static PaddedInteger Parse(string value)
        {
            if (value == null) { return null; }

            var result = new PaddedInteger();
            result.ParseInternal(value);
            return result;
        }
        public static bool TryParse(string value, out PaddedInteger result)
        {
            // Any exception from parsing, such as a non-digit character or more than 255
            // characters, becomes false with a null result.
            try { result = Parse(value); return true; }
            catch { result = null; return false; }
        }

        private void ParseInternal(string value)
        {
            if (value == null) { throw new ArgumentException("Cannot initialize a PaddedBigInteger from a null reference."); }
            // 255 is the ceiling because the written length is kept in a single byte.
            if (value.Length > 255) { throw new ArgumentException("The value may not exceed 255 characters."); }

            // Sized for the worst case of no leading zeros: one byte per two characters, rounded
            // up.
            var length = value.Length / 2 + value.Length % 2;
            var buffer = new byte[length];
            
            byte precision = 0;
            bool leading = true;

            for(int i = 0; i < value.Length; i++)
            {
                // Subtracting '0' in byte arithmetic wraps characters below '0' to large values,
                // so one ch > 9 test rejects bytes on both sides of the digit range.
                byte ch = (byte)((byte)value[i] - ZeroChar);
                if(ch > 9) { throw new ArgumentException("The value [" + value + "] contains non-numeric characters."); }
                // Once a non-zero digit appears, leading stays false, so later zeros are stored as
                // digits.
                if (leading) { leading = ch == 0; }

                if(!leading)
                {
                    int index = precision / 2;
                    // An odd position ORs into the low nibble of the byte the previous digit
                    // began; an even position starts a new byte with the digit in the high nibble,
                    // which also clears its low nibble.
                    if ((precision & 1) == 1) { buffer[index] = (byte)(ch | buffer[index]); }
                    else                      { buffer[index] = (byte)(ch << 4); }
                    precision++;
                }
            }
            // Shrinks to the bytes the significant digits use: for "00123" precision is 3, so 2 of
            // the 3 allocated bytes are kept.
            length = precision / 2 + precision % 2;
            // An all-zero input such as "000" ends with precision 0 and no packed bytes, and
            // prints back as "000" from its written length alone.
            _value = new byte[length];
            _length = (byte)value.Length;
            _precision = precision;
            Array.Copy(buffer, 0, _value, 0, length);
        }


        /// <summary>
        /// Padding to the digit count removes all leading zeros.
        /// </summary>
        public PaddedInteger StripPadding() { return PadTo(_precision); }
        public PaddedInteger FullPadding() { return PadTo(255); }

        /// <summary>
        /// Returns a new instance sharing this one's packed-digit array and changing only the
        /// written length, which never drops below the digit count: on "00123", PadTo(2) gives
        /// "123" and PadTo(6) gives "000123".
        /// </summary>
        public PaddedInteger PadTo(byte length)
        {
            return new PaddedInteger
            {
                _value = _value,
                _length = _precision > length ? _precision : length,
                _precision = _precision
            };
        }

        /// <summary>
        /// Writes _length - _precision '0' bytes, unpacks each full byte into two digits, then
        /// takes the last byte's high nibble and, only when the digit count is even, its low
        /// nibble; "00123" gives "00", then "12", then "3".
        /// </summary>
        private byte[] ToCharArray()
        {
            byte[] buffer = new byte[_length];
            int pos = _length - _precision;
            int len = 0;
            for (; len < pos; len++) { buffer[len] = ZeroChar; }

            for (int i = 0; i < (_value.Length - 1); i++)
            {
                buffer[len++] = (byte)((_value[i] >> 4) + ZeroChar);
                buffer[len++] = (byte)((_value[i] & 0x0F) + ZeroChar);
            }

            if (_value.Length != 0)
            {
                byte end = _value[_value.Length - 1];
                buffer[len++] = (byte)((end >> 4) + ZeroChar);
                if((_precision & 1) != 1)
                {
                    buffer[len  ] = (byte)((end & 0x0F) + ZeroChar);
                }
            }
            return buffer;
        }

        public override string ToString()
        {
            if (_length == 0) { return string.Empty; }
            byte[] buffer = ToCharArray();
            // The buffer holds only ASCII digit bytes, so UTF-8 decoding maps each byte to one
            // character.
            return System.Text.Encoding.UTF8.GetString(buffer);
        }
        /// <summary>
        /// Fills each '0' in the format with a digit, right-aligned, and copies every other format
        /// character literally, building the text backwards from the right and reversing it at the
        /// end. Value 1234567 with "000-0000" gives "123-4567". Value 12 gives "000-0012", because
        /// unused placeholders are copied as literal zeros.
        /// </summary>
        public string ToString(string format)
        {
            if (_length == 0)   { return string.Empty; }
            if (format == null) { return string.Empty; }
            var valuestring = ToString();
            // The following attempts to format the string with a minimum amount of allocated memory. //
            var result = new StringBuilder(format.Length > valuestring.Length ? format.Length : valuestring.Length);
            int pos = format.Length - 1;
            // Literal characters to the right of the last placeholder are emitted first.
            for(; pos >= 0 && format[pos] != '0'; pos--) { result.Append(format[pos]); }

            for(int i = valuestring.Length - 1; i >= 0; i--)
            {
                result.Append(valuestring[i]);
                // Each digit uses up one placeholder; when digits outnumber placeholders, pos goes
                // negative and the extra digits are appended back to back on the left.
                pos--;
                for (; pos >= 0 && format[pos] != '0'; pos--) { result.Append(format[pos]); }
            }
            // Whatever format remains on the left, placeholders included, is copied unchanged.
            for (; pos >= 0; pos--) { result.Append(format[pos]); }

            pos = result.Length - 1;
            // Reverses the builder in place by swapping from both ends toward the middle.
            for (int i = 0; i < result.Length / 2; i++)
            {
                char ch = result[i];
                result[i]     = result[pos];
                result[pos--] = ch;
            }
            return result.ToString();
        }
        public string ToString(string format, IFormatProvider formatProvider) { return ToString(format); }

        public bool TryByte(out byte value)
        {
            // At most 3 significant digits pass the first filter, then the value is range-checked,
            // so 255 succeeds and 256 fails.
            if (TrySigned(out long result, 3) == false || result > byte.MaxValue || result < byte.MinValue) { value = 0; return false; }
            value = (byte)result; return true;
        }
        public bool TryInt16(out short value)
        {
            if (TrySigned(out long result, 5) == false || result > short.MaxValue || result < short.MinValue) { value = 0; return false; }
            value = (short)result; return true;
        }
        public bool TryInt32(out int value)
        {
            if (TrySigned(out long result, 10) == false || result > int.MaxValue || result < int.MinValue) { value = 0; return false; }
            value = (int)result; return true;
        }
        public bool TryInt64(out long value) { return TrySigned(out value, 19); }

        /// <summary>
        /// Unpacks digits in the same order as ToCharArray, multiplying by 10 before each one.
        /// maxPrecision is the digit count of the target type's largest value, a cheap filter ahead
        /// of the callers' range checks.
        /// </summary>
        private bool TrySigned(out long value, int maxPrecision)
        {
            if (Precision > maxPrecision) { value = 0; return false; }
            try
            {
                long result  = 0;
                // Leading zeros are never stored, so "007" converts to 7.
                for (int i = 0; i < (_value.Length - 1); i++)
                {
                    result *= 10;
                    result += (_value[i] >> 4);
                    result *= 10;
                    result += (_value[i] & 0x0F);
                }

                if (_value.Length != 0)
                {
                    byte end = _value[_value.Length - 1];
                    result *= 10;
                    result += (end >> 4);
                    if ((_precision & 1) != 1)
                    {
                        result *= 10;
                        result += (end & 0x0F);
                    }
                }

                value = result;
                // A 19-digit value past long.MaxValue either throws (caught below) or wraps
                // negative, and both report failure.
                return result >= 0;
            }
            catch { value = 0; return false; }
        }

        /// <summary>
        /// The unsigned checks need no lower bound because the encoding has no sign.
        /// </summary>
        public bool TryUInt16(out ushort value)
        {
            if (TryUnsigned(out ulong result, 5) == false || result > ushort.MaxValue) { value = 0; return false; }
            value = (ushort)result; return true;
        }
        public bool TryUInt32(out uint value)
        {
            if (TryUnsigned(out ulong result, 10) == false || result > uint.MaxValue) { value = 0; return false; }
            value = (uint)result; return true;
        }
        public bool TryUInt64(out ulong value)
        {
            return TryUnsigned(out value, 20);
        }

        private bool TryUnsigned(out ulong value, int maxPrecision)
        {
            // Twenty digits can exceed ulong.MaxValue; the checked arithmetic below turns that into a failure.
            if (Precision > maxPrecision)         { value = 0; return false; }
            try
            {
                checked
                {
                ulong result = 0;
                for (int i = 0; i < (_value.Length - 1); i++)
                {
                    result *= 10;
                    result += (uint)(_value[i] >> 4);
                    result *= 10;
                    result += (uint)(_value[i] & 0x0F);
                }

                if (_value.Length != 0)
                {
                    byte end = _value[_value.Length - 1];
                    result *= 10;
                    result += (uint)(end >> 4);
                    if ((_precision & 1) != 1)
                    {
                        result *= 10;
                        result += (uint)(end & 0x0F);
                    }
                }

                value = result;
                return true;
                }
            }
            catch { value = 0; return false; }
        }


        /// <summary>
        /// These target types have no conversion and throw InvalidCastException.
        /// </summary>
        bool IConvertible.ToBoolean(IFormatProvider provider) { throw new InvalidCastException(); }
        char IConvertible.ToChar(IFormatProvider provider) { throw new InvalidCastException(); }
        DateTime IConvertible.ToDateTime(IFormatProvider provider) { throw new InvalidCastException(); }
        decimal IConvertible.ToDecimal(IFormatProvider provider) { throw new InvalidCastException(); }
        double IConvertible.ToDouble(IFormatProvider provider) { throw new InvalidCastException(); }
        sbyte IConvertible.ToSByte(IFormatProvider provider) { throw new InvalidCastException(); }
        float IConvertible.ToSingle(IFormatProvider provider) { throw new InvalidCastException(); }

        /// <summary>
        /// Dispatches on the type code to the throwing To* methods, so an out-of-range value raises
        /// InvalidCastException. A null conversionType yields TypeCode.Empty and a null result.
        /// byte[] gets the precision/digits/length encoding, and any other type throws.
        /// </summary>
        public object ToType(Type conversionType, IFormatProvider provider)
        {
            switch (Type.GetTypeCode(conversionType))
            {
                case TypeCode.Empty:  return null;
                case TypeCode.Byte:   return ToByte(provider);
                case TypeCode.Int16:  return ToInt16(provider);
                case TypeCode.Int32:  return ToInt32(provider);
                case TypeCode.Int64:  return ToInt64(provider);
                case TypeCode.UInt16: return ToUInt16(provider);
                case TypeCode.UInt32: return ToUInt32(provider);
                case TypeCode.UInt64: return ToUInt64(provider);
                case TypeCode.String: return ToString(provider);
            }
            if (conversionType == _allowed[0]) { return ToByteArray(); }
            throw new InvalidCastException();
        }
        
        public TypeCode GetTypeCode() { return TypeCode.Object; }
        public string ToString(IFormatProvider provider) { return ToString(); }

        public byte ToByte()
        {
            if (TryByte(out byte result)) { return result; }
            throw new InvalidCastException("Unable to convert the padded integer into a 8-bit integer.");
        }
        public byte ToByte(IFormatProvider provider) { return ToByte(); }
        public short ToInt16()
        {
            if (TryInt16(out short result)) { return result; }
            throw new InvalidCastException("Unable to convert the padded integer into a 16-bit integer.");
        }
        public short ToInt16(IFormatProvider provider) { return ToInt16(); }
        public int ToInt32()
        {
            if (TryInt32(out int result)) { return result; }
            throw new InvalidCastException("Unable to convert the padded integer into a 32-bit integer.");
        }
        public int ToInt32(IFormatProvider provider) { return ToInt32(); }
        public long ToInt64()
        {
            if (TryInt64(out long result)) { return result; }
            throw new InvalidCastException("Unable to convert the padded integer into a 64-bit integer.");
        }
        public long ToInt64(IFormatProvider provider) { return ToInt64(); }
        public ushort ToUInt16()
        {
            if (TryUInt16(out ushort result)) { return result; }
            throw new InvalidCastException("Unable to convert the padded integer into an unsigned 16-bit integer.");
        }
        public ushort ToUInt16(IFormatProvider provider) { return ToUInt16(); }
        public uint ToUInt32()
        {
            if (TryUInt32(out uint result)) { return result; }
            throw new InvalidCastException("Unable to convert the padded integer into an unsigned 32-bit integer.");
        }
        public uint ToUInt32(IFormatProvider provider) { return ToUInt32(); }
        public ulong ToUInt64()
        {
            if (TryUInt64(out ulong result)) { return result; }
            throw new InvalidCastException("Unable to convert the padded integer into an unsigned 64-bit integer.");
        }
        public ulong ToUInt64(IFormatProvider provider) { return ToUInt64(); }
        /// <summary>
        /// Lays out precision, packed digits and written length in the order the byte-array
        /// constructor reads, so "00123" round-trips through {3, 0x12, 0x30, 5}.
        /// </summary>
        public byte[] ToByteArray()
        {
            byte[] output = new byte[_value.Length + 2];
            output[0] = Precision;
            Array.Copy(_value, 0, output, 1, _value.Length);
            output[output.Length - 1] = Length;
            return output;
        }

        /// <summary>
        /// A null string gives null; any other string that is not all digits, or is longer than
        /// 255, throws ArgumentException.
        /// </summary>
        public static implicit operator PaddedInteger(string right) { return (right == null) ? null : Parse(right); }
        /// <summary>
        /// Numeric values are printed with ToString and reparsed, so they never carry leading
        /// zeros.
        /// </summary>
        public static implicit operator PaddedInteger(byte   right) { return new PaddedInteger(right); }
        public static implicit operator PaddedInteger(short  right) { return new PaddedInteger(right); }
        public static implicit operator PaddedInteger(int    right) { return new PaddedInteger(right); }
        public static implicit operator PaddedInteger(long   right) { return new PaddedInteger(right); }
        public static implicit operator PaddedInteger(byte[] right) { return new PaddedInteger(right); }
        public static implicit operator PaddedInteger(ushort right) { return new PaddedInteger(right); }
        public static implicit operator PaddedInteger(uint   right) { return new PaddedInteger(right); }
        public static implicit operator PaddedInteger(ulong  right) { return new PaddedInteger(right); }

        public static explicit operator string(PaddedInteger cast)
        {
            if (cast == null) { return null; }
            return cast.ToString();
        }
        public static explicit operator byte(PaddedInteger cast)
        {
            // The numeric casts cannot express null and throw instead, and out-of-range values
            // throw from the To* method.
            if (cast == null) { throw new InvalidCastException("Unable to cast a null reference to an Byte."); }
            return cast.ToByte(null);
        }
        public static explicit operator short(PaddedInteger cast)
        {
            if (cast == null) { throw new InvalidCastException("Unable to cast a null reference to an Int16."); }
            return cast.ToInt16(null);
        }
        public static explicit operator int(PaddedInteger cast)
        {
            if (cast == null) { throw new InvalidCastException("Unable to cast a null reference to an Int32."); }
            return cast.ToInt32(null);
        }
        public static explicit operator long(PaddedInteger cast)
        {
            if (cast == null) { throw new InvalidCastException("Unable to cast a null reference to an Int64."); }
            return cast.ToInt64(null);
        }
        public static explicit operator ushort(PaddedInteger cast)
        {
            if (cast == null) { throw new InvalidCastException("Unable to cast a null reference to an Int16."); }
            return cast.ToUInt16(null);
        }
        public static explicit operator uint(PaddedInteger cast)
        {
            if (cast == null) { throw new InvalidCastException("Unable to cast a null reference to an UInt32."); }
            return cast.ToUInt32(null);
        }
        public static explicit operator ulong(PaddedInteger cast)
        {
            if (cast == null) { throw new InvalidCastException("Unable to cast a null reference to an UInt64."); }
            return cast.ToUInt64(null);
        }
        public static explicit operator byte[](PaddedInteger cast)
        {
            if (cast == null) { return null; }
            return cast.ToByteArray();
        }

        /// <summary>
        /// Turns the argument into a PaddedInteger first, so strings, byte arrays and all integer
        /// types can match. Written length takes part, so "0012" equals "0012" but not 12. A
        /// negative number or a string with non-digits makes the constructor throw instead of
        /// returning false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null) { return false; }

            Type objtype = obj.GetType();
            if (objtype == _baseType)      { return CompareTo((PaddedInteger)obj) == 0; }

            switch (Type.GetTypeCode(objtype))
            {
                case TypeCode.Byte:   return CompareTo(new PaddedInteger((byte)obj))   == 0;
                case TypeCode.Int16:  return CompareTo(new PaddedInteger((short)obj))  == 0;
                case TypeCode.Int32:  return CompareTo(new PaddedInteger((int)obj))    == 0;
                case TypeCode.Int64:  return CompareTo(new PaddedInteger((long)obj))   == 0;
                case TypeCode.UInt16: return CompareTo(new PaddedInteger((ushort)obj)) == 0;
                case TypeCode.UInt32: return CompareTo(new PaddedInteger((uint)obj))   == 0;
                case TypeCode.UInt64: return CompareTo(new PaddedInteger((ulong)obj))  == 0;
                case TypeCode.String: return CompareTo(new PaddedInteger((string)obj)) == 0;
            }

            if (objtype == _allowed[0]) { return CompareTo(new PaddedInteger((byte[])obj)) == 0; }
            return false;
        }

        public static bool operator ==(PaddedInteger left, PaddedInteger right)
        {
            // Casts to object so the null test does not recurse into this operator; two nulls are
            // equal, and null never equals an instance.
            if ((object)left == null) { return (object)right == null; }
            return left.CompareTo(right) == 0;
        }
        public static bool operator !=(PaddedInteger left, PaddedInteger right)
        {
            return !(left == right);
        }


        /// <summary>
        /// Orders by significant-digit count first, which alone decides magnitude because leading
        /// zeros are never stored: 99 sorts below 100. Packed bytes then compare in digit order,
        /// since the earlier digit sits in the high nibble. Ties go to written length, so "012"
        /// sorts above "12".
        /// </summary>
        public int CompareTo(PaddedInteger value)
        {
            // A null argument sorts below every instance.
            if (value == null) { return 1; }

            int result = Precision.CompareTo(value.Precision);
            if (result != 0) { return result; }

            if(value._value == null) { return 1; }

            result = _value.Length.CompareTo(value._value.Length);
            if (result != 0) { return result; }

            for (int i = 0; i < _value.Length; i++)
            {
                result = _value[i].CompareTo(value._value[i]);
                if (result != 0) { return result; }
            }

            result = Length.CompareTo(value.Length);
            return result;
        }
    }
}
