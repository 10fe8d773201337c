/*
 * Builds a popup with a title row and a Done button above a PDF viewer. The two public
 * constructors pick the viewer control and the close default, then share one private constructor
 * for the layout. Done and the hardware back button both run Close, which removes the popups first
 * and then, if asked, sends the close message.
 */
using System.IO;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Syncfusion.SfPdfViewer.XForms;
using RalreLia.Controls;
using RalreLia.CustomRenderers;
using Xamarin.Forms;

namespace RalreLia.Helpers
{
    /// <summary>
    /// Full-screen popup that shows a PDF, from an address or from a stream, under a title bar with
    /// a Done button. Done closes this popup only (bCloseSingle) or every popup, and when
    /// SendCloseMessage is set it tells subscribers on "PdfViewerDialogPage" with "Done".
    /// </summary>
    public class PdfViewerDialogPage : PopupPage
    {
        public bool SendCloseMessage { get; set; }

        /// <summary>
        /// Checked in Close to decide whether only this popup or the whole popup stack is removed.
        /// </summary>
        private readonly bool bCloseSingle;

        /// <summary>
        /// An address goes to the PdfViewer control, and by default Done closes all popups.
        /// </summary>
        public PdfViewerDialogPage(string sLink, string sTitle, bool bCloseSingle = false)
            : this(new PdfViewer { Uri = sLink, VerticalOptions = LayoutOptions.FillAndExpand }, sTitle, bCloseSingle)
        {
        }

        /// <summary>
        /// A stream goes to the Syncfusion viewer, and by default Done closes only this popup.
        /// </summary>
        public PdfViewerDialogPage(Stream pdf, string sTitle, bool bCloseSingle = true)
            : this(new SfPdfViewer { InputFileStream = pdf, VerticalOptions = LayoutOptions.FillAndExpand }, sTitle, bCloseSingle)
        {
        }

        private PdfViewerDialogPage(View viewer, string sTitle, bool bCloseSingle)
        {
            this.bCloseSingle = bCloseSingle;
            AutomationId = AutomationLabelResources.PdfViewerDialogPage_NavigationTitle;
            // Tapping outside the content does not close the popup; only Done or back does.
            CloseWhenBackgroundIsClicked = false;

            var done = new AppButton { Text = AppResources.Done, HorizontalOptions = LayoutOptions.End };
            done.Clicked += async (sender, e) => await Close();

            Content = new StackLayout
            {
                BackgroundColor = Color.White,
                Spacing = 0,
                Children =
                {
                    new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        Padding = new Thickness(10, 5),
                        Children =
                        {
                            new AppLabel { Text = sTitle, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.FillAndExpand },
                            done
                        }
                    },
                    viewer
                }
            };
        }

        /// <summary>
        /// Returns true so the platform does not handle back itself. Close runs without being
        /// awaited.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            _ = Close();
            return true;
        }

        private async System.Threading.Tasks.Task Close()
        {
            if (bCloseSingle)
            {
                await PopupNavigation.Instance.RemovePageAsync(this, false);
            }
            else
            {
                await PopupNavigation.Instance.PopAllAsync(false);
            }
            // Sent only after the popups are removed, with this page as an object sender, so
            // subscribers must listen with the <object, string> signature.
            if (SendCloseMessage)
            {
                MessagingCenter.Send<object, string>(this, "PdfViewerDialogPage", "Done");
            }
        }
    }
}
