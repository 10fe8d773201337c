/*
 * Printing contract that accepts a stream, a byte array, or a file path.
 */
using System.IO;

namespace RalreLia.Interfaces
{
    public interface IPrintService
    {
        void Print(Stream inputStream, string fileName);
        void Print(byte[] byteStream, string fileName);
        void Print(string filePath, string jobName);
    }
}
