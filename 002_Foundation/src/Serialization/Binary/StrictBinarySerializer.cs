using System;
using System.Collections.Generic;

namespace Foundation.Serialization.Binary
{
	/// <summary>
	/// Describes a binary serializer that writes the properties of an object, as defined by
	/// the matching <see cref="ITypeMap"/> instance, into serializable format that will
	/// not be limited to the/a specific architecture.
	/// </summary>
	public class StrictBinarySerializer
	{
		public StrictBinarySerializer() { }

		/// <summary>
		/// Segments are only concatenated in Package, so writes never copy earlier data; _totalSize
		/// must stay equal to the sum of the segment lengths.
		/// </summary>
		private readonly List<byte[]> _segments = new List<byte[]>();
		private int _totalSize = 0;

		/// <summary>
		/// Packages the data as a single array and empties the internal queue.
		/// </summary>
		/// <returns>Returns an array containing the virtual serialized data</returns>
		public byte[] Package()
		{
			// package all the segments as one
			var retVal = new byte[_totalSize];
			var offset = 0;

			// Package leaves the segments in place, so calling it twice returns the same bytes
			// until Reset is called.
			for (var i = 0; i < _segments.Count; i++)
			{
				var segment = _segments[i];
				Array.Copy(segment, 0, retVal, offset, segment.Length);
				offset = offset + segment.Length;
			}

			// return the response
			return retVal;
		}

		/// <summary>
		/// Empties the internal queue of serialized data.
		/// </summary>
		public void Reset()
		{
			_segments?.Clear();
			_totalSize = 0;
		}

		/// <summary>
		/// Adds a fixed-length array of preformatted bytes to the reponse directly.
		/// </summary>
		/// <param name="content">The array of bytes to serialize.</param>
		public void AddFixedBytes(byte[] content)
		{
			// The array is stored by reference; changing it after this call changes the packaged
			// output.
			_segments.Add(content);
			_totalSize += content.Length;
		}

		/// <summary>
		/// Adds a variable-length array of <see cref="byte"/>
		/// values to the serial response.
		/// </summary>
		/// <param name="content">An array of unprepared bytes to serialize.</param>
		public void AddBytes(byte[] content)
		{
			if (content == null)
			{
				// A null array is written as a single zero length byte, so on reading it comes
				// back as an empty array, not null.
				AddFixedBytes(new byte[1]);
				return;
			}
			var size = content.Length;
			var count = 0;
			// Counts the seven-bit groups in the length: 300 needs 2 bytes, and a length of 0
			// still takes 1 byte.
			while (size != 0)
			{
				size >>= 7;
				count++;
			}
			if (count == 0)
				count = 1;
			var segment = new byte[count + content.Length];
			// the bytes will be done backwards since we encode the length first
			size = content.Length;
			var i = 0;
            // A zero length leaves the single prefix byte at its default of 0, which decodes as an
            // empty array.
            while (size != 0)
			{
				// fill the least significant bits
				var v = (byte)(size & 0x7F);

				// decrement
				size >>= 7;

				// set the flag if there are more...
				if (size != 0)
					v = (byte)(v | 0x80);

				// set it
				segment[i] = v;
				i++;
			}

			// copy the array to the segment array
			Array.Copy(content, 0, segment, count, content.Length);

			// append the segment
			AddFixedBytes(segment);
		}

		public void AddVariableInteger(ulong content)
		{
			// The value is written in the same seven-bit little-endian groups as the length
			// prefix, e.g. 300 becomes 0xAC 0x02.
			var size = (ulong)content;
			var count = 0;
			while (size != 0)
			{
				size >>= 7;
				count++;
			}
			if (count == 0)
				count = 1;

			// the bytes will be done backwards since we encode the length first
			var segment = new byte[count];
			size = (ulong)content;
			var i = 0;
            while (size != 0)
			{
				// fill the least significant bits
				var v = (byte)(size & 0x7FU);

				// decrement
				size >>= 7;

				// set the flag if there are more...
				if (size != 0)
					v = (byte)(v | 0x80U);

				// set it
				segment[i] = (byte)v;
				i++;
			}

			// append the segment
			AddFixedBytes(segment);
		}

		/// <summary>
		/// Adds a string to the serial response.
		/// </summary>
		/// <param name="content">The string to serialize; encoding will be UTF8.</param>
		public void AddString(string content)
		{
			// A null string is written as an empty string, so null does not survive a round trip.
			var data = System.Text.Encoding.UTF8.GetBytes(content ?? string.Empty);
			AddBytes(data);
		}

		/// <summary>
		/// Adds a <see cref="Guid"/> structure to the
		/// serial response.
		/// </summary>
		/// <param name="content">The Guid structure to serialize.</param>
		public void AddGuid(Guid content)
		{
			// The GUID bytes are written as the fixed 16 bytes from Guid.ToByteArray, with no
			// length prefix, matching GetGuid.
			AddFixedBytes(content.ToByteArray());
		}

