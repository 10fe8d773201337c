/*
 * Contract for PDF handling: locate, delete, save a stream to file, and download from a URL.
 */
using System.IO;

namespace RalreLia.Interfaces
{
    public interface IDownloader
    {
        string GetPDFFile();
        void DeleteDocument(string sPDFDocument);
        string StreamToPDFFile(Stream stream);
        Stream DownloadPdfStream(string URL);
    }
}
