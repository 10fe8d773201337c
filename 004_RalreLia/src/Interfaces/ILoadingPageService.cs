/*
 * Contract for a loading page that can be initialized, optionally from a given ContentPage, and
 * then shown, hidden and dismissed.
 */
using Xamarin.Forms;

namespace RalreLia.Interfaces
{
    public interface ILoadingPageService
    {
        void InitLoadingPage(ContentPage loadingIndicatorPage = null);
        void ShowLoadingPage();
        void HideLoadingPage();
        void DismissLoadingPage();
    }
}
