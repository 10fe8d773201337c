/*
 * Stores a non-negative decimal integer as packed binary-coded decimal digits plus a padded print
 * width, so leading zeros survive a round trip ("007" stays "007"). Text, numeric and serialized
 * Value input all pass through ParseInternal. ParseInternal drops leading zeros, packs two digits
 * per byte, and records both the significant-digit count and the full width. ToCharArray, the Try*
 * conversions and ToByteArray all read that packed layout back the same way. Comparison, equality
 * and hashing include the width, so equal numbers printed at different widths are not equal.
 */
using System;
using System.Text;
using System.Runtime.Serialization;
using System.Runtime;

using Enterprise.Serialization;

namespace Enterprise
{
    [PrimaryKey(DataValue.FriendlyKey)]
    [DataRoot]
    [DataContract(Name = "PaddedInteger", Namespace = "urn:enterprise")]
    public sealed class PaddedInteger : IComparable<PaddedInteger>, IFormattable
    {
        /// <summary>
        /// Number of significant digits after leading zeros are dropped; at most 255 because
        /// ParseInternal rejects longer input.
        /// </summary>
        private byte _precision;
        /// <summary>
        /// Packed digits, two per byte, with the earlier digit in the high nibble; holds
        /// ceil(_precision / 2) bytes, and when _precision is odd the low nibble of the last byte
        /// is unused.
        /// </summary>
        private byte[] _value;
        /// <summary>
        /// Total printed width including leading zeros; ParseInternal, the byte[] constructor and
        /// PadTo all keep it at or above _precision.
        /// </summary>
        private byte _length;

        /// <summary>
        /// ASCII '0', the offset between a digit value and its character code.
        /// </summary>
        private const byte ZeroChar = 0x30;
        /// <summary>
        /// Shared zero-width instance: ToString gives an empty string and the numeric conversions
        /// give 0.
        /// </summary>
        private static readonly PaddedInteger _empty = new PaddedInteger();
        /// <summary>
        /// Used by Equals for an exact type match before it tries the other accepted types.
        /// </summary>
        private static Type _baseType = typeof(PaddedInteger);
        
        public static PaddedInteger Empty
        {
            get { return _empty; }
        }

        /// <summary>
        /// Zero width and zero precision: prints as an empty string and converts to 0.
        /// </summary>
        public PaddedInteger()
        {
            _value = new byte[0];
            _length = 0;
            _precision = 0;
        }

        public PaddedInteger(string value)
        {
            ParseInternal(value);
        }

        /// <summary>
        /// Negative input is rejected; otherwise the digits come from the decimal text of the
        /// value, so there is no padding.
        /// </summary>
        public PaddedInteger(long value)
        {
            if (value < 0)
                throw new ArgumentException("The value of a PaddedBigInteger cannot be negative.");
            ParseInternal(value.ToString());
        }

        public PaddedInteger(ulong value)
        {
            ParseInternal(value.ToString());
        }

        /// <summary>
        /// Reads the layout written by ToByteArray: the first byte is the precision, the last byte
        /// is the width, and the bytes between are packed digits. For example {3, 0x12, 0x30, 5}
        /// gives "00123". Two bytes is the minimum (no digits), and a width below the precision is
        /// raised to it.
        /// </summary>
        public PaddedInteger(byte[] value)
        {
            if (value == null)
                throw new ArgumentException("A PaddedBigInteger has a minimum binary requirement of 2 bytes.");
            if (value.Length < 2)
                throw new ArgumentException("A PaddedBigInteger has a minimum binary requirement of 2 bytes.");
            _value = new byte[value.Length - 2];
            _precision = value[0];
            Array.Copy(value, 1, _value, 0, _value.Length);
            _length = value[value.Length - 1];
            if (_length < _precision)
                _length = _precision;
        }

        /// <summary>
        /// The text form carries the data: ToString writes it with padding and the private setter
        /// reparses it, so the width round-trips.
        /// </summary>
        [FriendlyKey]
        [DataMember]
        [DataText("value", DataSetType.Content)]
        public string Value
        {
            get { return ToString(); }
            private set { ParseInternal(value); }
        }

