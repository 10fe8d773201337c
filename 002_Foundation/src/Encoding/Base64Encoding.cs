using System;
using System.Text;

namespace Foundation.Encoding
{
    /// <summary>
    /// Provides a base-class for base-64 encoding system implementations
    /// </summary>
    public abstract partial class Base64Encoding : IBase64Encoding
    {
        /// <summary>
        /// Gets the character-set used by the encoding system
        /// </summary>
        private char[] _characters;

        /// <summary>
        /// Decodes the input character to its binary equivalent
        /// </summary>
        /// <returns></returns>
        protected abstract byte Decode(char input);

        /// <summary>
        /// Initializes a new base-64 encoding system
        /// </summary>
        /// <param name="characters"></param>
        protected Base64Encoding(char[] characters)
        {
            // Only null and a length other than 64 are rejected; duplicate characters are
            // accepted, in which case the text decodes by Decode alone and not by searching this
            // array.
            if (characters == null)
            {
                throw new NullReferenceException("Must provide the list of characters used for the base-64 encoding process.");
            }

            if (characters.Length != 64)
            {
                throw new ArgumentException("The character set must contain only 64 characters.");
            }

            // The caller's array is copied so that later changes to it cannot alter the alphabet
            // used for encoding.
            this._characters = new char[characters.Length];
            Array.Copy(characters, 0, this._characters, 0, characters.Length);
        }

        /// <summary>
        /// Gets the size of the character set underlying the encoding system
        /// </summary>
        public int CharacterSetSize { get { return 64; } }

        /// <summary>
        /// Gets the list of characters used for the encoding system
        /// </summary>
        public char[] GetCharacterSet()
        {
            // A copy is returned so that callers cannot change the alphabet held by this instance.
            var result = new char[this._characters.Length];
            Array.Copy(this._characters, 0, result, 0, this._characters.Length);

            return result;
        }

        /// <summary>
        /// Gets the character in the encoding system occupying the specified position
        /// </summary>
        /// <param name="position"></param>
        /// <returns></returns>
        public char GetCharacter(Int32 position)
        {
            // Positions outside 0 to 63 throw IndexOutOfRangeException from the array access.
            return _characters[position];
        }

        /// <summary>
        /// Encodes the binary value to its textual representation.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public virtual String Encode(Byte[] value)
        {
            return EncodeInternal(value);
        }

        /// <summary>
        /// Writes the encoded text for a portion of the input. 
        /// </summary>
        /// <param name="walkable"></param>
        /// <param name="finalBlockSize"></param>
        /// <param name="read"></param>
        /// <param name="write"></param>
        /// <param name="table"></param>
        protected virtual unsafe void EncodeBlocks(Int32 walkable, Int32 finalBlockSize, Byte* read, Char* write, Char* table)
        {
            //each 3-byte block is parsed to 
            //4 characters within the final value.
            for (int i = 0; i < walkable; i += 3)
            {
                //the position within the character table is found by setting the first six bits of each value
                //to the table's index value. The first value sets the 6 bits of the first character and the 
                //first 2 bits of the second, the second sets the remaining 4 bits of the second character and the 
                //first four bits of the third, the third sets the remaining 2 bits of the third and the six bits
                //for the fourth character.

                //the read pointer moves 3 bytes, and the write pointer moves four characters per iteration
                *write = table[(*read & 0xFC) >> 2];
                // The second character takes the low 2 bits of byte one and the high 4 bits of
                // byte two. For bytes 0x4D, 0x61 this is (1 << 4) | 6 = 22.
                write[1] = table[((*read & 3) << 4) | ((read[1] & 0xF0) >> 4)];
                // The third character takes the low 4 bits of byte two and the high 2 bits of byte
                // three.
                write[2] = table[((read[1] & 0xF) << 2) | (read[2] & 0xC0) >> 6];
                write[3] = table[read[2] & 0x3F];

                // The pointers are advanced only after all four characters are written, because
                // every write above reads from the same three-byte window.
                write = &write[4];
                read = &read[3];
            }

            // Any trailing bytes are written without '=' padding, so one leftover byte gives 2
            // characters and two leftover bytes give 3.
            if (finalBlockSize == 1)
            {
                EncodeFinalBlock(read, write, table);
            }
            else if (finalBlockSize == 2)
            {
                EncodeFinalTwoBlocks(read, write, table);
            }
        }

