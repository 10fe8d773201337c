// Stand-in host: the phone's print service (IPrintService). A print job is written as a file to the
// "Printed" folder of the phone's data folder, and the host says where.
using System;
using System.IO;
using RalreLia.Interfaces;

namespace Phone.Services
{
    /// <summary>
    /// Stream and byte jobs are saved as timestamped files in Printed. The path overload copies
    /// only files from outside Printed there, then announces the path.
    /// </summary>
    public sealed class PrintService : IPrintService
    {
        readonly Host host;

        public PrintService(Host host)
        {
            this.host = host;
        }

        string JobPath(string fileName)
        {
            string folder = Path.Combine(host.DataFolder, "Printed");
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, DateTime.Now.ToString("HHmmss_fff_") + Path.GetFileName(fileName));
        }

        public void Print(Stream inputStream, string fileName)
        {
            string path = JobPath(fileName);
            using (FileStream output = File.Create(path))
            {
                inputStream.CopyTo(output);
            }

            Print(path, "Print");
        }

        public void Print(byte[] byteStream, string fileName)
        {
            string path = JobPath(fileName);
            File.WriteAllBytes(path, byteStream);
            Print(path, "Print");
        }

        public void Print(string filePath, string jobName)
        {
            if (!filePath.StartsWith(Path.Combine(host.DataFolder, "Printed"), StringComparison.Ordinal))
            {
                string path = JobPath(filePath);
                File.Copy(filePath, path);
                filePath = path;
            }

            host.Say("printed (" + jobName + "): " + filePath);
        }
    }
}