		/// <summary>
		/// Adds the bytes representing an AccountIdentifier to
		/// the stream.
		/// </summary>
		/// <param name="content">The <see cref="OpenIdentifier" />
		/// instance to add.</param>
		public void AddOpen(OpenIdentifier content)
		{
			AddBytes(content?.ToByteArray());
		}

		/// <summary>
		/// Adds the bytes representing a distributed identifier.
		/// </summary>
		/// <param name="content">The <see cref="DistributedIdentifier" /> instance to add.</param>
		public void AddDistributed(DistributedIdentifier content)
		{
			AddBytes(content?.ToByteArray());
		}

		/// <summary>
		/// Adds an unsigned <see cref="byte"/> value to the serial response.
		/// </summary>
		/// <param name="content">the unsigned <see cref="byte"/> value to serialize.</param>
		/// <remarks>This method writes the 8-bit value in value order.</remarks>
		public void AddByte(byte content)
		{
			AddFixedBytes(new byte[] { content });
		}

		/// <summary>
		/// Adds a signed <see cref="sbyte"/> value to the serial response.
		/// </summary>
		/// <param name="content">the signed <see cref="sbyte"/> value to serialize.</param>
		/// <remarks>This method writes the 8-bit value in value order.</remarks>
		public void AddSignedByte(sbyte content)
		{
			AddFixedBytes(new byte[] { (byte)content });
		}

		/// <summary>
		/// Adds a <see cref="short"/> value to the serial response.
		/// </summary>
		/// <param name="content">the signed <see cref="short"/> value to serialize.</param>
        public void AddInt16(short content)
		{
			// Big-endian: the high byte is written first, so 258 becomes 0x01 0x02.
			var data = new byte[]{
				(byte)((content >> 8) & 0xFF),
				(byte)(content & 0xFF)};
			AddFixedBytes(data);
		}

		/// <summary>
		/// Adds an <see cref="int"/> value to the serial response.
		/// </summary>
		/// <param name="content">the signed <see cref="int"/> value to serialize.</param>
		public void AddInt32(int content)
		{
			var data = new byte[]{
				(byte)((content >> 24) & 0xFF),
				(byte)((content >> 16) & 0xFF),
				(byte)((content >> 8) & 0xFF),
				(byte)(content & 0xFF)};
			AddFixedBytes(data);
		}

		/// <summary>
		/// Adds a <see cref="long"/> value to the serial response.
		/// </summary>
		/// <param name="content">the signed <see cref="long"/> value to serialize.</param>
		public void AddInt64(long content)
		{
			var data = new byte[]{
				(byte)((content >> 56) & 0xFF),
				(byte)((content >> 48) & 0xFF),
				(byte)((content >> 40) & 0xFF),
				(byte)((content >> 32) & 0xFF),
				(byte)((content >> 24) & 0xFF),
				(byte)((content >> 16) & 0xFF),
				(byte)((content >> 8) & 0xFF),
				(byte)(content & 0xFF)};
			AddFixedBytes(data);
		}

		/// <summary>
		/// Adds an unsigned short value to the serial response.
		/// </summary>
		/// <param name="content">An unsigned value to serialize.</param>
		/// <remarks>This method writes the 16-bit value in big-endian order.</remarks>
		public void AddUInt16(ushort content)
		{
			var data = new byte[]{(byte)(content >> 8), (byte)(content & 0xFF)};
			AddFixedBytes(data);
		}

		/// <summary>
		/// Adds an unsigned int value to the serial response.
		/// </summary>
		/// <param name="content">An unsigned value to serialize.</param>
		/// <remarks>This method writes the 32-bit value in big-endian order.</remarks>
		public void AddUInt32(uint content)
		{
			var data = new byte[]{
				(byte)((content >> 24) & 0xFF),
				(byte)((content >> 16) & 0xFF),
				(byte)((content >> 8) & 0xFF),
				(byte)(content & 0xFF)};
			AddFixedBytes(data);
		}

		/// <summary>
		/// Adds an unsigned long value to the serial response.
		/// </summary>
		/// <param name="content">An unsigned value to serialize.</param>
		/// <remarks>This method writes the 64-bit value in big-endian order.</remarks>
		public void AddUInt64(ulong content)
		{
			var data = new byte[]{
				(byte)((content >> 56) & 0xFF),
				(byte)((content >> 48) & 0xFF),
				(byte)((content >> 40) & 0xFF),
				(byte)((content >> 32) & 0xFF),
				(byte)((content >> 24) & 0xFF),
				(byte)((content >> 16) & 0xFF),
				(byte)((content >> 8) & 0xFF),
				(byte)(content & 0xFF)};
			AddFixedBytes(data);
		}
	}
}
