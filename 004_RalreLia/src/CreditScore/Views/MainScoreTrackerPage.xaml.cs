/*
 * Page that gives its bound view model its navigation and a reference to itself, and on each
 * appearance removes the first error page in the navigation stack and sends a retry message so the
 * data is shown again.
 */
using Syncfusion.SfChart.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RalreLia.CreditScore.ViewModels;

namespace RalreLia.CreditScore.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainScoreTrackerPage : ContentPage
    {
        public MainScoreTrackerPage()
        {
            NavigationPage.SetHasBackButton(this,false);
            NavigationPage.SetBackButtonTitle(this,AppResources.StandardBackButtonText);
            InitializeComponent();

            if (this.Navigation != null)
            {
                // The binding context is read only after InitializeComponent has loaded the XAML.
                var viewModel = this.BindingContext as MainScoreTrackerViewModel;
                viewModel.SetNavigation(this.Navigation);
                viewModel.ParentPage = this;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Only the first matching error page is removed; the message is then sent with true
            // and the loop ends. If no error page is found, nothing is sent.
            for(int i=0;i<Navigation.NavigationStack.Count;i++)
            {
                Page page=Navigation.NavigationStack[i];
                if(page.GetType()==typeof(ScoreTrackerExperianErrorPage))
                {
                    Navigation.RemovePage(page);
                    MessagingCenter.Send((object)this, Constants.CreditScoreShowDataAfterRetryMessage, true);
                    return;
                }
            }
        }
    }
}
