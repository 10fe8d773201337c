/*
 * Builds a FAQ answer page whose answer text has one or two tappable link ranges, and sends each
 * tap either down a PDF path or to the general URL handler. The constructor finds each link text
 * inside the answer and stores its start and length in the label's UrlContent. Links ending in
 * ".pdf" go through ShowPDFFile. That method uses two flags and a MessagingCenter subscription to
 * ignore further PDF taps until a "PdfViewerDialogPage" message arrives. Every other link goes
 * straight to URLLabelHelper.ProcessUrl.
 */
using System;
using System.Collections.Generic;
using Plugin.Fingerprint.Abstractions;
using RalreLia.Cells;
using Xamarin.Forms;
using RalreLia.Helpers;
using RalreLia.CustomRenderers;
using RalreLia.CustomRenderers.Labels;
using System.Threading.Tasks;
using System.Timers;

//  Faq Answer Display with Link Page

namespace RalreLia.Pages.Faq
{
    public class FaqDisplayLinkPage : ContentPage
    {
        /// <summary>
        /// True from the start of a PDF open until the "PdfViewerDialogPage" message arrives, or
        /// until the open fails; ShowPDFFile does nothing while it is set.
        /// </summary>
        private bool bShowPDFActive = false;
        /// <summary>
        /// Set only after ProcessUrl reports success; when it is set, the failure branch leaves
        /// bShowPDFActive untouched.
        /// </summary>
        private bool bWaitingOnPDF = false;

        /// <summary>
        /// Each link covers the first culture-sensitive match of its text in answer. For example,
        /// answer "See our guide here." with answerURLText "guide" gives Start 8 and Length 5.
        /// </summary>
        public FaqDisplayLinkPage(string header, string question, string answer, string answerURLText, string answerURL, bool bSinglePageExit = false, string answerURLText2 = "", string answerURL2 = "")
        {
            // This is necessary to enable the and set the Back button label for the PageHolder without a Title
            NavigationPage.SetBackButtonTitle(this, AppResources.StandardBackButtonText);

            ExitNavigationToolbarItem exitToolbarItem = new ExitNavigationToolbarItem(this, true);
            ToolbarItems.Add(exitToolbarItem);

            Title = header;

            AppLabel questionDisplay = new AppLabel { Text = question, Style = StyleHelper.FAQBoldTextLabel };

            URLLabel answerDisplay = new URLLabel { Style = StyleHelper.FAQRegularTextLabel };

            answerDisplay.UrlContent = new UrlClickableContent
            {
                Content = answer,
                Links = new List<UrlRange>
                    {
                        new UrlRange { Link = answerURL, Start =  answer.IndexOf(answerURLText, StringComparison.CurrentCulture), Length = answerURLText.Length },
                    }
            };

            // The second link range is added only when both its URL and its text are non-blank;
            // otherwise the answer has a single link.
            if (!string.IsNullOrWhiteSpace(answerURL2) && !string.IsNullOrWhiteSpace(answerURLText2))
            {
                answerDisplay.UrlContent.Links.Add(new UrlRange { Link = answerURL2, Start = answer.IndexOf(answerURLText2, StringComparison.CurrentCulture), Length = answerURLText2.Length });
            }

            // PDF detection looks only at the suffix, ignoring case, so "a.PDF" counts but
            // "a.pdf?x=1" does not. Both branches pass answerURLText as the title, even when the
            // second link was tapped.
            answerDisplay.ClickedUrl += async (object sender, UrlClickEventArgs e) =>
            {
                if (e.ClickedUrl.Link.EndsWith(".pdf", StringComparison.CurrentCultureIgnoreCase))
                {
                    await ShowPDFFile(e.ClickedUrl.Link, answerURLText);
                }
                else
                {
                    await URLLabelHelper.ProcessUrl(e.ClickedUrl.Link, answerURLText, true);
                }
            };

            var questionLayout = new StackLayout()
            {
                BackgroundColor = Color.White,
                Padding = new Thickness(17, 17, 17, 10),
                Children = { questionDisplay }
            };

            var answerLayout = new StackLayout()
            {
                BackgroundColor = Color.White,
                Padding = new Thickness(17, 10, 17, 17),
                Children = { answerDisplay }
            };

            var questionAndAnswerLayout = new StackLayout()
            {
                BackgroundColor = Color.White,
                Children = { questionLayout, answerLayout }
            };

            Content = questionAndAnswerLayout;

        }

        /// <summary>
        /// Always returns true. While the flag is clear, it sets the flag and opens the URL with an
        /// extra true argument. On success it waits for the message that clears both flags. On
        /// failure it clears the active flag so a later tap can try again.
        /// </summary>
        private async Task<bool> ShowPDFFile(string sURL, string sTitle)
        {
            if (!bShowPDFActive)
            {
                bShowPDFActive = true;
                if (await URLLabelHelper.ProcessUrl(sURL, sTitle, true, true))
                {
                    bWaitingOnPDF = true;
                    // Add a MessagingCenter subscriber in order to reset bWaitingOnPDF and bShowPDFActive when the user returns to this page
                    MessagingCenter.Subscribe<object, string>(this, "PdfViewerDialogPage", (sender, arg) => {
                        // Unsubscribing first makes the handler run once per opened PDF, so a
                        // later open can subscribe again without stacking handlers.
                        MessagingCenter.Unsubscribe<object, string>(this, "PdfViewerDialogPage");
                        bShowPDFActive = false;
                        bWaitingOnPDF = false;
                    });
                }
                else
                {
                    if (!bWaitingOnPDF)
                    {
                        bShowPDFActive = false;
                    }
                }
            }
            return true;
        }
    }
}
