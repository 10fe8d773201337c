/*
 * Dialog page whose view model gets this page and its navigation; on disappearing it reports
 * accepted, with the un-enroll title text, if the view model's DidUserUnEnroll flag is set, and
 * otherwise canceled with empty text.
 */
using RalreLia.CreditScore.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalreLia.CreditScore.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UnEnrollPage : global::RalreLia.Controls.SytadorDialogPage
    {
        UnEnrollViewModel _vm => BindingContext as UnEnrollViewModel;

        public UnEnrollPage()
        {
            // Assigned before InitializeComponent, so the view model already exists when the XAML
            // bindings are created.
            BindingContext = new UnEnrollViewModel(Navigation, this);

            InitializeComponent();
        }

        protected override void OnDisappearing()
        {
            if (_vm.DidUserUnEnroll)
            {
                OnAccepted(new global::RalreLia.Controls.SytadorDialogEventArgs(CreditScoreResources.UnEnrollTitleText));
            }
            else
            {
                OnCanceled(new global::RalreLia.Controls.SytadorDialogEventArgs(string.Empty));
            }
            base.OnDisappearing();
        }
    }
}
