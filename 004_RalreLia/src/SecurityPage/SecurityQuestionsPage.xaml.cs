/*
 * Code-behind for the security questions page, which hides the navigation back button and hands
 * the page to its view model.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalreLia.SecurityPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SecurityQuestionsPage : ContentPage
    {
        SecurityQuestionsPageViewModel _vm;

        public SecurityQuestionsPage() 
        {
            NavigationPage.SetHasBackButton(this, false);

            InitializeComponent();

            // InitializeComponent must run first so the BindingContext exists. The as-cast gives
            // null if the context is another type, and SetPage would then throw.
            _vm = BindingContext as SecurityQuestionsPageViewModel;
            _vm.SetPage(this);

        }
    }
}
