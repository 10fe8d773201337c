/*
 * Converts byte arrays to strings and back, with single-character and Try-style decoding.
 */
using System.Text;

namespace Foundation.Encoding {
    public interface IByteArrayEncoding
    {
        string Encode(byte[] value);
        bool TryDecode(char input,out byte value);
        byte[] GetBytes(string value);
        bool TryGetBytes(string value,out byte[] result);
    }
}
