/*
 * Converts between bytes or integers and text over a 32-character alphabet that each subclass
 * passes to the constructor. The constructor copies the alphabet and builds a 128-entry reverse
 * table, and both byte decoding and integer reading look characters up through Decode. Byte arrays
 * are packed highest bit first, 5 bits per character, through a rolling bit buffer. Integers are
 * written as 5-bit groups from the top, and every integer reader ends in TryUInt64, with the
 * narrower ones range-checking its result. The throwing variants wrap the Try variants and turn
 * any failure into an exception.
 */
using System;
using System.Text;

namespace Foundation.Encoding
{
    /// <summary>
    /// Provides a base-class for base-32 encoding system implementations: byte arrays are written
    /// 5 bits per character without padding, integers as 5-bit groups with leading zeroes omitted.
    /// </summary>
    public abstract class Base32Encoding : IBase32Encoding
    {
        /// <summary>
        /// Index equals the 5-bit value the character stands for.
        /// </summary>
        private readonly char[] _characters;
        /// <summary>
        /// Reverse table indexed by character code: each entry is the 5-bit value of that
        /// character, or 255 when the character is not in the alphabet.
        /// </summary>
        private readonly byte[] _decode = new byte[128];

        /// <summary>
        /// Initializes a new base-32 encoding system; decoding ignores letter case.
        /// </summary>
        /// <param name="characters"></param>
        protected Base32Encoding(char[] characters)
        {
            if (characters == null)
            {
                throw new NullReferenceException("Must provide the list of characters used for the base-32 encoding process.");
            }

            // Exactly 32 characters are needed so that every 5-bit value 0..31 has one character.
            if (characters.Length != 32)
            {
                throw new ArgumentException("The character set must contain only 32 characters.");
            }

            // Copied rather than kept, so later changes to the caller's array do not alter this
            // instance.
            this._characters = new char[characters.Length];
            Array.Copy(characters, 0, this._characters, 0, characters.Length);

            // Every code starts unmapped, so characters outside the alphabet decode to 255.
            for (int i = 0; i < this._decode.Length; i++)
            {
                this._decode[i] = 255;
            }

            // Both the upper- and lower-case form are registered, so in the standard set 'a' and
            // 'A' both give 0. If two characters share a case form, the later one overwrites the
            // earlier.
            for (int i = 0; i < characters.Length; i++)
            {
                this._decode[char.ToUpperInvariant(characters[i])] = (byte)i;
                this._decode[char.ToLowerInvariant(characters[i])] = (byte)i;
            }
        }

        public int CharacterSetSize { get { return 32; } }

        /// <summary>
        /// Returns a fresh copy, so callers cannot alter the alphabet this instance uses.
        /// </summary>
        public char[] GetCharacterSet()
        {
            var result = new char[this._characters.Length];
            Array.Copy(this._characters, 0, result, 0, this._characters.Length);
            return result;
        }

        /// <summary>
        /// The position is used directly as an index, so values outside 0..31 make the array access
        /// throw.
        /// </summary>
        public char GetCharacter(int position)
        {
            return this._characters[position];
        }

        /// <summary>
        /// Decodes the input character to its binary equivalent, or 255 when the
        /// character is not part of the character set
        /// </summary>
        protected virtual byte Decode(char input)
        {
            // Characters at or above 128 would fall outside the 128-entry table, so they are
            // reported as 255 without a lookup.
            return input < 128 ? this._decode[input] : (byte)255;
        }

        public virtual bool TryDecode(char input, out byte value)
        {
            // Any result of 32 or more, in practice 255, means the character is not in the
            // alphabet, and value is reset to 0 in that case.
            value = Decode(input);
            if (value < 32)
            {
                return true;
            }

            value = 0;
            return false;
        }

