// Stand-in host: reads an image file's pixel size from its header (IImageSize), as the phone's
// bitmap decoder does without loading the pixels. PNG, JPEG, GIF and BMP.
using System;
using System.IO;
using RalreLia.Interfaces;
using Xamarin.Forms;

namespace Phone.Services
{
    /// <summary>
    /// Reads up to 26 header bytes and picks the format by its signature. PNG and GIF sizes sit at
    /// fixed offsets, BMP height is taken as an absolute value, and JPEG walks its segments. An
    /// unknown or too short file gives Size.Zero.
    /// </summary>
    public sealed class ImageSize : IImageSize
    {
        public Size GetImageSize(string sImageFile)
        {
            using (var reader = new BinaryReader(File.OpenRead(sImageFile)))
            {
                byte[] head = reader.ReadBytes(26);
                if (head.Length >= 24 && head[0] == 0x89 && head[1] == (byte)'P' && head[2] == (byte)'N' && head[3] == (byte)'G')
                {
                    return new Size(BigEndian(head, 16, 4), BigEndian(head, 20, 4));
                }

                if (head.Length >= 10 && head[0] == (byte)'G' && head[1] == (byte)'I' && head[2] == (byte)'F')
                {
                    return new Size(head[6] | head[7] << 8, head[8] | head[9] << 8);
                }

                if (head.Length >= 26 && head[0] == (byte)'B' && head[1] == (byte)'M')
                {
                    return new Size(BitConverter.ToInt32(head, 18), Math.Abs(BitConverter.ToInt32(head, 22)));
                }

                if (head.Length >= 2 && head[0] == 0xFF && head[1] == 0xD8)
                {
                    return JpegSize(reader);
                }
            }

            return Size.Zero;
        }

        /// <summary>
        /// Walks the JPEG segments to the first start-of-frame marker, which holds the size.
        /// </summary>
        static Size JpegSize(BinaryReader reader)
        {
            Stream stream = reader.BaseStream;
            stream.Position = 2;
            while (stream.Position + 4 < stream.Length)
            {
                if (reader.ReadByte() != 0xFF)
                {
                    continue;
                }

                byte marker = reader.ReadByte();
                if (marker == 0xFF || marker == 0xD8 || marker == 0x01 || (marker >= 0xD0 && marker <= 0xD7))
                {
                    continue;
                }

                byte[] length = reader.ReadBytes(2);
                int segmentLength = BigEndian(length, 0, 2);
                bool startOfFrame = marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC;
                if (startOfFrame)
                {
                    byte[] frame = reader.ReadBytes(5);
                    return new Size(BigEndian(frame, 3, 2), BigEndian(frame, 1, 2));
                }

                stream.Position += segmentLength - 2;
            }

            return Size.Zero;
        }

        static int BigEndian(byte[] bytes, int offset, int count)
        {
            int value = 0;
            for (int index = 0; index < count; index++)
            {
                value = value << 8 | bytes[offset + index];
            }

            return value;
        }
    }
}
