/*
 * Shows a URL inside the app by pushing a titled SytadorWebPage onto the given navigation stack,
 * without animation.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
namespace RalreLia.Helpers
{
    public static class OpenWebPage
    {
        public static async Task OpenUrlAsync(INavigation nav, string sTitle, string sUrl)
        {
            var page = new SytadorWebPage(sTitle, sUrl,false);
            await nav.PushAsyncSingle(page,false);
        }
    }
}
