// Stand-in host: the phone's share sheet (IDocumentSharingService). A shared document is put in the
// "Shared" folder of the phone's data folder, and the host says where.
using System;
using System.IO;
using RalreLia.Interfaces;

namespace Phone.Services
{
    public sealed class DocumentSharingService : IDocumentSharingService
    {
        readonly Host host;

        public DocumentSharingService(Host host)
        {
            this.host = host;
        }

        string SharedPath(string fileName)
        {
            string folder = Path.Combine(host.DataFolder, "Shared");
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, fileName);
        }

        public void ShareDocument(string documentPath)
        {
            string path = SharedPath(Path.GetFileName(documentPath));
            File.Copy(documentPath, path, true);
            host.Say("shared: " + path);
        }

        public void ShareDocument(byte[] document)
        {
            string path = SharedPath(DateTime.Now.ToString("HHmmss_fff") + ".pdf");
            File.WriteAllBytes(path, document);
            host.Say("shared: " + path);
        }
    }
}