        /// <summary>
        /// Writes the encoded text for a single final byte
        /// </summary>
        /// <param name="read"></param>
        /// <param name="write"></param>
        /// <param name="table"></param>
        protected virtual unsafe void EncodeFinalBlock(Byte* read, Char* write, Char* table)
        {
            //the first character is formed by extracting the first 6 bits from the source.
            //shift the first six bits of the first byte onto the ending character.
            *write = table[(*read & 0xFC) >> 2];

            //the remainder first bits in the first bit are shifted to the beginning of the 
            //second character, the remainder is supplemented with zeroes.
            write[1] = table[(*read & 3) << 4];
        }

        /// <summary>
        /// Writes the encoded text for two final bytes
        /// </summary>
        /// <param name="read"></param>
        /// <param name="write"></param>
        /// <param name="table"></param>
        protected virtual unsafe void EncodeFinalTwoBlocks(Byte* read, Char* write, Char* table)
        {
            //the first character is formed by extracting the first 6 bits from the source.
            //shift the first six bits of the first byte onto the ending character.
            *write = table[(*read & 0xFC) >> 2];

            //the remainder first bits in the first bit are shifted to the beginning of the 
            //second character, the remainder of the second block is combined with it.
            write[1] = table[((*read & 3) << 4) | ((read[1] & 0xF0) >> 4)];

            //the last character's bits are the remaining four bits of the second block, shifted
            //to the front anwd with the remainder supplemented with zeroes.
            write[2] = table[(read[1] & 0xF) << 2];
        }

        /// <summary>
        /// Gets the maximum number of characters which can represent a block within the content
        /// </summary>
        /// <param name="finalBlockSize"></param>
        /// <returns></returns>
        protected virtual Int32 SizeCharacterBlock(Int32 finalBlockSize)
        {
            // For example, 4 bytes are one full block of 4 characters plus a final block of 1
            // byte, which needs 2 more characters, so 6 in total.
            if (finalBlockSize == 1)
            {
                return 2;
            }

            if (finalBlockSize == 2)
            {
                return 3;
            }

            return 0;
        }

        /// <summary>
        /// Attempts to decode the character to its binary equivalent in the encoding system
        /// </summary>
        /// <param name="input"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public virtual Boolean TryDecode(Char input, out Byte value)
        {
            // Decode returns 255 for characters outside the alphabet, so any result of 64 or more
            // is treated as invalid.
            value = Decode(input);
            if (value < 64)
            {
                return true;
            }

            value = 0;
            return false;
        }

        /// <summary>
        /// Gets the binary value represented by the base-64 encoded string value.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentException"/>
        public virtual Byte[] GetBytes(String value)
        {
            // Null input counts as success, so GetBytes(null) returns null and does not throw.
            if (!TryGetBytes(value, out var result, out var fault))
            {
                throw fault ?? new ArgumentException("Invalid base-64 encoded value provided.");
            }

            return result;
        }

        /// <summary>
        /// Attempts to parse the base-64 encoded string to its binary value
        /// </summary>
        /// <param name="value"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public virtual Boolean TryGetBytes(String value, out Byte[] result)
        {
            return TryGetBytes(value, out result, out var _);
        }

        /// <summary>
        /// Attempts to parse the base-64 encoded string to its binary value, when unsuccessful
        /// gets the exception describing the problem with the input.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="result"></param>
        /// <param name="fault"></param>
        /// <returns></returns>
        protected virtual unsafe Boolean TryGetBytes(String value, out Byte[] result, out Exception fault)
        {
            fault = null;

            //null inputs represent null values, and therefore are successful
            if (value == null)
            {
                result = null;
                return true;
            }

            //gets the bounds of the actual content to decode
            value = BinaryTextEncoding.PrepareEncodedInput(value, out var start, out var end);
            // PrepareEncodedInput has already trimmed whitespace and trailing '=', so the length
            // counts only data characters.
            var length = end - start;

            //empty values represent empty arrays, and therefore are successful
            if (length == 0)
            {
                result = new Byte[0];
                return true;
            }

            /* base-64 representes 4 characters for every 3 bytes, figure out how for the remainder
             * to anticipate the size of the result array.
            */
            var remainder = length % 4;
            // Each full group of 4 characters yields 3 bytes. A remainder of 2 adds 1 byte and a
            // remainder of 3 adds 2 bytes. For example, 6 characters give 3 + 1 = 4 bytes. A
            // remainder of 1 also adds a byte, although it carries only 6 bits.
            var requiredSize = ((length - remainder) / 4) * 3;
            switch (remainder)
            {
                case 1:
                case 2:
                    requiredSize += 1;
                    break;
                case 3:
                    requiredSize += 2;
                    break;
            }

            result = null;
            // The buffer must start zeroed, because DecodeContent ORs bits into each byte instead
            // of assigning them.
            var preliminary = new Byte[requiredSize];
            // Pinning the string and the buffer keeps their addresses fixed while the raw pointers
            // are in use.
            fixed (Char* input = value)
            {
                fixed (Byte* preliminaryBuffer = preliminary)
                {
                    //attempts the decoding process, stopping when there's a problem with the input
                    if (!DecodeContent(start, end, input, preliminaryBuffer, out fault))
                    {
                        return false;
                    }
                }
            }

            result = preliminary;
            return true;
        }

