// Stand-in host: the phone's loading overlay (ILoadingPageService). The screen text shows
// "(loading...)" while it is up.
using RalreLia.Interfaces;
using Xamarin.Forms;

namespace Phone.Services
{
    public sealed class LoadingPageService : ILoadingPageService
    {
        readonly Host host;
        ContentPage loadingPage;

        public LoadingPageService(Host host)
        {
            this.host = host;
        }

        public void InitLoadingPage(ContentPage loadingIndicatorPage = null)
        {
            loadingPage = loadingIndicatorPage;
        }

        public void ShowLoadingPage()
        {
            host.IsLoading = true;
        }

        public void HideLoadingPage()
        {
            host.IsLoading = false;
        }

        public void DismissLoadingPage()
        {
            host.IsLoading = false;
        }
    }
}
