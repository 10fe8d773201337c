/*
 * Builds a green dialog with a title banner, a body holding one text label whose embedded link
 * opens a sample statement, and a single continue button. BuildBodyPage stacks the title, body and
 * button container in a centered outer layout and assigns it to Content. ShowPDFFile opens a URL
 * as a PDF while two flags keep requests from overlapping. bShowPDFActive covers the whole attempt
 * and bWaitingOnPDF covers the time a viewer is open. Both are cleared when a
 * "PdfViewerDialogPage" message arrives.
 */
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;
using RalreLia.Controls;
using RalreLia.CustomRenderers;
using RalreLia.CustomRenderers.Labels;
using RalreLia.Helpers;
using Xamarin.Forms;
using static RalreLia.Services.ApiClientBase;

namespace RalreLia.Statements.Views
{
    public class StatementsNewUserPage : SytadorDialogPage
    {
        /// <summary>
        /// Set when ShowPDFFile starts an attempt; while it is true, further calls do nothing.
        /// </summary>
        private bool bShowPDFActive;
        /// <summary>
        /// True from a successful open until the viewer message arrives.
        /// </summary>
        private bool bWaitingOnPDF;

        public StatementsNewUserPage()
        {
            BuildBodyPage();

            bShowPDFActive = false;
            bWaitingOnPDF = false;
        }

        private void BuildBodyPage()
        {
            #region Buttons
            AcceptLabelButtonStyle = StyleHelper.WhiteButtonGreenTextLabel;
            AcceptLabelBackgroundColor = Color.FromHex(ColorResources.White);
            // The accept style and white background are assigned before DefaultLabelButtons, which
            // gets empty text for the second button.
            DefaultLabelButtons(StatementsResources.ContinueButton, "");
            #endregion

            var lnkSample = new URLLabel()
            {
                Style = StyleHelper.ActionableLinkWhiteMedium,
                HorizontalTextAlignment = TextAlignment.Center,
                LinkHexColor = ColorResources.White,

            };

            lnkSample.UrlContent = new UrlClickableContent
            {
                Content = StatementsResources.GoPaperLessEnrollText,
                Links = new System.Collections.Generic.List<UrlRange>()
                                {
                                    new UrlRange() {
                                        // Start is the case-insensitive position of the link
                                        // phrase within the full text. For example, link text
                                        // found at index 25 with length 16 makes characters 25 to
                                        // 40 clickable. If the phrase is absent, IndexOf gives -1.
                                        Link = Constants.SampleStatement,
                                        Start = StatementsResources.GoPaperLessEnrollText.IndexOf(StatementsResources.GoPaperLessEnrollLinkText, StringComparison.OrdinalIgnoreCase),
                                        Length = StatementsResources.GoPaperLessEnrollLinkText.Length
                                    }
                                }
            };

            lnkSample.ClickedUrl += async (sender, e) =>
            {
                // Opens the clicked link with the sample title, passing false as the second flag
                // where ShowPDFFile passes true.
                await URLLabelHelper.ProcessUrl(e.ClickedUrl.Link, StatementsResources.SampleText, true, false, false);
            };


            #region Header Top Car and label
            var topBanner = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Color.FromHex(ColorResources.ApplyForLoanBackgroundGreen),
                Padding = new Thickness(30f, 20, 30f, 0f),
                Spacing = 0f,
                Children =
                {
                    new StackLayout
                    {
                        Orientation = StackOrientation.Vertical,
                        Padding = new Thickness(0, 20,0,20),
                        Children =
                        {
                            new AppLabel
                            {
                                Text = StatementsResources.SaveATreeTitle,
                                HorizontalTextAlignment = TextAlignment.Center,
                                Style = StyleHelper.HomeLoanApplyTitle
                            }
                        },
                    },
                }
            };

            TitleStack = topBanner;
            #endregion

            #region Instructions
            var body = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.Center,
                Padding = new Thickness(30f, 0, 30f, 40),
                Spacing = 20f,
                Children =
                {
                    new StackLayout
                    {
                        Spacing = 0f,
                        Orientation = StackOrientation.Vertical,
                        Padding = 0,
                        Children = {
                            lnkSample
                          }
                    },
                }
            };


            BodyStack = body;
            #endregion

            #region Outter BBox
            // Pads one green stack by BorderWidth on both sides. It holds TitleStack, BodyStack
            // and ButtonContainerStack in that order, so those must already be assigned above.
            var outerBox = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions= LayoutOptions.Center,
                Padding = new Thickness(BorderWidth,0),
                Children =
            {
                 new StackLayout {
                    Orientation = StackOrientation.Vertical,
                    BackgroundColor = Color.FromHex(ColorResources.ApplyForLoanBackgroundGreen),
                    Spacing = 0f,
                    Children =
                    {
                        TitleStack,
                        BodyStack,
                        ButtonContainerStack
                    }
                }
            }
            };
            // Content is assigned directly here rather than through BuildPage, as the info page
            // does.
            Content = outerBox;
            #endregion
        }

        private async Task<bool> ShowPDFFile(string sURL, string sTitle)
        {
            // A call made while an attempt is active skips straight to returning true.
            if (!bShowPDFActive)
            {
                bShowPDFActive = true;

                if (await URLLabelHelper.ProcessUrl(sURL, sTitle, true, true, false))
                {
                    bWaitingOnPDF = true;

                    // The subscription is made only after a successful open. The handler
                    // unsubscribes itself before clearing both flags, so each open reacts to just
                    // one close message.
                    MessagingCenter.Subscribe<object, string>(this, "PdfViewerDialogPage",
                        (sender, args) =>
                        {
                            MessagingCenter.Unsubscribe<object, string>(this, "PdfViewerDialogPage"); ;
                            bShowPDFActive = false;
                            bWaitingOnPDF = false;
                        }, null);
                }
                else
                {
                    // After a failed open this releases the active flag, so a later call can try
                    // again.
                    if (!bWaitingOnPDF)
                    {
                        bShowPDFActive = false;
                    }
                }
            }

            // The result is always true, whether the PDF opened, failed to open or the call was
            // skipped.
            return (true);
        }
    }
}