        /// <summary>
        /// Reads the underlying characters from the segment of the string value provided, decoding the 
        /// binary value represented by those characters until there's an unacceptable character in the sequence.
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <param name="value"></param>
        /// <param name="output"></param>
        /// <returns></returns>
        protected virtual unsafe Boolean DecodeContent(Int32 start, Int32 end, Char* value, Byte* output, out Exception fault)
        {
            //the characters are used 6-bits at a time to rebuild the binary value, wherein the first character
            //is assumed to occupy the 6 front-most bits of the target. As characters are read, the remainder of 
            //the front-most bits are combined with the preceding value
            value += start;
            // bitsLeft counts the free bits remaining in the current output byte. It always moves
            // through the cycle 8, 2, 4, 6, 8 as characters are read.
            var bitsLeft = 8;
            for (; start < end; start++)
            {
                var binary = Decode(*value);

                //sentinel (flag) values have high-bit set; which would otherwise represent invalid characters
                if (binary > 63)
                {
                    // The reported position is an index into the string after preparation, which
                    // can differ from the caller's text once interior whitespace has been removed.
                    fault = BinaryTextEncoding.ThrowInvalidCharacter(*value, start);
                    return false;
                }

                //if the current register supports 6 bits of inbound data, shift the complete value left
                //to where the 6 front-most bits no longer contain data, and OR the bits onto the result.
                if (bitsLeft > 6)
                {
                    *output = (Byte)((binary << (bitsLeft - 6)) | *output);
                    // Reaching this branch is possible only from 8 free bits, because 6 free bits
                    // take the other branch. After it, 2 free bits remain.
                    bitsLeft -= 6;
                }

                else
                {
                    //otherwise shift the binary value right to fit the remainder bits and OR those bits to the 
                    //current value
                    *output = (Byte)((binary >> (6 - bitsLeft)) | *output);

                    //when the left bits are depleted, the next byte should occupy the post-remainder bits
                    ++output;
                    // Moving to a new byte gives 8 free bits. The 6 - bitsLeft bits already spent
                    // are subtracted, so the count changes by +2. For example, 2 free bits become
                    // 4.
                    bitsLeft += 2;

                    //shift the remainder into the third-8 bits, and place it in the result
                    if (start + 1 < end)
                    {
                        *output = (Byte)(binary << bitsLeft);
                    }
                }

                ++value;
            }

            fault = null;

            //the content was parsed successfully
            return true;
        }

        /// <summary>
        /// Encodes the binary value to its textual representation.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public virtual String Encode(Byte value)
        {
            //the maximum number of bits which can represent this value is 8,
            //so therefore it can be encoded in up-to 2 characters

            if (value == 0)
            {
                // Zero is returned as the first alphabet character, because Append skips leading
                // zeros and would otherwise produce an empty string.
                return this._characters[0].ToString();
            }

            var builder = new StringBuilder();
            // The top group is only 2 bits wide, since 8 = 2 + 6. For example, 200 gives groups 3
            // and 8.
            Append(builder, (value >> 6) & 3);
            Append(builder, value & 63);

            return builder.ToString();
        }

        /// <summary>
        /// Encodes the binary value to its textual representation.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public virtual String Encode(Int16 value)
        {
            //the maximum number of bits which can represent this value is 16,
            //so therefore it can be encoded in up-to 3 characters
            if (value == 0)
            {
                return this._characters[0].ToString();
            }

            var builder = new StringBuilder();
            // The top group is 4 bits wide, since 16 = 4 + 6 + 6. For a negative Int16, the sign
            // extension is masked off, so -1 encodes the same as 0xFFFF.
            Append(builder, (value >> 12) & 15);
            Append(builder, (value >> 6) & 63);
            Append(builder, value & 63);

            return builder.ToString();
        }

