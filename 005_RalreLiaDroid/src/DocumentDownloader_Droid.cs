/*
 * Downloads or copies a PDF into one fixed file in the app's personal folder, replacing the
 * earlier copy each time. It keeps the resulting path in filename for GetPDFFile. DownloadPdfFile
 * opens the URL with WebClient and copies the response into the file, and DownloadPdfStream builds
 * on it to return the file's bytes in memory. StreamToPDFFile performs the same copy from a
 * caller's stream, and a failed write leaves filename empty.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using Android.Content;
using Android.OS;
using RalreLia.Interfaces;

namespace RalreLia.Droid
{
    public class DocumentDownloader_Droid : IDownloader
    {
        string filename;
        Stream documentStream;

        public DocumentDownloader_Droid()
        {
        }

        /// <summary>
        /// When the write failed, _filename is empty and File.Exists on an empty string is false,
        /// so the download stream kept in documentStream is returned instead of a file copy.
        /// </summary>
        public Stream DownloadPdfStream(string URL)
        {
            string _filename = DownloadPdfFile(URL);
            if (File.Exists(_filename))
            {
                return new MemoryStream(File.ReadAllBytes(_filename));
            }

            return documentStream;
        }

        public string DownloadPdfFile(string URL)
        {
            // Cleared first so a failed write leaves GetPDFFile returning an empty string rather
            // than an earlier path.
            filename = String.Empty;

            // Errors from parsing the URL or opening the response are not caught here and reach
            // the caller; only file-writing errors are caught below.
            Uri uri = new Uri(URL);
            using (var client = new WebClient())
            {
                documentStream = client.OpenRead(uri);
            }

            string path = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "SYMEREXStatement.pdf");
            // Removes any earlier copy at the fixed path, since every download writes to the same
            // file.
            DeleteDocument(path);

            System.Console.WriteLine("DownloadPdfFile - PDF File Path for Viewing = [" + path + "]");

            try
            {
                using (var output = File.Open(path, FileMode.Create))
                {
                    documentStream.CopyTo(output);
                    output.Flush();
                    output.Close();
                    // Set only after the copy completes, so filename holds the path exactly when
                    // the write succeeded.
                    filename = path;
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Error [" + ex.Message + "] - creating steam for viewing");
            }
            return filename;
        }

        public string GetPDFFile()
        {
            return filename;
        }

        /// <summary>
        /// Copies from the caller's stream at its current position; the stream is not disposed
        /// here.
        /// </summary>
        public string StreamToPDFFile(Stream documentStream)
        {
            filename = String.Empty;

            string path = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "SYMEREXStatement.pdf");
            DeleteDocument(path);

            System.Console.WriteLine("StreamToPDFFile - PDF File Path for Viewing = [" + path + "]");

            try
            {
                using (var output = File.Open(path, FileMode.Create))
                {
                    documentStream.CopyTo(output);
                    output.Flush();
                    output.Close();
                    filename = path;
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Error [" + ex.Message + "] - creating steam for viewing");
            }
            return filename;
        }

        /// <summary>
        /// Blank paths and missing files are ignored.
        /// </summary>
        public void DeleteDocument(string sPDFDocument)
        {
            if (!string.IsNullOrWhiteSpace(sPDFDocument))
            {
                if (File.Exists(sPDFDocument))
                {
                    File.Delete(sPDFDocument);
                }
            }
        }
    }
}
