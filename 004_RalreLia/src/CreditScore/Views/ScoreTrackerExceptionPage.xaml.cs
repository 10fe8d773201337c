/*
 * Shows a credit score error screen with no back button, optionally formatting a passed error into
 * the view model's message; on appearing it removes the first page of one specific error page type
 * from the navigation stack.
 */
using Xamarin.Forms;

namespace RalreLia.CreditScore.Views
{
    public partial class ScoreTrackerExceptionPage : ContentPage
    {
        private ViewModels.ScoreTrackerExceptionViewModel _vm => this.BindingContext as ViewModels.ScoreTrackerExceptionViewModel;
        public ScoreTrackerExceptionPage()
        {
            NavigationPage.SetHasBackButton(this, false);
            InitializeComponent();
        }

        public ScoreTrackerExceptionPage(string error)
        {
            NavigationPage.SetHasBackButton(this, false);
            InitializeComponent();
            // _vm is null unless BindingContext is a ScoreTrackerExceptionViewModel by this point.
            _vm.ExceptionMessage = string.Format(CreditScoreResources.CreditScoreErrorMessageText, error);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            foreach (var page in Navigation.NavigationStack)
            {
                if (page.GetType() == typeof(ScoreTrackerExperianErrorPage))
                {
                    Navigation.RemovePage(page);
                    // Stopping at the first match removes at most one such page.
                    break;
                }
            }
        }
    }
}
