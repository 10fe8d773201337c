/*
 * Binds the XAML-supplied view model to this page's navigation and to the page itself. Each time
 * the page appears, it removes an error page from the navigation stack and broadcasts a message
 * asking for data to be shown again.
 */
using Syncfusion.SfNavigationDrawer.XForms;
using RalreLia.CreditScore.ViewModels;
using RalreLia.Views;
using Xamarin.Forms;

namespace RalreLia.CreditScore.Views
{
    public partial class MainScoreTrackerTabletPage : ContentPage
    {
        public MainScoreTrackerTabletPage()
        {
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetBackButtonTitle(this, AppResources.StandardBackButtonText);
            InitializeComponent();
            if (Navigation != null)
            {
                // BindingContext is read after InitializeComponent, so the view model must be
                // assigned by then.
                MainScoreTrackerTabletViewModel mainScoreTrackerViewModel = BindingContext as MainScoreTrackerTabletViewModel;
                mainScoreTrackerViewModel.SetNavigation(Navigation);
                mainScoreTrackerViewModel.ParentPage = this;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            foreach (Page page in Navigation.NavigationStack)
            {
                // The type must match exactly, so subclasses are not removed; returning after the
                // first match sends at most one retry message per appearance.
                if (page.GetType() == typeof(ScoreTrackerExperianErrorPage))
                {
                    Navigation.RemovePage(page);
                    MessagingCenter.Send<object, bool>(this, Constants.CreditScoreShowDataAfterRetryMessage, true);
                    return;
                }
            }
        }
    }
}
