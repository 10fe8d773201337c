/*
 * Routes a tapped link by its scheme. Web links go straight to GotoLink only when they contain a
 * fixed site fragment and no speed bump is forced; otherwise they pass through a confirmation
 * popup whose Accepted event calls GotoLink. mailto links go to the platform email service, and
 * any other non-blank text goes to the phone-call dialog. GotoLink opens web pages in the browser
 * and PDFs in a popup viewer, and will not stack a second viewer directly on top of one.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using RalreLia.Controls;
using RalreLia.CustomRenderers.Labels;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Rg.Plugins.Popup.Pages;

namespace RalreLia.Helpers
{
    public static class URLLabelHelper
    {
        /// <summary>
        /// Label click handler; it discards the bool result and uses every default option.
        /// </summary>
        public static async void GlobalURLLabel_ClickedUrl(object sender, UrlClickEventArgs e)
        {
            await ProcessUrl(e.ClickedUrl.Link, "", false, false, false);
        }

        public static async Task<bool> ProcessUrl(string sLink, string sPDFPageTitle = "", bool bCloseSingle = false, bool bSendCloseMsg = false, bool bForceSpeedBump = false)
        {
            if (!string.IsNullOrWhiteSpace(sLink))
            {
                // Also matches "https" and any other text that begins with those four letters.
                if (sLink.StartsWith("http", StringComparison.CurrentCultureIgnoreCase))
                {
                    //Check this way to ignore "www."
                    if ((sLink.ToLower().Contains("sytador")) && (!bForceSpeedBump))                    
                    {
                        return await GotoLink(sLink, sPDFPageTitle, bCloseSingle, bSendCloseMsg);
                    }
                    else
                    {
                        string sMSG = String.Format(AppResources.SpeedBumpBodyFormat, sLink);

                        SytadorDialogPage OpenLink = new SytadorDialogPage(
                                                                        AppResources.SpeedBumpTitle,
                                                                        sMSG,
                                                                        AppResources.SpeedBumpAcceptButton,
                                                                        AppResources.SpeedBumpCancelButton,
                                                                        false);

                        // GotoLink runs only if the user accepts and its result is ignored;
                        // ProcessUrl does not wait for that choice and returns true.
                        OpenLink.Accepted += async (object o, SytadorDialogEventArgs ex) =>
                        {
                            await GotoLink(sLink, sPDFPageTitle, bCloseSingle, bSendCloseMsg);
                        };
                        
                        await PushPopupSYMEREX.PushPopupAsyncSYMEREX(OpenLink);            
                    }
                }
                else if (sLink.StartsWith("mailto:", StringComparison.CurrentCultureIgnoreCase))
                {
                    // Remove(0, 7) drops the seven characters of "mailto:", so "mailto:x" passes
                    // "x".
                    DependencyService.Get<IUrlEmailPhone>().OpenEmail(sLink.Remove(0, 7));
                }
                else
                {
                    PhoneCallHelper.ProcessCallDialog(sLink);
                }
            }

            // Blank input and every path except the direct GotoLink call return true.
            return true;
        }

        private static async Task<bool> GotoLink(string link, string sPDFPageTitle, bool bCloseSingle, bool bSendCloseMsg)
        {
            if (!link.ToLower().EndsWith(".pdf", StringComparison.CurrentCultureIgnoreCase))
            {
                OpenWebBrowser.OpenBrowser(link);
            }
            else
            {
                PopupPage dlg = new PdfViewerDialogPage(link, sPDFPageTitle, bCloseSingle)
                {
                    SendCloseMessage = bSendCloseMsg
                };

                // Only the top of the popup stack is compared by type. An open viewer beneath
                // another popup does not block a new one, but when the top is already a viewer the
                // new dialog is dropped and false returned.
                if ((PopupNavigation.Instance.PopupStack.Count == 0) || (PopupNavigation.Instance.PopupStack.Last().GetType() != dlg.GetType()))
                {
                    await Application.Current.MainPage.Navigation.PushPopupAsync(dlg, false);
                }
                else
                {
                    return false;   //trying to push another instance of the same pdf dlg
                }
            }

            return true;
        }
    }
}
