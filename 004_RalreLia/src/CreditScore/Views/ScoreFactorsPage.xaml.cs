/*
 * Builds a Xamarin.Forms page that, when given a factor title, passes its navigation to the
 * ScoreFactorsViewModel in BindingContext and asks it for that factor's details.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RalreLia.CreditScore.ViewModels;

namespace RalreLia.CreditScore.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ScoreFactorsPage : ContentPage
    {
        public ScoreFactorsPage()
        {
            InitializeComponent();
        }
               
        public ScoreFactorsPage(string sFactorTitle)
        {
            NavigationPage.SetHasBackButton(this, true);
            InitializeComponent();
            // InitializeComponent must leave a ScoreFactorsViewModel in BindingContext; otherwise
            // this as-cast gives null.
            var viewModel = BindingContext as ScoreFactorsViewModel;
            viewModel.SetNavigation(Navigation);
            viewModel.GetDetails(sFactorTitle);

        }
    }
}