        /// <summary>
        /// Returns the precision from the input. A precision of 7 indicates the number has up to 7 digits. The number can be zero-padded to any arbitrary precision.
        /// </summary>
        public byte Precision
        {
            get { return _precision; }
        }

        /// <summary>
        /// The padded length of the number, which is always >= Precision.
        /// </summary>
        public byte Length
        {
            get { return _length; }
        }

        /// <summary>
        /// Hashes the padded text, which matches Equals treating "7" and "007" as different.
        /// </summary>
        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }

        /// <summary>
        /// Parses a string of digits into a big number.
        /// </summary>
        public static PaddedInteger Parse(string value)
        {
            if (value == null)
                return null;
            PaddedInteger pbi = new PaddedInteger();
            pbi.ParseInternal(value);
            return pbi;
        }

        /// <summary>
        /// Any exception from Parse gives false. Because Parse(null) returns null without throwing,
        /// null input gives true with a null result.
        /// </summary>
        public static bool TryParse(string value, out PaddedInteger result)
        {
            try
            {
                result = Parse(value);
                return true;
            }
            catch
            {
                result = null;
                return false;
            }
        }

        /// <summary>
        /// Replaces all three fields from a string of digits. Leading zeros only widen _length, and
        /// every later digit is packed into _value.
        /// </summary>
        private void ParseInternal(string value)
        {
            if (value == null)
                throw new ArgumentException("Cannot initialize a PaddedBigInteger from a null reference.");
            // The cap keeps the width, taken from the input length, inside a byte.
            if (value.Length > 255)
                throw new ArgumentException("The value may not exceed 255 characters.");
            // Worst-case buffer of ceil(length / 2) bytes, sized before it is known how many
            // leading zeros will be dropped.
            int x = (value.Length / 2) + value.Length % 2;
            byte[] rawBits = new byte[x];
            byte precision = 0;
            bool leadingZeros = true;
            for (int idx = 0; idx < value.Length; idx++)
            {
                // Digit value as an offset from '0'; anything that lands above 9 is rejected.
                byte zero = (byte)(value[idx] - ZeroChar);
                if (zero > 9 || zero < 0)
                    throw new ArgumentException("The value [" + value + "] contains non-numeric characters.");
                // Stays true only until the first nonzero digit; after that it is false for good,
                // so later zeros are stored as digits.
                if (leadingZeros)
                    leadingZeros = zero == 0;
                if (!leadingZeros)
                {
                    int bidx = precision / 2;
                    // An odd count means the high nibble of this byte is already set, so the digit
                    // goes in the low nibble. An even count starts a new byte with the digit in
                    // the high nibble.
                    if ((precision & 0x01) == 1)
                        rawBits[bidx] = (byte)(zero | rawBits[bidx]);
                    else
                        rawBits[bidx] = (byte)(zero << 4);
                    precision++;
                }
            }
            // Trims to the bytes actually used. For example "00123" packs 1,2,3 into {0x12, 0x30},
            // with precision 3 and width 5.
            x = (precision / 2) + precision % 2;
            _value = new byte[x];
            // The width is the whole input length, so "000" keeps precision 0, no digit bytes and
            // width 3, and still prints "000".
            _length = (byte)value.Length;
            _precision = precision;
            Array.Copy(rawBits, 0, _value, 0, x);
        }

        /// <summary>
        /// Removes excessive zero-padding, only retaining the required precision of leading zeros.
        /// </summary>
        public PaddedInteger StripPadding()
        {
            // Sets the width to the precision, so "00123" becomes "123". A zero value has
            // precision 0, so it strips to width 0 and prints as an empty string.
            return PadTo(_precision);
        }

        public PaddedInteger FullPadding()
        {
            // Pads to the maximum width of 255 characters.
            return PadTo(byte.MaxValue);
        }

