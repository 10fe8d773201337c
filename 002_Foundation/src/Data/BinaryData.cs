/*
 * Flattens collections of bytes, ints, longs, Guids or DistributedIdentifier values into one byte
 * array, and can bind that array to a Query as a named input parameter of DbType.Binary. Each
 * Query extension packs its values with the matching static Package overload, then chains Add and
 * SetParameterType on the same name and returns the Query for further chaining. A null collection
 * packs to an empty array, as does an empty one. Each value takes a fixed width, so element i
 * starts at byte i times that width.
 */
namespace Foundation.Data
{
    using System.Collections.Generic;
    using System.Data;
    using System.Net;

    public static class BinaryData
    {
        public static Query Package(this Query exec, string name, ICollection<byte> values)
        {
            var b = Package(values);

            // Add registers the packed array under name as an input parameter, and
            // SetParameterType then marks that same name as DbType.Binary, so the name must match
            // in both calls.
            return exec
                .Add(name,  b, null, null, null, null, ParameterDirection.Input)
                .SetParameterType(name, DbType.Binary);
        }

        public static byte[] Package(ICollection<byte> values)
        {
            if (values == null)
                return new byte[0];

            // The array is sized from Count before enumerating, and the loop copies the bytes one
            // for one in enumeration order.
            var bytes = new byte[values.Count];
            var offset = 0;

            foreach (var value in values)
            {
                bytes[offset] = value;
                offset++;
            }

            return bytes;
        }

        public static Query Package(this Query exec, string name, ICollection<int> values)
        {
            var b = Package(values);

            return exec
                .Add(name,  b, null, null, null, null, ParameterDirection.Input)
                .SetParameterType(name, DbType.Binary);
        }

        public static byte[] Package(ICollection<int> values)
        {
            if (values == null)
                return new byte[0];

            // Each value takes four bytes; offset counts elements, not bytes, so each copy lands
            // at offset * 4.
            var bytes = new byte[values.Count * sizeof(int)];
            var offset = 0;

            foreach (var value in values)
            {
                // HostToNetworkOrder followed by BitConverter.GetBytes gives big-endian bytes on
                // any host: 1 packs as 00 00 00 01, and 0x01020304 as 01 02 03 04.
                var swapped = IPAddress.HostToNetworkOrder(value);
                var valueBytes = System.BitConverter.GetBytes(swapped);

                valueBytes.CopyTo(bytes, offset * sizeof(int));

                offset++;
            }

            return bytes;
        }

        public static Query Package(this Query exec, string name, ICollection<long> values)
        {
            var b = Package(values);

            return exec
                .Add(name,  b, null, null, null, null, ParameterDirection.Input)
                .SetParameterType(name, DbType.Binary);
        }

        public static byte[] Package(ICollection<long> values)
        {
            if (values == null)
                return new byte[0];

            var bytes = new byte[values.Count * sizeof(long)];
            var offset = 0;

            foreach (var value in values)
            {
                // Same big-endian layout in eight bytes: 1 packs as 00 00 00 00 00 00 00 01.
                var swapped = IPAddress.HostToNetworkOrder(value);
                var valueBytes = System.BitConverter.GetBytes(swapped);

                valueBytes.CopyTo(bytes, offset * sizeof(long));

                offset++;
            }

            return bytes;
        }

        public static Query Package(this Query exec, string name, ICollection<System.Guid> values)
        {
            var b = Package(values);

            return exec
                .Add(name,  b, null, null, null, null, ParameterDirection.Input)
                .SetParameterType(name, DbType.Binary);
        }

        public static byte[] Package(ICollection<System.Guid> values)
        {
            if (values == null)
                return new byte[0];

            var bytes = new byte[values.Count * 16];
            var offset = 0;

            foreach (var value in values)
            {
                // Guid.ToByteArray yields 16 bytes in its own layout, which are copied unchanged
                // to offset * 16.
                var valueBytes = value.ToByteArray();

                valueBytes.CopyTo(bytes, offset * 16);

                offset++;
            }

            return bytes;
        }

        public static Query Package(this Query exec, string name, ICollection<DistributedIdentifier> values)
        {
            var b = Package(values);

            return exec
                .Add(name,  b, null, null, null, null, ParameterDirection.Input)
                .SetParameterType(name, DbType.Binary);
        }

        public static byte[] Package(ICollection<DistributedIdentifier> values)
        {
            if (values == null)
                return new byte[0];

            // Each identifier takes twelve bytes: the three ints from ToInt96, each written least
            // significant byte first.
            var bytes = new byte[values.Count * 12];
            var offset = 0;

            foreach (var value in values)
            {
                int a, b, c;
                value.ToInt96(out a, out b, out c);

                // Unlike the int overload, these bytes are little-endian: a = 0x01020304 is
                // written as 04 03 02 01. The mask keeps a single byte after the shift, even for
                // negative values.
                bytes[offset + 0] = (byte)(a & 0xff);
                bytes[offset + 1] = (byte)(a >> 8 & 0xff);
                bytes[offset + 2] = (byte)(a >> 16 & 0xff);
                bytes[offset + 3] = (byte)(a >> 24 & 0xff);

                bytes[offset + 4] = (byte)(b & 0xff);
                bytes[offset + 5] = (byte)(b >> 8 & 0xff);
                bytes[offset + 6] = (byte)(b >> 16 & 0xff);
                bytes[offset + 7] = (byte)(b >> 24 & 0xff);

                bytes[offset + 8] = (byte)(c & 0xff);
                bytes[offset + 9] = (byte)(c >> 8 & 0xff);
                bytes[offset + 10] = (byte)(c >> 16 & 0xff);
                bytes[offset + 11] = (byte)(c >> 24 & 0xff);

                // Here offset counts bytes, not elements, so it advances by 12 for each
                // identifier.
                offset += 12;
            }

            return bytes;
        }
    }
}