        /// <summary>
        /// Encodes the binary value to its textual representation.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public virtual String Encode(Int32 value)
        {
            //the maximum number of bits which can represent this value is 32,
            //so therefore it can be encoded in up-to 6 characters
            if (value == 0)
            {
                return this._characters[0].ToString();
            }

            var builder = new StringBuilder();
            // Groups are 2 + 6×5 = 32 bits. Masking the arithmetic shift keeps the sign bits of
            // negative values from spilling into the result.
            Append(builder, (value >> 30) & 3);
            Append(builder, (value >> 24) & 63);
            Append(builder, (value >> 18) & 63);
            Append(builder, (value >> 12) & 63);
            Append(builder, (value >> 6) & 63);
            Append(builder, value & 63);

            return builder.ToString();
        }

        /// <summary>
        /// Encodes the binary value to its textual representation.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public virtual String Encode(Int64 value)
        {
            //the maximum number of bits which can represent this value is 64,
            //so therefore it can be encoded in up-to 11 characters
            if (value == 0)
            {
                return this._characters[0].ToString();
            }

            var builder = new StringBuilder();
            // Groups are 4 + 6×10 = 64 bits, which gives at most 11 characters.
            Append(builder, (int)((value >> 60) & 15L));
            Append(builder, (int)((value >> 54) & 63L));
            Append(builder, (int)((value >> 48) & 63L));
            Append(builder, (int)((value >> 42) & 63L));
            Append(builder, (int)((value >> 36) & 63L));
            Append(builder, (int)((value >> 30) & 63L));
            Append(builder, (int)((value >> 24) & 63L));
            Append(builder, (int)((value >> 18) & 63L));
            Append(builder, (int)((value >> 12) & 63L));
            Append(builder, (int)((value >> 6) & 63L));
            Append(builder, (int)(value & 63L));

            return builder.ToString();
        }

        /// <summary>
        /// Appends the indexed character to the string builder
        /// </summary>
        /// <param name="build"></param>
        /// <param name="value"></param>
        protected virtual void Append(StringBuilder build, Int32 value)
        {
            //left-most zeroes are ommitted from the string.
            if (build.Length == 0 &&
                value == 0)
            {
                return;
            }

            build.Append(this._characters[value]);
        }


        /// <summary>
        /// Encodes the binary value to its textual representation.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public virtual String Encode(UInt16 value)
        {
            //the maximum number of bits which can represent this value is 16,
            //so therefore it can be encoded in up-to 3 characters
            if (value == 0)
            {
                return this._characters[0].ToString();
            }

            var builder = new StringBuilder();
            Append(builder, (value >> 12) & 15);
            Append(builder, (value >> 6) & 63);
            Append(builder, value & 63);

            return builder.ToString();
        }

        /// <summary>
        /// Encodes the binary value to its textual representation.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public virtual String Encode(UInt32 value)
        {
            //the maximum number of bits which can represent this value is 32,
            //so therefore it can be encoded in up-to 6 characters
            if (value == 0)
            {
                return this._characters[0].ToString();
            }

            var builder = new StringBuilder();
            Append(builder, (Int32)((value >> 30) & 3));
            Append(builder, (Int32)((value >> 24) & 63));
            Append(builder, (Int32)((value >> 18) & 63));
            Append(builder, (Int32)((value >> 12) & 63));
            Append(builder, (Int32)((value >> 6) & 63));
            Append(builder, (Int32)(value & 63));

            return builder.ToString();
        }

        /// <summary>
        /// Encodes the binary value to its textual representation.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public virtual String Encode(UInt64 value)
        {
            //the maximum number of bits which can represent this value is 64,
            //so therefore it can be encoded in up-to 11 characters
            if (value == 0L)
            {
                return this._characters[0].ToString();
            }

            var builder = new StringBuilder();
            Append(builder, (Int32)((value >> 60) & 15L));
            Append(builder, (Int32)((value >> 54) & 63L));
            Append(builder, (Int32)((value >> 48) & 63L));
            Append(builder, (Int32)((value >> 42) & 63L));
            Append(builder, (Int32)((value >> 36) & 63L));
            Append(builder, (Int32)((value >> 30) & 63L));
            Append(builder, (Int32)((value >> 24) & 63L));
            Append(builder, (Int32)((value >> 18) & 63L));
            Append(builder, (Int32)((value >> 12) & 63L));
            Append(builder, (Int32)((value >> 6) & 63L));
            Append(builder, (Int32)(value & 63L));

            return builder.ToString();
        }