        /// <summary>
        /// The width is never narrower than the precision. The copy shares the packed array, which
        /// nothing here writes into after it is created.
        /// </summary>
        public PaddedInteger PadTo(byte length)
        {
            PaddedInteger pb = new PaddedInteger();
            pb._value = _value;
            pb._length = _precision > length ? _precision : length;
            pb._precision = _precision;
            return pb;
        }

        /// <summary>
        /// Rebuilds the ASCII digits: first the padding zeros, then the unpacked digits, for
        /// _length bytes in total.
        /// </summary>
        private byte[] ToCharArray()
        {
            byte[] ca = new byte[_length];
            // The count of padding zeros is the width minus the significant digits.
            int l = _length - _precision;
            int aidx = 0;
            for (; aidx < l; aidx++)
                ca[aidx] = ZeroChar;
            // Every byte except the last holds two real digits.
            for (int idx = 0; idx < _value.Length - 1; idx++)
            {
                ca[aidx++] = (byte)((_value[idx] >> 4) + ZeroChar);
                ca[aidx++] = (byte)((_value[idx] & 0x0f) + ZeroChar);
            }
            if (_value.Length > 0)
            {
                byte b = _value[_value.Length - 1];
                ca[aidx++] = (byte)((b >> 4) + ZeroChar);
                // With an even precision the low nibble of the last byte is a real digit; with an
                // odd precision it is unused.
                if ((_precision & 0x01) != 1)
                    ca[aidx] = (byte)((b & 0x0f) + ZeroChar);
            }
            return ca;
        }

        public override string ToString()
        {
            // A width of 0 (Empty, or a stripped zero) prints as an empty string.
            if (_length == 0)
                return string.Empty;
            byte[] ca = this.ToCharArray();
            return Encoding.UTF8.GetString(ca, 0, ca.Length);
        }

        /// <summary>
        /// Fills the format from the right. Each '0' in the format is a slot for one digit of the
        /// padded number, and every other character is copied as a literal.
        /// </summary>
        public string ToString(string format)
        {
            if (_length == 0 || format == null)
                return string.Empty;

            string number = ToString();

            // Only a capacity hint, since the output can be longer than both the format and the
            // number.
            StringBuilder sb = new StringBuilder(format.Length > number.Length ? format.Length : number.Length);

            // Copies the trailing literals until the rightmost '0' slot.
            int fidx = format.Length - 1;
            for (; fidx >= 0; fidx--)
            {
                if (format[fidx] != '0')
                    sb.Append(format[fidx]);
                else
                    break;
            }
            // Each digit, taken from the right, uses up one '0' slot, then the literals up to the
            // next slot are copied. Once the slots run out, the remaining digits are still
            // appended.
            for (int nidx = number.Length - 1; nidx >= 0; nidx--)
            {
                sb.Append(number[nidx]);
                fidx--;
                for (; fidx >= 0; fidx--)
                {
                    if (format[fidx] != '0')
                        sb.Append(format[fidx]);
                    else
                        break;
                }
            }
            // Any format characters left over are copied as they are; unused '0' slots become left
            // padding. For example "7" with "000-00" gives "000-07", and "12345" gives "123-45".
            for (; fidx >= 0; fidx--)
                sb.Append(format[fidx]);
            // The text was built right to left, so it is reversed in place.
            int i = sb.Length - 1;
            for (int idx = 0; idx < sb.Length / 2; idx++)
            {
                char ch = sb[idx];
                sb[idx] = sb[i];
                sb[i--] = ch;
            }
            return sb.ToString();
        }

        /// <summary>
        /// The provider is ignored; only the '0'-slot format applies.
        /// </summary>
        public string ToString(string format, IFormatProvider formatProvider)
        {
            return this.ToString(format);
        }

        /// <summary>
        /// TrySigned produces the value; each narrow Try method then applies its own range check.
        /// </summary>
        public bool TryByte(out byte value)
        {
            long result;
            if (!TrySigned(out result, 3) || result > byte.MaxValue || result < 0)
            {
                value = 0;
                return false;
            }
            value = (byte)result;
            return true;
        }

