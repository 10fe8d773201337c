// Stand-in for the vendor's PDF viewer (see README): a Xamarin.Forms view holding the document
// stream it shows. There is no screen to draw on, so the document it is given is kept as a file in
// the app's data folder (FileSystem.AppDataDirectory, under Viewer) and
// Text says which file the viewer shows.
using System;
using System.IO;
using Xamarin.Forms;

namespace Syncfusion.SfPdfViewer.XForms
{
    public class SfPdfViewer : View
    {
        public static readonly BindableProperty InputFileStreamProperty =
            BindableProperty.Create(nameof(InputFileStream), typeof(Stream), typeof(SfPdfViewer), null, propertyChanged: (bindable, oldValue, newValue) => ((SfPdfViewer)bindable).Show((Stream)newValue));

        /// <summary>
        /// The PDF document shown.
        /// </summary>
        public Stream InputFileStream
        {
            get => (Stream)GetValue(InputFileStreamProperty);
            set => SetValue(InputFileStreamProperty, value);
        }

        /// <summary>
        /// What the viewer shows: the document's size and the file it is kept in.
        /// </summary>
        public string Text { get; private set; }

        void Show(Stream pdf)
        {
            Text = null;
            if (pdf == null)
            {
                return;
            }

            var folder = Path.Combine(Xamarin.Essentials.FileSystem.AppDataDirectory, "Viewer");
            Directory.CreateDirectory(folder);
            var path = Path.Combine(folder, "document-" + DateTime.Now.ToString("yyyyMMdd-HHmmss-fff") + ".pdf");
            long start = pdf.CanSeek ? pdf.Position : 0;
            using (var file = File.Create(path))
            {
                pdf.CopyTo(file);
            }

            if (pdf.CanSeek)
            {
                pdf.Position = start;
            }

            Text = "PDF document, " + new FileInfo(path).Length + " bytes, shown from " + path;
        }
    }
}
