using System;

namespace Foundation.Serialization.Binary
{
	/// <summary>
	/// Describes a binary deserializer that deserializes the binary payload to
	/// extract specific attributes.
	/// </summary>
	public class StrictBinaryDeserializer
	{
		public StrictBinaryDeserializer(byte[] content)
		{
			_content = content;
			_position = 0;
		}

		/// <summary>
		/// The low seven bits of each length byte carry data and the high bit marks that another
		/// byte follows, least significant group first.
		/// </summary>
		private const byte _variantContent = 0x7F;
		private const byte _variantFlag = 0x80;

		private readonly byte[] _content;
		private int _position;

		/// <summary>
		/// Gets the serializable content buffer.
		/// </summary>
		public byte[] Content => _content;

		/// <summary>
		/// Gets the current position within the stream.
		/// </summary>
		public int Position => _position;

		/// <summary>
		/// Gets whether or not content is available at the position requested,
		/// within the bounds of the array.
		/// </summary>
		/// <param name="size">The required size of the available content.</param>
		/// <returns>Returns <c>true</c> if the content is available; otherwise <c>false</c>
		/// is returned if the size would move the stream out of bounds.</returns>
		public bool IsAvailable(int size)
		{
			// Allows an exact fit, so a read ending on the last byte counts as available.
			return(_position + size) <= _content.Length;
		}
		
		/// <summary>
		/// Throws an exception if the size requested is greater than the available data.
		/// </summary>
		/// <param name="size">The size of the content being requested, or <c>0</c> for a general check.</param>
		private void CheckPosition(int size)
		{
			// A size of 0 still throws when the position is already at the end, which is how
			// single-byte reads guard themselves.
			if ((_position + size) > _content.Length)
				throw new IndexOutOfRangeException();
		}

		/// <summary>
		/// Gets the bytes after the current position and advances the stream by the provided
		/// length.
		/// </summary>
		/// <param name="length">The number of bytes to retrieve.</param>
		/// <returns>Returns an array with the respective bytes.</returns>
		public byte[] GetBytes(int length)
		{
			// check
			if (length == 0)
				return new byte[0];

			CheckPosition(length);
			var ret = new byte[length];
			Array.Copy(_content, _position, ret, 0, length);
			_position += length;

			// return
			return ret;
		}

		/// <summary>
		/// Gets a preformatted stream of bytes and advances the steam.
		/// </summary>
		/// <returns>Returns the bytes requested from the current position.</returns>
		public byte[] GetBytes()
		{
			// get the total length
			var totalLength = 0;
			// The length prefix is little-endian in seven-bit groups: bytes 0xAC 0x02 give 0x2C |
			// (0x02 << 7) = 300.
			var seedBit = 0;
			while (true)
			{
				// Reading the prefix past the end throws IndexOutOfRangeException rather than
				// returning a short result.
				CheckPosition(0);

				// get the content at the current rank
				var curBits = _content[_position];
				_position += 1;

				// calculate the total
				totalLength |= (curBits & _variantContent) << seedBit;

				// if it's not carried, then break
				// the 0x80 indicates this is carried
				if ((curBits & _variantFlag) != _variantFlag)
				{
					break;
				}

				// if carried, we multiply the seedBit
				seedBit += 7;
			}

			// get the actual value
			return GetBytes(totalLength);
		}

		/// <summary>
		/// Retrieves a variable positive integer declared using the VLQ method.
		/// </summary>
		/// <returns>Returns an unsigned long value read from the stream.</returns>
		public ulong GetVariableInteger()
		{
			// Same seven-bit grouping as the byte-array length prefix, but accumulated as a 64-bit
			// value.
			ulong totalLength = 0;
			var seedBit = 0;
			while (true)
			{
				CheckPosition(0);

				// get the content at the current rank
				var curBits = _content[_position];
				_position += 1;

				// calculate the total
				totalLength |= (ulong)(curBits & _variantContent) << seedBit;

				// if it's not carried, then break
				// the 0x80 indicates this is carried
				if ((curBits & _variantFlag) != _variantFlag)
					break;

				// if carried, we multiply the seedBit
				seedBit += 7;
			}

			return totalLength;
		}

