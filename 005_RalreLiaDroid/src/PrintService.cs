/*
 * Prints PDFs on Android by writing the content to a timestamped file in the personal folder. It
 * then starts the PrintFromFilePath activity with the path and job name as intent extras. That
 * activity gives a CustomPrintDocumentAdapter to the system PrintManager, and the adapter streams
 * the file to the print framework. When the framework finishes, the adapter raises Completed once,
 * which closes the activity. Registered with DependencyService so shared code resolves it through
 * IPrintService.
 */
using System;
using System.Collections.Generic;
using System.IO;
using RalreLia.Interfaces;
using Android.App;
using Android.Content;
using Android.Content.PM;

[assembly: Xamarin.Forms.Dependency(typeof(RalreLia.Droid.PrintService))]
namespace RalreLia.Droid
{
    internal class PrintService : IPrintService
    {
        /// <summary>
        /// The current activity's application context; intents started from it need the NewTask
        /// flag that LaunchActivity sets.
        /// </summary>
        private static Context GetContext()
        {
            return Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.ApplicationContext;
        }

        public void Print(byte[] byteStream, string fileName)
        {
            // hh is the 12-hour clock, so printing at 14:05:09 and at 02:05:09 both put "02_05_09"
            // in front of fileName.
            string documentsPath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), DateTime.Now.ToString("hh_mm_ss") + fileName);

            using (var fileStream = File.OpenWrite(documentsPath))
            {
                fileStream.Write(byteStream, 0, byteStream.Length);
                fileStream.Flush();
                fileStream.Close();
            }

