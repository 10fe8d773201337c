// Stand-in host: the phone's PDF downloader (IDownloader). Documents are written to one file in the
// phone's data folder, each new one replacing the last, and the host says where.
using System;
using System.IO;
using System.Net.Http;
using RalreLia.Interfaces;

namespace Phone.Services
{
    public sealed class Downloader : IDownloader
    {
        static readonly HttpClient client = new HttpClient();
        readonly Host host;
        string filename = string.Empty;

        public Downloader(Host host)
        {
            this.host = host;
        }

        string DocumentPath => Path.Combine(host.DataFolder, "Statement.pdf");

        public string GetPDFFile()
        {
            return filename;
        }

        public void DeleteDocument(string sPDFDocument)
        {
            if (!string.IsNullOrWhiteSpace(sPDFDocument) && File.Exists(sPDFDocument))
            {
                File.Delete(sPDFDocument);
            }
        }

        /// <summary>
        /// Writes the stream to the document file and returns its path; an empty path when writing
        /// failed.
        /// </summary>
        public string StreamToPDFFile(Stream stream)
        {
            filename = string.Empty;
            string path = DocumentPath;
            DeleteDocument(path);
            try
            {
                using (FileStream output = File.Open(path, FileMode.Create))
                {
                    stream.CopyTo(output);
                }

                filename = path;
                host.Say("document saved: " + path);
            }
            catch (Exception ex)
            {
                host.Say("document not saved: " + ex.Message);
            }

            return filename;
        }

        public Stream DownloadPdfStream(string URL)
        {
            using (Stream download = client.GetStreamAsync(new Uri(URL)).GetAwaiter().GetResult())
            {
                string path = StreamToPDFFile(download);
                return path.Length > 0 ? new MemoryStream(File.ReadAllBytes(path)) : null;
            }
        }
    }
}