		/// <summary>
		/// Gets the string value after the current position and advances the stream enough to contain the string bytes.
		/// </summary>
		/// <returns>Returns a <see cref="string"/> value using the common encoding provider.</returns>
		public string GetString()
		{
			var content = GetBytes();
			return System.Text.Encoding.UTF8.GetString(content);
		}

		/// <summary>
		/// Gets the <see cref="Guid"/> value after the current position and advances the stream by 16 bytes.
		/// </summary>
		/// <returns>Returns a <see cref="Guid"/> from the current position.</returns>
		public Guid GetGuid()
		{
			// The GUID is read as the 16 raw bytes in the order Guid.ToByteArray writes them, not
			// in big-endian order.
			var guid = GetBytes(16);
			return new Guid(guid);
		}

		/// <summary>
		/// Parses an open identifier from the content.
		/// </summary>
		/// <returns>Returns an <see cref="OpenIdentifier" /> instance.</returns>
		public OpenIdentifier GetOpen()
		{
			var value = GetBytes();
			return OpenIdentifier.FromByteArray(value);
		}

		/// <summary>
		/// Parses a distributed identifer from the content.
		/// </summary>
		/// <returns>Returns a <see cref="DistributedIdentifier" /> value.</returns>
		public DistributedIdentifier GetDistributed()
		{
			var value = GetBytes();
			return DistributedIdentifier.FromByteArray(value);
		}

		/// <summary>
		/// Gets the numeric <see cref="byte"/> value after the current position and advances the stream by 1 byte.
		/// </summary>
		/// <returns>Returns an unsigned <see cref="byte"/> from the current position.</returns>
		public byte GetByte()
		{
			CheckPosition(0);
			var ret = _content[_position];
			_position += 1;
			return ret;
		}

		/// <summary>
		/// Gets the numeric <see cref="sbyte"/> value after the current position and advances the stream by 1 byte.
		/// </summary>
		/// <returns>Returns a signed <see cref="sbyte"/> from the current position.</returns>
		public sbyte GetSignedByte()
		{
			CheckPosition(0);
			var ret = (sbyte)_content[_position];
			_position += 1;
			return ret;
		}

		/// <summary>
		/// Gets the numeric <see cref="short"/> value after the current position and advances the stream by 2 bytes.
		/// </summary>
		/// <returns>Returns a signed <see cref="short"/> from the current position.</returns>
		public short GetInt16()
		{
			CheckPosition(2);
			// Bytes are read big-endian, so 0x01 0x02 gives 0x0102 = 258; the cast to short
			// restores negative values.
			var ret = (short)((_content[_position] << 8) | (_content[_position + 1]));
			_position += 2;
			return ret;
		}

		/// <summary>
		/// Gets the numeric <see cref="int"/> value after the current position and advances the stream by 4 bytes.
		/// </summary>
		/// <returns>Returns a signed <see cref="int"/> from the current position.</returns>
		public int GetInt32()
		{
			CheckPosition(4);
			var ret = ((_content[_position] << 24) | (_content[_position + 1] << 16) | (_content[_position + 2] << 8) | _content[_position + 3]);
			_position += 4;
			return ret;
		}

		/// <summary>
		/// Gets the numeric <see cref="long"/> value after the current position and advances the stream by 8 bytes.
		/// </summary>
		/// <returns>Returns a signed <see cref="long"/> from the current position.</returns>
		public long GetInt64()
		{
			CheckPosition(8);
			// Each byte is widened to ulong before shifting; shifting an int by 32 or more would
			// wrap the shift count and lose the high bytes.
			var ret = ((ulong)_content[_position] << 56) |
				 ((ulong)_content[_position + 1] << 48) |
				 ((ulong)_content[_position + 2] << 40) |
				 ((ulong)_content[_position + 3] << 32) |
				 ((ulong)_content[_position + 4] << 24) |
				 ((ulong)_content[_position + 5] << 16) |
				 ((ulong)_content[_position + 6] << 8) |
				 _content[_position + 7];
			_position += 8;
			return (long)ret;
		}
	}
}