        public bool TryInt16(out short value)
        {
            long result;
            if (!TrySigned(out result, 5) || result > short.MaxValue || result < short.MinValue)
            {
                value = 0;
                return false;
            }
            value = (short)result;
            return true;
        }

        public bool TryInt32(out int value)
        {
            long result;
            if (!TrySigned(out result, 10) || result > int.MaxValue || result < int.MinValue)
            {
                value = 0;
                return false;
            }
            value = (int)result;
            return true;
        }

        public bool TryInt64(out long value)
        {
            return TrySigned(out value, 19);
        }

        /// <summary>
        /// Rebuilds the number digit by digit in the same order as ToCharArray and rejects more
        /// than 19 significant digits. A 19-digit value above long.MaxValue either overflows into
        /// the catch or wraps below zero, and both cases give false. No digits gives 0 and true.
        /// </summary>
        private bool TrySigned(out long value, int maxPrecision)
        {
            if (Precision > 19)
            {
                value = 0;
                return false;
            }
            try
            {
                long v = 0;
                for (int i = 0; i < _value.Length - 1; i++)
                {
                    v = v * 10 + (_value[i] >> 4);
                    v = v * 10 + (_value[i] & 0x0f);
                }
                if (_value.Length > 0)
                {
                    byte x = _value[_value.Length - 1];
                    v = v * 10 + (x >> 4);
                    if ((_precision & 0x01) != 1)
                        v = v * 10 + (x & 0x0f);
                }
                value = v;
                return v >= 0;
            }
            catch
            {
            }
            value = 0;
            return false;
        }

        public bool TryUInt16(out ushort value)
        {
            ulong result;
            if (!TryUnsigned(out result, 5) || result > ushort.MaxValue)
            {
                value = 0;
                return false;
            }
            value = (ushort)result;
            return true;
        }

        public bool TryUInt32(out uint value)
        {
            ulong result;
            if (!TryUnsigned(out result, 10) || result > uint.MaxValue)
            {
                value = 0;
                return false;
            }
            value = (uint)result;
            return true;
        }

        public bool TryUInt64(out ulong value)
        {
            return TryUnsigned(out value, 20);
        }

        /// <summary>
        /// Rejects more significant digits than the target type can hold (for example 5 for ushort,
        /// so 99999 passes here and is stopped by the range check in TryUInt16). The checked block
        /// turns any overflow into an exception, which the catch reports as false.
        /// </summary>
        private bool TryUnsigned(out ulong value, int maxPrecision)
        {
            if (Precision > maxPrecision)
            {
                value = 0;
                return false;
            }
            try
            {
                checked
                {
                    ulong v = 0;
                    for (int i = 0; i < _value.Length - 1; i++)
                    {
                        v = v * 10 + (uint)(_value[i] >> 4);
                        v = v * 10 + (uint)(_value[i] & 0x0f);
                    }
                    if (_value.Length > 0)
                    {
                        byte x = _value[_value.Length - 1];
                        v = v * 10 + (uint)(x >> 4);
                        if ((_precision & 0x01) != 1)
                            v = v * 10 + (uint)(x & 0x0f);
                    }
                    value = v;
                    return true;
                }
            }
            catch
            {
            }
            value = 0;
            return false;
        }

        public string ToString(IFormatProvider provider)
        {
            return ToString();
        }

        /// <summary>
        /// Each To* method throws InvalidCastException whenever the matching Try* method reports
        /// failure.
        /// </summary>
        public byte ToByte()
        {
            byte result;
            if (TryByte(out result))
                return result;
            throw new InvalidCastException("Unable to convert the padded integer into a 8-bit integer.");
        }

        public byte ToByte(IFormatProvider provider)
        {
            return ToByte();
        }

        public short ToInt16()
        {
            short result;
            if (TryInt16(out result))
                return result;
            throw new InvalidCastException("Unable to convert the padded integer into a 16-bit integer.");
        }

