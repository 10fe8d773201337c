/*
 * Five NavigationPage subclasses differ only in what their constructors set. The options are iOS
 * large titles off with the safe area on, white bar text on Android, a white root page background,
 * or a hidden bar on the root page. The two SYMEREX classes apply the same iOS settings as
 * AppNavigation but leave out the Android color.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace RalreLia
{
    public class AppNavigation : Xamarin.Forms.NavigationPage
    {
        public AppNavigation(Xamarin.Forms.Page page) : base(page)
        {
            On<iOS>().SetPrefersLargeTitles(false);
            On<iOS>().SetUseSafeArea(true);

            // The platform is checked at run time, so one build applies white bar text only when
            // running on Android.
            if (Device.RuntimePlatform == "Android")
                BarTextColor = Color.White;
        }
    }

    public class ModalNavigation : Xamarin.Forms.NavigationPage
    {
        public ModalNavigation(Xamarin.Forms.Page page) : base(page)
        {
            // The background is set on the wrapped root page, not on the NavigationPage, so pages
            // pushed later keep their own color.
            page.BackgroundColor = Color.White;
        }
    }

    public class HiddenNavigation : Xamarin.Forms.NavigationPage
    {
        public HiddenNavigation(Xamarin.Forms.Page page) : base(page)
        {
            // The bar is hidden only for the root page, and pages pushed later show it unless they
            // turn it off themselves.
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(page, false);
        }
    }

    public class SYMEREXAppNavigation : Xamarin.Forms.NavigationPage
    {
        public SYMEREXAppNavigation(Xamarin.Forms.Page page) : base(page)
        {
            On<iOS>().SetPrefersLargeTitles(false);
            On<iOS>().SetUseSafeArea(true);
        }
    }

    public class SYMEREXTopAppNavigation : Xamarin.Forms.NavigationPage
    {
        public SYMEREXTopAppNavigation(Xamarin.Forms.Page page) : base(page)
        {
            On<iOS>().SetPrefersLargeTitles(false);
            On<iOS>().SetUseSafeArea(true);
        }
    }
}
