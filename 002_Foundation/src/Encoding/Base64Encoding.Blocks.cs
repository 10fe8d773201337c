/*
 * Encodes a byte array as base-64 text: it sizes the output from the whole 3-byte blocks plus the
 * final block, then pins the input, output and alphabet for EncodeBlocks.
 */
using System;

namespace Foundation.Encoding
{
    public abstract partial class Base64Encoding
    {
        /// <summary>
        /// Encodes the whole value: full 3-byte blocks, then the unpadded final block.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        protected virtual unsafe String EncodeInternal(Byte[] value)
        {
            if (value == null)
            {
                return null;
            }

            // For 10 bytes, the final block is 1 byte and 9 bytes are walkable, giving 12
            // characters plus the final block's.
            var finalBlockSize = value.Length % 3;
            var walkable = value.Length - finalBlockSize;
            var output = new Char[(walkable / 3) * 4 + SizeCharacterBlock(finalBlockSize)];
            // Returns before pinning anything when there is nothing to write.
            if (output.Length == 0)
            {
                return String.Empty;
            }

            fixed (Byte* read = value)
            fixed (Char* write = output)
            fixed (Char* table = this._characters)
            {
                EncodeBlocks(walkable, finalBlockSize, read, write, table);
            }

            return new String(output);
        }
    }
}