        /// <summary>
        /// Gets the binary integer value of the textual representation of that value.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        /// <exception cref="OverflowException"/>
        public virtual Byte ToByte(String value)
        {
            return ToByte(value, 0, value?.Length ?? 0);
        }

        /// <summary>
        /// Gets the binary integer value of the textual representation of that value.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="startIndex"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        /// <exception cref="OverflowException"/>
        public virtual Byte ToByte(String value, int startIndex, int length)
        {
            if (!TryByte(value, startIndex, length, out var result))
            {
                throw new OverflowException();
            }

            return result;
        }

        /// <summary>
        /// Gets the binary integer value of the textual representation of that value.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        /// <exception cref="OverflowException"/>
        public virtual Int16 ToInt16(String value)
        {
            return ToInt16(value, 0, value?.Length ?? 0);
        }

        /// <summary>
        /// Gets the binary integer value of the textual representation of that value.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="startIndex"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        /// <exception cref="OverflowException"/>
        public virtual Int16 ToInt16(String value, int startIndex, int length)
        {
            if (!TryInt16(value, startIndex, length, out var result))
            {
                throw new OverflowException();
            }

            return result;
        }

        /// <summary>
        /// Gets the binary integer value of the textual representation of that value.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        /// <exception cref="OverflowException"/>
        public virtual Int32 ToInt32(String value)
        {
            return ToInt32(value, 0, value?.Length ?? 0);
        }

        /// <summary>
        /// Gets the binary integer value of the textual representation of that value.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="startIndex"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        /// <exception cref="OverflowException"/>
        public virtual Int32 ToInt32(String value, int startIndex, int length)
        {
            if (!TryInt32(value, startIndex, length, out var result))
            {
                throw new OverflowException();
            }

            return result;
        }

        /// <summary>
        /// Gets the binary integer value of the textual representation of that value.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        /// <exception cref="OverflowException"/>
        public virtual Int64 ToInt64(String value)
        {
            return ToInt64(value, 0, value?.Length ?? 0);
        }

        /// <summary>
        /// Gets the binary integer value of the textual representation of that value.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="startIndex"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        /// <exception cref="OverflowException"/>
        public virtual Int64 ToInt64(String value, int startIndex, int length)
        {
            if (!TryInt64(value, startIndex, length, out var result))
            {
                throw new OverflowException();
            }

            return result;
        }


        /// <summary>
        /// Gets the binary integer value of the textual representation of that value.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        /// <exception cref="OverflowException"/>
        public virtual UInt16 ToUInt16(String value)
        {
            return ToUInt16(value, 0, value?.Length ?? 0);
        }

        /// <summary>
        /// Gets the binary integer value of the textual representation of that value.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="startIndex"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        /// <exception cref="OverflowException"/>
        public virtual UInt16 ToUInt16(String value, int startIndex, int length)
        {
            if (!TryUInt16(value, startIndex, length, out var result))
            {
                throw new OverflowException();
            }

            return result;
        }

        /// <summary>
        /// Gets the binary integer value of the textual representation of that value.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        /// <exception cref="OverflowException"/>
        public virtual UInt32 ToUInt32(String value)
        {
            return ToUInt32(value, 0, value?.Length ?? 0);
        }

        /// <summary>
        /// Gets the binary integer value of the textual representation of that value.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="startIndex"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        /// <exception cref="OverflowException"/>
        public virtual UInt32 ToUInt32(String value, int startIndex, int length)
        {
            if (!TryUInt32(value, startIndex, length, out var result))
            {
                throw new OverflowException();
            }

            return result;
        }

        /// <summary>
        /// Gets the binary integer value of the textual representation of that value.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        /// <exception cref="OverflowException"/>
        public virtual UInt64 ToUInt64(String value)
        {
            return ToUInt64(value, 0, value?.Length ?? 0);
        }

        /// <summary>
        /// Gets the binary integer value of the textual representation of that value.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="startIndex"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        /// <exception cref="OverflowException"/>
        public virtual UInt64 ToUInt64(String value, int startIndex, int length)
        {
            if (!TryUInt64(value, startIndex, length, out var result))
            {
                throw new OverflowException();
            }

            return result;
        }