            var filepath = documentsPath;
            LaunchActivity(filepath, "SYMEREXPrint");
        }

        public void Print(Stream inputStream, string fileName)
        {
            string documentsPath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), DateTime.Now.ToString("hh_mm_ss") + fileName);
            
            using (var fileStream = File.OpenWrite(documentsPath))
            {
                // Copies from the input stream's current position to its end and leaves that
                // stream open.
                inputStream.CopyTo(fileStream);
                fileStream.Flush();
                fileStream.Close();
            }

            var filepath = documentsPath;
            LaunchActivity(filepath, "SYMEREXPrint");
        }

        /// <summary>
        /// Prints an existing file in place, with no copy.
        /// </summary>
        public void Print(string filePath, string jobName)
        {
            LaunchActivity(filePath, jobName);
        }

        /// <summary>
        /// The FilePath and JobName extras are read back under the same keys in
        /// PrintFromFilePath.OnCreate.
        /// </summary>
        private void LaunchActivity(string filePath, string jobName = "SYMEREXPrint")
        {
            System.Console.WriteLine("PDF File Path for Printing = [" + filePath + "]");

            Context context = GetContext();
            Intent showPrintPreview = new Intent(context, typeof(PrintFromFilePath));
            showPrintPreview.AddFlags(ActivityFlags.NewTask);
            showPrintPreview.PutExtra("FilePath", filePath);
            showPrintPreview.PutExtra("JobName", jobName);
            context.StartActivity(showPrintPreview);
        }
    }

    /// <summary>
    /// Locked to portrait and handling orientation and screen-size changes itself, so a rotation
    /// does not recreate the activity and start the print job again.
    /// </summary>
    [Activity(Label = "Sytador", Icon = "@drawable/ic_appicon_24dp", MainLauncher = false, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize, ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = Android.Views.SoftInput.AdjustPan, Theme = "@style/MyTheme")]
    public class PrintFromFilePath : Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);


            string filePath = this.Intent.GetStringExtra("FilePath");
            string jobName = this.Intent.GetStringExtra("JobName");

            // PrintService here resolves to the Context.PrintService service name, not the
            // PrintService class in this namespace.
            Android.Print.PrintManager printManager = (Android.Print.PrintManager)this.GetSystemService(PrintService);
            // deleteFile defaults to false, so the printed file stays on disk after the job.
            var pda = new CustomPrintDocumentAdapter(filePath);
            pda.Completed += Pda_Completed;

            // Null attributes leave page and printer settings to the system print dialog.
            printManager.Print(jobName, pda, null);
        }

        /// <summary>
        /// Closes this activity once the adapter reports that the print job has finished.
        /// </summary>
        private void Pda_Completed(object o, SytadorCustomPrintDocumentAdapterEventArgs e)
        {
            this.Finish();
        }
    }

    public class SytadorCustomPrintDocumentAdapterEventArgs : EventArgs
    {
        public string Message { get; set; }

        public SytadorCustomPrintDocumentAdapterEventArgs(string message)
        {
            Message = message;
        }
    }

    public class CustomPrintDocumentAdapter : Android.Print.PrintDocumentAdapter
    {
        /// <summary>
        /// Makes OnCompleted raise Completed at most once per adapter.
        /// </summary>
        bool bEventFired = false;
        internal string FileToPrint { get; set; }
        internal bool DeleteFileOnFinish { get; set; }

        public event SytadorCustomPrintDocumentAdapterDelegate Completed;

        // Utility function to invoke the event:
        protected virtual void OnCompleted(SytadorCustomPrintDocumentAdapterEventArgs e)
        {
            // With no subscriber, nothing is raised and the flag stays false, so a later call with
            // a subscriber can still raise it.
            if (Completed != null && !bEventFired)
            {
                bEventFired = true;
                Completed(this, e);
            }
        }

        internal CustomPrintDocumentAdapter(string fileDesc, bool deleteFile = false)
        {
            FileToPrint = fileDesc;
            DeleteFileOnFinish = deleteFile;
        }

        public override void OnLayout(Android.Print.PrintAttributes oldAttributes, Android.Print.PrintAttributes newAttributes, Android.OS.CancellationSignal cancellationSignal,
            Android.Print.PrintDocumentAdapter.LayoutResultCallback callback, Android.OS.Bundle extras)
        {
            // A cancelled layout is reported to the framework, and no document info is built.
            if (cancellationSignal.IsCanceled)
            {
                callback.OnLayoutCancelled();
                return;
            }

            // The file path becomes the document name for the print framework; no page count is
            // set.
            Android.Print.PrintDocumentInfo documentInfo = new Android.Print.PrintDocumentInfo.Builder(FileToPrint)
                    .SetContentType(Android.Print.PrintContentType.Document).Build();

            // Callback to report that we've finished setting the info
            callback.OnLayoutFinished(documentInfo, true);
        }

        /// <summary>
        /// Copies the whole file to the destination in 1 KB chunks whatever pages were requested,
        /// then reports all pages as written.
        /// </summary>
        public override void OnWrite(Android.Print.PageRange[] pages, Android.OS.ParcelFileDescriptor destination,
            Android.OS.CancellationSignal cancellationSignal, Android.Print.PrintDocumentAdapter.WriteResultCallback callback)
        {
            Java.IO.InputStream input = null;
            Java.IO.OutputStream output = null;

            try
            {
                input = new Java.IO.FileInputStream(FileToPrint);
                output = new Java.IO.FileOutputStream(destination.FileDescriptor);
                byte[] buf = new byte[1024];

                int bytesRead;
                // Read returns -1 at end of stream, so the loop stops at the first count that is
                // not positive.
                while ((bytesRead = input.Read(buf)) > 0)
                {
                    output.Write(buf, 0, bytesRead);
                }

                callback.OnWriteFinished(new Android.Print.PageRange[] { Android.Print.PageRange.AllPages });
            }
            catch (Java.IO.FileNotFoundException ex)
            {
                // On an error the print framework is told of the failure through the write callback.
                System.Console.WriteLine("Error [" + ex.Message + "] - File not found");
                callback.OnWriteFailed(ex.Message);
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Error [" + ex.Message + "]");
                callback.OnWriteFailed(ex.Message);
            }
            finally
            {
                // Both streams are closed on every path; a close failure is printed and does not
                // change the result already reported.
                try
                {
                    input?.Close();
                    output?.Close();
                }
                catch (Java.IO.IOException e)
                {
                    e.PrintStackTrace();
                }
            }
        }

        /// <summary>
        /// Deletes the file only when that was requested at construction, then raises Completed,
        /// which finishes PrintFromFilePath.
        /// </summary>
        public override void OnFinish()
        {
            base.OnFinish();

            if (File.Exists(FileToPrint) && DeleteFileOnFinish)
            {
                File.Delete(FileToPrint);
            }
            OnCompleted(new SytadorCustomPrintDocumentAdapterEventArgs("Done"));
        }
    }
}
