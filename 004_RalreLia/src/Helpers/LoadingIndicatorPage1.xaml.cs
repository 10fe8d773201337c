/*
 * Loading page that shows LoadingPageTitle.Title, or ApiResource.Loading when that is blank.
 */
using RalreLia.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalreLia.Helpers
{
    public partial class LoadingIndicatorPage1 : ContentPage
{

        public LoadingIndicatorPage1()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (!string.IsNullOrWhiteSpace(LoadingPageTitle.Title))
            {
                TextTitle.Text = LoadingPageTitle.Title;
            }
            else
            {
                TextTitle.Text = ApiResource.Loading;
            }
            // Clearing the title makes a custom title last for one appearance only, and later
            // appearances show the default.
            LoadingPageTitle.Title = string.Empty;
        }
    }
}
