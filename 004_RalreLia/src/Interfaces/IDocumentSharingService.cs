/*
 * Contract for sharing a document given either a file path or raw bytes.
 */
namespace RalreLia.Interfaces
{
    public interface IDocumentSharingService
    {
        void ShareDocument(string documentPath);
        void ShareDocument(byte[] document);
    }
}