        public short ToInt16(IFormatProvider provider)
        {
            return ToInt16();
        }

        public int ToInt32()
        {
            int result;
            if (TryInt32(out result))
                return result;
            throw new InvalidCastException("Unable to convert the padded integer into a 32-bit integer.");
        }

        public int ToInt32(IFormatProvider provider)
        {
            return ToInt32();
        }

        public long ToInt64()
        {
            long result;
            if (TryInt64(out result))
                return result;
            throw new InvalidCastException("Unable to convert the padded integer into a 64-bit integer.");
        }

        public long ToInt64(IFormatProvider provider)
        {
            return ToInt64();
        }

        public ushort ToUInt16()
        {
            ushort result;
            if (TryUInt16(out result))
                return result;
            throw new InvalidCastException("Unable to convert the padded integer into an unsigned 16-bit integer.");
        }

        public ushort ToUInt16(IFormatProvider provider)
        {
            return ToUInt16();
        }

        public uint ToUInt32()
        {
            uint result;
            if (TryUInt32(out result))
                return result;
            throw new InvalidCastException("Unable to convert the padded integer into an unsigned 32-bit integer.");
        }

        public uint ToUInt32(IFormatProvider provider)
        {
            return ToUInt32();
        }

        public ulong ToUInt64()
        {
            ulong result;
            if (TryUInt64(out result))
                return result;
            throw new InvalidCastException("Unable to convert the padded integer into an unsigned 64-bit integer.");
        }

        public ulong ToUInt64(IFormatProvider provider)
        {
            return ToUInt64();
        }

        /// <summary>
        /// Writes precision, packed digits, then width, which is the layout the byte[] constructor
        /// reads.
        /// </summary>
        public byte[] ToByteArray()
        {
            byte[] rb = new byte[_value.Length + 2];
            rb[0] = Precision;
            Array.Copy(_value, 0, rb, 1, _value.Length);
            rb[rb.Length - 1] = Length;
            return rb;
        }

        /// <summary>
        /// A null string converts to a null reference; any other string goes through Parse and can
        /// throw.
        /// </summary>
        public static implicit operator PaddedInteger(string right)
        {
            return right == null ? default(PaddedInteger) : PaddedInteger.Parse(right);
        }

        /// <summary>
        /// The integer conversions go through the constructors, so a negative signed value throws
        /// ArgumentException.
        /// </summary>
        public static implicit operator PaddedInteger(byte right)
        {
            return new PaddedInteger(right);
        }

        public static implicit operator PaddedInteger(short right)
        {
            return new PaddedInteger(right);
        }

        public static implicit operator PaddedInteger(int right)
        {
            return new PaddedInteger(right);
        }

        public static implicit operator PaddedInteger(long right)
        {
            return new PaddedInteger(right);
        }

        public static implicit operator PaddedInteger(byte[] right)
        {
            return new PaddedInteger(right);
        }

        public static implicit operator PaddedInteger(ushort right)
        {
            return new PaddedInteger(right);
        }

        public static implicit operator PaddedInteger(uint right)
        {
            return new PaddedInteger(right);
        }

        public static implicit operator PaddedInteger(ulong right)
        {
            return new PaddedInteger(right);
        }

        public static explicit operator string (PaddedInteger cast)
        {
            return cast == null ? null : cast.ToString();
        }

        /// <summary>
        /// Each explicit numeric cast throws InvalidCastException for null or for a value outside
        /// the target range.
        /// </summary>
        public static explicit operator byte(PaddedInteger cast)
        {
            if (cast == null)
                throw new InvalidCastException("Unable to cast a null reference to an Byte.");
            return cast.ToByte(null);
        }

        public static explicit operator short(PaddedInteger cast)
        {
            if (cast == null)
                throw new InvalidCastException("Unable to cast a null reference to an Int16.");
            return cast.ToInt16(null);
        }