        public virtual string Encode(byte[] value)
        {
            if (value == null)
            {
                // Null input gives a null string.
                return null;
            }

            // Capacity is the bit count divided by 5, rounded up: two bytes are 16 bits, and (16 +
            // 4) / 5 = 4 characters.
            var builder = new StringBuilder((value.Length * 8 + 4) / 5);
            var buffer = 0;
            var bits = 0;
            foreach (var b in value)
            {
                // Pending bits sit at the low end of buffer. Older bits that shift past the top of
                // the int are never read again, because each read masks with 31 just below the
                // count in bits.
                buffer = (buffer << 8) | b;
                bits += 8;
                // Emits one character per complete 5-bit group, highest pending bits first. For
                // the single byte 0xFF in the standard set, bits goes from 8 to 3, and the index
                // is (255 >> 3) & 31 = 31, which is '7'.
                while (bits >= 5)
                {
                    bits -= 5;
                    builder.Append(this._characters[(buffer >> bits) & 31]);
                }
            }

            // The last character carries the remaining bits, filled out with zeroes.
            if (bits > 0)
            {
                // Continuing the 0xFF example, 3 bits remain and (255 << 2) & 31 = 28, which is
                // '4', so the result is "74".
                builder.Append(this._characters[(buffer << (5 - bits)) & 31]);
            }

            return builder.ToString();
        }

        public virtual byte[] GetBytes(string value)
        {
            if (!TryGetBytes(value, out var result, out var fault))
            {
                // fault, when set, is the exception built for the offending character; otherwise a
                // general argument exception is thrown.
                throw fault ?? new ArgumentException("Invalid base-32 encoded value provided.");
            }

            return result;
        }

        public virtual bool TryGetBytes(string value, out byte[] result)
        {
            // Drops the fault and reports only success or failure.
            return TryGetBytes(value, out result, out var _);
        }

        protected virtual bool TryGetBytes(string value, out byte[] result, out Exception fault)
        {
            fault = null;
            result = null;
            if (value == null)
            {
                // Null input succeeds with a null result, matching Encode(null).
                return true;
            }

            // The helper returns the text to read and the range start..end within it, and only
            // that range is decoded.
            value = BinaryTextEncoding.PrepareEncodedInput(value, out var start, out var end);
            var length = Math.Max(end - start, 0);
            // Only whole bytes are kept, so trailing bits that do not fill a byte are dropped,
            // including the zero fill that Encode adds. "74" is 10 bits, and 2 * 5 / 8 gives 1
            // byte.
            var output = new byte[length * 5 / 8];
            var buffer = 0;
            var bits = 0;
            var index = 0;
            for (var i = start; i < end; i++)
            {
                var decoded = Decode(value[i]);
                if (decoded > 31)
                {
                    // A character outside the alphabet stops decoding and reports failure with no
                    // partial result.
                    fault = BinaryTextEncoding.ThrowInvalidCharacter(value, i);
                    return false;
                }

                // At most 7 bits stay pending before 5 more are added, so keeping the low 12 bits
                // covers every read.
                buffer = ((buffer << 5) | decoded) & 0xFFF;
                bits += 5;
                if (bits >= 8)
                {
                    bits -= 8;
                    // Continuing "74": 31 then 28 give buffer 1020 with 10 bits, and one byte is
                    // taken with bits at 2, so 1020 >> 2 = 255.
                    output[index++] = (byte)(buffer >> bits);
                }
            }

            result = output;
            return true;
        }

        private string EncodeInteger(ulong value, int bitCount)
        {
            if (value == 0)
            {
                // Zero has no non-zero group, so it is written as the alphabet's first character
                // instead of an empty string.
                return this._characters[0].ToString();
            }

            // 13 characters hold the widest case, 64 bits.
            var builder = new StringBuilder(13);
            // Starts at the highest 5-bit boundary inside the width: 8 bits start at shift 5, 16
            // at 15, 32 at 30 and 64 at 60. For example, 33 as an int in the standard set has zero
            // groups until shift 5 gives 1 and shift 0 gives 1, so the text is "BB".
            for (var shift = ((bitCount - 1) / 5) * 5; shift >= 0; shift -= 5)
            {
                var group = (int)((value >> shift) & 31);

                // left-most zeroes are ommitted from the string.
                if (builder.Length == 0 && group == 0)
                {
                    continue;
                }

                builder.Append(this._characters[group]);
            }

            return builder.ToString();
        }

