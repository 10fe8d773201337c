/*
 * Opens the given URL in the external system browser; the Uri constructor throws on null or
 * malformed text.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace RalreLia.Helpers
{
    public static class OpenWebBrowser
    {
        public static async Task OpenBrowser(string url)
        {
            await Browser.OpenAsync(new Uri(url), BrowserLaunchMode.External);
        }
    }
}