        public static explicit operator int(PaddedInteger cast)
        {
            if (cast == null)
                throw new InvalidCastException("Unable to cast a null reference to an Int32.");
            return cast.ToInt32(null);
        }

        public static explicit operator long(PaddedInteger cast)
        {
            if (cast == null)
                throw new InvalidCastException("Unable to cast a null reference to an Int64.");
            return cast.ToInt64(null);
        }

        public static explicit operator ushort(PaddedInteger cast)
        {
            if (cast == null)
                throw new InvalidCastException("Unable to cast a null reference to an Int16.");
            return cast.ToUInt16(null);
        }

        public static explicit operator uint(PaddedInteger cast)
        {
            if (cast == null)
                throw new InvalidCastException("Unable to cast a null reference to an UInt32.");
            return cast.ToUInt32(null);
        }

        public static explicit operator ulong(PaddedInteger cast)
        {
            if (cast == null)
                throw new InvalidCastException("Unable to cast a null reference to an UInt64.");
            return cast.ToUInt64(null);
        }

        public static explicit operator byte[] (PaddedInteger cast)
        {
            return cast == null ? null : cast.ToByteArray();
        }

        /// <summary>
        /// Accepts another PaddedInteger, or a string, integer or byte[] converted through the
        /// implicit operators. Equality is CompareTo returning 0, so the width must also match.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            Type t = obj.GetType();
            if (t == _baseType)
                return this.CompareTo((PaddedInteger)obj) == 0;
            // The type code from OpenIdentifier.GetIdentifierCode picks the cast. Each cast value
            // then converts implicitly to PaddedInteger before comparison.
            switch (OpenIdentifier.GetIdentifierCode(obj))
            {
                case IdentifierType.String:
                    return this.CompareTo((string)obj) == 0;
                case IdentifierType.Byte:
                    return this.CompareTo((byte)obj) == 0;
                case IdentifierType.Int16:
                    return this.CompareTo((short)obj) == 0;
                case IdentifierType.Int32:
                    return this.CompareTo((int)obj) == 0;
                case IdentifierType.Int64:
                    return this.CompareTo((long)obj) == 0;
                case IdentifierType.UInt16:
                    return this.CompareTo((ushort)obj) == 0;
                case IdentifierType.UInt32:
                    return this.CompareTo((uint)obj) == 0;
                case IdentifierType.UInt64:
                    return this.CompareTo((ulong)obj) == 0;
            }
            // A byte[] is decoded with the ToByteArray layout; any other type is unequal.
            return t == typeof(byte[]) && this.CompareTo((byte[])obj) == 0;
        }

        /// <summary>
        /// Two nulls are equal; a null left side against a non-null right side is unequal.
        /// Otherwise CompareTo decides, and it treats a null right side as smaller.
        /// </summary>
        public static bool operator ==(PaddedInteger left, PaddedInteger right)
        {
            return (object)left == null ? (object)right == null : left.CompareTo(right) == 0;
        }

        public static bool operator !=(PaddedInteger left, PaddedInteger right)
        {
            return !(left == right);
        }

        /// <summary>
        /// Orders by digit count, then by packed digits, then by width, so "7" sorts before "007",
        /// which sorts before "10".
        /// </summary>
        public int CompareTo(PaddedInteger value)
        {
            if (object.ReferenceEquals(value, null))
                return 1;
            // Because leading zeros are dropped, a value with more significant digits is
            // numerically larger.
            int index = this.Precision.CompareTo(value.Precision);
            if (index != 0)
                return index;
            if (value._value == null)
                return 1;
            index = this._value.Length.CompareTo(value._value.Length);
            if (index != 0)
                return index;
            // Comparing packed bytes in order matches comparing the numbers, because each byte
            // holds the earlier digit in its high nibble.
            for (int idx = 0; idx < _value.Length; idx++)
            {
                index = this._value[idx].CompareTo(value._value[idx]);
                if (index != 0)
                    return index;
            }
            // Same digits: the wider padding sorts after.
            index = this.Length.CompareTo(value.Length);
            return index;
        }
    }
}
