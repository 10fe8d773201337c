using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace RalreLia
{
    /// <summary>
    /// This wrapper turns off iOS large titles and keeps content inside the safe area. On Android
    /// it sets white bar text.
    /// </summary>
    public class AppNavigation : NavigationPage
    {
        public AppNavigation(Page page) : base(page)
        {
            On<iOS>().SetPrefersLargeTitles(false);
            On<iOS>().SetUseSafeArea(true);

            if (Device.RuntimePlatform == "Android")
                BarTextColor = Color.White;
        }
    }

    /// <summary>
    /// This sets the wrapped page's background to white, and makes no iOS bar changes.
    /// </summary>
    public class ModalNavigation : NavigationPage
    {
        public ModalNavigation(Page page) : base(page)
        {
            page.BackgroundColor = Color.White;
        }
    }

    /// <summary>
    /// This hides the navigation bar for the root page only. Pages pushed later still show the bar
    /// unless they hide it themselves.
    /// </summary>
    public class HiddenNavigation : NavigationPage
    {
        public HiddenNavigation(Page page) : base(page)
        {
            NavigationPage.SetHasNavigationBar(page, false);
        }
    }

    /// <summary>
    /// It applies the same iOS settings as AppNavigation, but leaves Android bar text at its
    /// default.
    /// </summary>
    public class SYMEREXAppNavigation : NavigationPage
    {
        public SYMEREXAppNavigation(Page page) : base(page)
        {
            On<iOS>().SetPrefersLargeTitles(false);
            On<iOS>().SetUseSafeArea(true);
        }
    }

    public class SYMEREXTopAppNavigation : NavigationPage
    {
        public SYMEREXTopAppNavigation(Page page) : base(page)
        {
            On<iOS>().SetPrefersLargeTitles(false);
            On<iOS>().SetUseSafeArea(true);
        }
    }
}