        /// <summary>
        /// Attempts to parse the textual value to its binary integer form
        /// </summary>
        /// <param name="value"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public virtual bool TryByte(string value, out byte result)
        {
            return TryByte(value, 0, value?.Length ?? 0, out result);
        }

        /// <summary>
        /// Attempts to parse the textual value to its binary integer form
        /// </summary>
        /// <param name="value"></param>
        /// <param name="startIndex"></param>
        /// <param name="length"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public virtual bool TryByte(string value, int startIndex, int length, out byte result)
        {
            // Results are parsed as Int64 and then range-checked. A value with the high bit set
            // comes back negative and is rejected.
            if (!TryInt64(value, startIndex, length, out var processed) ||
                processed > (long)Byte.MaxValue ||
                processed < 0L)
            {
                result = 0;
                return false;
            }

            result = (byte)processed;
            return true;
        }

        /// <summary>
        /// Attempts to parse the textual value to its binary integer form
        /// </summary>
        /// <param name="value"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public virtual bool TryInt16(string value, out short result)
        {
            return TryInt16(value, 0, value?.Length ?? 0, out result);
        }

        /// <summary>
        /// Attempts to parse the textual value to its binary integer form
        /// </summary>
        /// <param name="value"></param>
        /// <param name="startIndex"></param>
        /// <param name="length"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public virtual bool TryInt16(string value, int startIndex, int length, out short result)
        {
            // The check accepts values up to UInt16.MaxValue, not Int16.MaxValue. For example,
            // 0xFFFF is cast to -1.
            if (!TryInt64(value, startIndex, length, out var processed) ||
                processed > (long)UInt16.MaxValue ||
                processed < 0L)
            {
                result = 0;
                return false;
            }

            result = (short)(processed & 0xFFFF);
            return true;
        }

        /// <summary>
        /// Attempts to parse the textual value to its binary integer form
        /// </summary>
        /// <param name="value"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public virtual bool TryInt32(string value, out int result)
        {
            return TryInt32(value, 0, value?.Length ?? 0, out result);
        }

        /// <summary>
        /// Attempts to parse the textual value to its binary integer form
        /// </summary>
        /// <param name="value"></param>
        /// <param name="startIndex"></param>
        /// <param name="length"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public virtual bool TryInt32(string value, int startIndex, int length, out int result)
        {
            // Values up to UInt32.MaxValue are accepted and cast to int, so 0xFFFFFFFF becomes -1.
            if (!TryInt64(value, startIndex, length, out var processed) ||
                processed > (long)UInt32.MaxValue ||
                processed < 0L)
            {
                result = 0;
                return false;
            }

            result = (int)(processed & 0xFFFFFFFF);
            return true;
        }

        /// <summary>
        /// Attempts to parse the textual value to its binary integer form
        /// </summary>
        /// <param name="value"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public virtual bool TryInt64(string value, out long result)
        {
            return TryInt64(value, 0, value?.Length ?? 0, out result);
        }

        /// <summary>
        /// Attempts to parse the textual value to its binary integer form
        /// </summary>
        /// <param name="value"></param>
        /// <param name="startIndex"></param>
        /// <param name="length"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public virtual bool TryInt64(string value, int startIndex, int length, out long result)
        {
            // Null input succeeds with 0 only when startIndex is 0, and length is then ignored.
            result = 0L;

            //null input is assumed to be a zero-value
            if (value == null)
            {
                //a zero length substring bounded at the star of the string should parse correctly
                return (startIndex == 0);
            }

            //a negative start index is out of bounds
            if (startIndex < 0)
            {
                return false;
            }

            //the index of the string where processing should end 
            var endIndex = (startIndex + length);

            //the substring bounded by these indexes should not exceed the length of the string value
            if (endIndex > value.Length)
            {
                return false;
            }

            var bitsLeft = (byte)0;
            for (; startIndex < endIndex; ++startIndex)
            {
                var character = value[startIndex];

                //white-space is skipped
                if (char.IsWhiteSpace(character))
                {
                    continue;
                }

                //values should not be longer than 11 characters
                if (bitsLeft > 64)
                {
                    return false;
                }

                //the target character should be valid, otherwise processing should be halted and the 
                //result left empty
                if (!TryDecode(character, out var decoded))
                {
                    return false;
                }

                //each character is processed in a left-to-right maner, with unfilled bits
                //right-aligned when the method returns. The result can then be cast to an
                //Int64 object. It is important to note that zeroes in the left-most positions
                //before a value are omitted, i.e. a single value "A" is processed exactly the 
                //same as a double value "AA".
                if (bitsLeft != 0)
                {
                    // The first character is not shifted, and leading zero characters add nothing
                    // to the value. So "A" and "AA" both parse as 0.
                    result <<= 6;
                }

                bitsLeft += 6;
                result = result | decoded;
            }

            return true;
        }