        public virtual string Encode(byte value) => EncodeInteger(value, 8);
        /// <summary>
        /// Signed values are reinterpreted as unsigned of the same width. For example, -1 as an int
        /// encodes the 32 bits of uint.MaxValue as seven characters, led by group 3.
        /// </summary>
        public virtual string Encode(short value) => EncodeInteger((ushort)value, 16);
        public virtual string Encode(int value) => EncodeInteger((uint)value, 32);
        public virtual string Encode(long value) => EncodeInteger((ulong)value, 64);
        public virtual string Encode(ushort value) => EncodeInteger(value, 16);
        public virtual string Encode(uint value) => EncodeInteger(value, 32);
        public virtual string Encode(ulong value) => EncodeInteger(value, 64);

        /// <summary>
        /// For a null string the length becomes 0, which TryUInt64 accepts as the value 0.
        /// </summary>
        public virtual byte ToByte(string value) => ToByte(value, 0, value?.Length ?? 0);
        /// <summary>
        /// Any failure becomes an OverflowException, including an invalid character or a range
        /// outside the string.
        /// </summary>
        public virtual byte ToByte(string value, int startIndex, int length) => TryByte(value, startIndex, length, out var result) ? result : throw new OverflowException();
        public virtual short ToInt16(string value) => ToInt16(value, 0, value?.Length ?? 0);
        public virtual short ToInt16(string value, int startIndex, int length) => TryInt16(value, startIndex, length, out var result) ? result : throw new OverflowException();
        public virtual int ToInt32(string value) => ToInt32(value, 0, value?.Length ?? 0);
        public virtual int ToInt32(string value, int startIndex, int length) => TryInt32(value, startIndex, length, out var result) ? result : throw new OverflowException();
        public virtual long ToInt64(string value) => ToInt64(value, 0, value?.Length ?? 0);
        public virtual long ToInt64(string value, int startIndex, int length) => TryInt64(value, startIndex, length, out var result) ? result : throw new OverflowException();
        public virtual ushort ToUInt16(string value) => ToUInt16(value, 0, value?.Length ?? 0);
        public virtual ushort ToUInt16(string value, int startIndex, int length) => TryUInt16(value, startIndex, length, out var result) ? result : throw new OverflowException();
        public virtual uint ToUInt32(string value) => ToUInt32(value, 0, value?.Length ?? 0);
        public virtual uint ToUInt32(string value, int startIndex, int length) => TryUInt32(value, startIndex, length, out var result) ? result : throw new OverflowException();
        public virtual ulong ToUInt64(string value) => ToUInt64(value, 0, value?.Length ?? 0);
        public virtual ulong ToUInt64(string value, int startIndex, int length) => TryUInt64(value, startIndex, length, out var result) ? result : throw new OverflowException();

        public virtual bool TryByte(string value, out byte result) => TryByte(value, 0, value?.Length ?? 0, out result);
        public virtual bool TryInt16(string value, out short result) => TryInt16(value, 0, value?.Length ?? 0, out result);
        public virtual bool TryInt32(string value, out int result) => TryInt32(value, 0, value?.Length ?? 0, out result);
        public virtual bool TryInt64(string value, out long result) => TryInt64(value, 0, value?.Length ?? 0, out result);
        public virtual bool TryUInt16(string value, out ushort result) => TryUInt16(value, 0, value?.Length ?? 0, out result);
        public virtual bool TryUInt32(string value, out uint result) => TryUInt32(value, 0, value?.Length ?? 0, out result);
        public virtual bool TryUInt64(string value, out ulong result) => TryUInt64(value, 0, value?.Length ?? 0, out result);

        public virtual bool TryByte(string value, int startIndex, int length, out byte result)
        {
            // Narrow readers first decode the full value as 64 bits, then check that it fits the
            // target width.
            var success = TryUInt64(value, startIndex, length, out var processed) && processed <= byte.MaxValue;
            result = success ? (byte)processed : (byte)0;
            return success;
        }

