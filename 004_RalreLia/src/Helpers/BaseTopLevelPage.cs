/*
 * Each time the page appears, it trims the navigation stack between the root and itself. Pages are
 * removed unless they are an AccountOverviewPage or of this page's own type.
 */
using Xamarin.Forms;

namespace RalreLia.Helpers
{
    public class BaseTopLevelPage : ContentPage
    {

        protected override void OnAppearing()
        {
            base.OnAppearing();

            var count = Navigation.NavigationStack.Count;
            count--;
            // Visits indices from Count - 2 down to 1, so the root (0) and the top page are never
            // removed. Removing a page never shifts the lower indices still to be visited.
            // Example: with 5 pages, indices 3, 2 and 1 are checked.
            while (count > 1)
            {
                var page = Navigation.NavigationStack[--count];
                if (page.GetType() != typeof(AccountOverviewPage) && page.GetType() != GetType())
                    Navigation.RemovePage(page);
            }
        }
    }
}