        /// <summary>
        /// Attempts to parse the textual value to its binary integer form
        /// </summary>
        /// <param name="value"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public virtual bool TryUInt16(string value, out ushort result)
        {
            return TryUInt16(value, 0, value?.Length ?? 0, out result);
        }

        /// <summary>
        /// Attempts to parse the textual value to its binary integer form
        /// </summary>
        /// <param name="value"></param>
        /// <param name="startIndex"></param>
        /// <param name="length"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public virtual bool TryUInt16(string value, int startIndex, int length, out ushort result)
        {
            // processed is unsigned, so the test for less than zero is never true.
            if (!TryUInt64(value, startIndex, length, out var processed) ||
                processed > (ulong)UInt16.MaxValue ||
                processed < 0L)
            {
                result = 0;
                return false;
            }

            result = (ushort)(processed & 0xFFFF);
            return true;
        }

        /// <summary>
        /// Attempts to parse the textual value to its binary integer form
        /// </summary>
        /// <param name="value"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public virtual bool TryUInt32(string value, out uint result)
        {
            return TryUInt32(value, 0, value?.Length ?? 0, out result);
        }

        /// <summary>
        /// Attempts to parse the textual value to its binary integer form
        /// </summary>
        /// <param name="value"></param>
        /// <param name="startIndex"></param>
        /// <param name="length"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public virtual bool TryUInt32(string value, int startIndex, int length, out uint result)
        {
            if (!TryUInt64(value, startIndex, length, out var processed) ||
                processed > (ulong)UInt32.MaxValue ||
                processed < 0L)
            {
                result = 0;
                return false;
            }

            result = (uint)(processed & 0xFFFFFFFF);
            return true;
        }

        /// <summary>
        /// Attempts to parse the textual value to its binary integer form
        /// </summary>
        /// <param name="value"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public virtual bool TryUInt64(string value, out ulong result)
        {
            return TryUInt64(value, 0, value?.Length ?? 0, out result);
        }

        /// <summary>
        /// Attempts to parse the textual value to its binary integer form
        /// </summary>
        /// <param name="value"></param>
        /// <param name="startIndex"></param>
        /// <param name="length"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public virtual bool TryUInt64(string value, int startIndex, int length, out ulong result)
        {
            // The unsigned parse follows the same rules as TryInt64, including null input, the
            // bounds checks, skipped whitespace and the limit of 11 characters.
            result = 0L;

            //null input is assumed to be a zero-value
            if (value == null)
            {
                //a zero length substring bounded at the star of the string should parse correctly
                return (startIndex == 0);
            }

            //a negative start index is out of bounds
            if (startIndex < 0)
            {
                return false;
            }

            //the index of the string where processing should end 
            var endIndex = (startIndex + length);

            //the substring bounded by these indexes should not exceed the length of the string value
            if (endIndex > value.Length)
            {
                return false;
            }

            var bitsLeft = (byte)0;
            for (; startIndex < endIndex; ++startIndex)
            {
                var character = value[startIndex];

                //white-space is skipped
                if (char.IsWhiteSpace(character))
                {
                    continue;
                }

                //values should not be longer than 11 characters
                if (bitsLeft > 64)
                {
                    return false;
                }

                //the target character should be valid, otherwise processing should be halted and the 
                //result left empty
                if (!TryDecode(character, out var decoded))
                {
                    return false;
                }

                //each character is processed in a left-to-right maner, with unfilled bits
                //right-aligned when the method returns. The result can then be cast to an
                //UInt64 object. It is important to note that zeroes in the left-most positions
                //before a value are omitted, i.e. a single value "A" is processed exactly the 
                //same as a double value "AA".
                if (bitsLeft != 0)
                {
                    result <<= 6;
                }

                bitsLeft += 6;
                result = result | decoded;
            }

            return true;
        }
    }
}