        public virtual bool TryInt16(string value, int startIndex, int length, out short result)
        {
            // The limit is ushort.MaxValue, not short.MaxValue, so text from Encode(short) for a
            // negative value reads back: "B777" in the standard set is 65535, which the cast turns
            // into -1.
            var success = TryUInt64(value, startIndex, length, out var processed) && processed <= ushort.MaxValue;
            result = success ? (short)processed : (short)0;
            return success;
        }

        public virtual bool TryInt32(string value, int startIndex, int length, out int result)
        {
            // Values above int.MaxValue wrap to negative ints through the cast, which mirrors
            // Encode(int).
            var success = TryUInt64(value, startIndex, length, out var processed) && processed <= uint.MaxValue;
            result = success ? (int)processed : 0;
            return success;
        }

        public virtual bool TryInt64(string value, int startIndex, int length, out long result)
        {
            // No range check is needed here, because TryUInt64 already limits the value to 64
            // bits. Large values wrap to negative through the cast, and a failure leaves 0.
            var success = TryUInt64(value, startIndex, length, out var processed);
            result = (long)processed;
            return success;
        }

        public virtual bool TryUInt16(string value, int startIndex, int length, out ushort result)
        {
            var success = TryUInt64(value, startIndex, length, out var processed) && processed <= ushort.MaxValue;
            result = success ? (ushort)processed : (ushort)0;
            return success;
        }

        public virtual bool TryUInt32(string value, int startIndex, int length, out uint result)
        {
            var success = TryUInt64(value, startIndex, length, out var processed) && processed <= uint.MaxValue;
            result = success ? (uint)processed : 0u;
            return success;
        }

        /// <summary>
        /// Reads the characters left to right, 5 bits each; white-space is skipped, and a value
        /// wider than 64 bits fails.
        /// </summary>
        public virtual bool TryUInt64(string value, int startIndex, int length, out ulong result)
        {
            result = 0UL;
            if (value == null)
            {
                // A null string counts as the empty value 0 only when reading starts at position
                // 0.
                return (startIndex == 0);
            }

            var endIndex = startIndex + length;
            // A range that reaches outside the string fails instead of throwing. A negative length
            // gives an empty range and the value 0.
            if (startIndex < 0 || endIndex > value.Length)
            {
                return false;
            }

            for (; startIndex < endIndex; ++startIndex)
            {
                var character = value[startIndex];
                // White-space anywhere in the range is ignored, so "B B" reads like "BB".
                if (char.IsWhiteSpace(character))
                {
                    continue;
                }

                // A set bit among the top 5 would be lost by the next shift, so such input fails.
                // For 13 characters, the first must decode to 15 or less, which still reaches
                // ulong.MaxValue.
                if (!TryDecode(character, out var decoded) || (result >> 59) != 0)
                {
                    result = 0UL;
                    return false;
                }

                result = (result << 5) | decoded;
            }

            return true;
        }
    }

    /// <summary>
    /// Base-32 encoding using the standard character set.
    /// </summary>
    public class Base32StandardEncoding : Base32Encoding
    {
        public Base32StandardEncoding()
            : base("ABCDEFGHIJKLMNOPQRSTUVWXYZ234567".ToCharArray())
        {
        }
    }

    /// <summary>
    /// Base-32 encoding using the extended-hex character set, which keeps the sort order of values.
    /// </summary>
    public class Base32HexEncoding : Base32Encoding
    {
        public Base32HexEncoding()
            : base("0123456789ABCDEFGHIJKLMNOPQRSTUV".ToCharArray())
        {
        }
    }

    /// <summary>
    /// Base-32 encoding using a character set without the easily confused letters I, L, O and U.
    /// </summary>
    public class Base32SafeEncoding : Base32Encoding
    {
        public Base32SafeEncoding()
            : base("0123456789ABCDEFGHJKMNPQRSTVWXYZ".ToCharArray())
        {
        }
    }
}
