/*
 * Encodes a string to a writer and decodes an encoded string.
 */
using System.IO;

namespace Foundation.Serialization.Json
{
    public interface IJsonStringEncoder
    {
        void Encode(TextWriter writer, string value);
        string Decode(string value);
    }
}
