/*
 * Base content page whose toolbar command opens a navigation menu built from the page's XAML grid
 * and drawer.
 */
using Syncfusion.SfNavigationDrawer.XForms;
using RalreLia.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalreLia.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BaseNavigationPage : ContentPage
    {
        public BaseNavigationPage()
        {
            // Must run first: navigationGrid, navigationDrawer and toolBar are only assigned once
            // the XAML loads.
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, AppResources.StandardBackButtonText);

            NavigationMenu navigationMenu = new NavigationMenu(this, navigationGrid, navigationDrawer);
            toolBar.Command = new Command(navigationMenu.ShowMenu);
        }
    }
}
