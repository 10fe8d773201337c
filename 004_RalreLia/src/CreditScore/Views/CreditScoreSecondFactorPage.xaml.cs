/*
 * A XAML-compiled Xamarin.Forms page whose constructor hides the navigation bar's back button,
 * then loads its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalreLia.CreditScore.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreditScoreSecondFactorPage : ContentPage
    {
        public CreditScoreSecondFactorPage()
        {
            NavigationPage.SetHasBackButton(this, false);
            InitializeComponent();
        }
    }
}
