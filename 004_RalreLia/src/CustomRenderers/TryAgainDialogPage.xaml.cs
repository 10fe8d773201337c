/*
 * Dialog page showing a title and message held by its view model; when the page disappears it
 * reports accepted if the view model's IsTryAgain is set, otherwise canceled.
 */
using RalreLia.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalreLia.CustomRenderers
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TryAgainDialogPage : SytadorDialogPage
	{
		/// <summary>
		/// Re-read on each access; null when the binding context is not a TryAgainDialogViewModel.
		/// </summary>
		private TryAgainDialogViewModel _vm => BindingContext as TryAgainDialogViewModel;

		public TryAgainDialogPage()
		{
			InitializeComponent();
		}

		public TryAgainDialogPage(string sTitleText, string sMessageText)
		{
			InitializeComponent();

			_vm.TitleText = sTitleText;
			_vm.MessageText = sMessageText;
		}

		protected override void OnDisappearing()
		{
			// Each dismissal raises exactly one of the two events, both with an empty payload.
			if (_vm.IsTryAgain)
			{
				OnAccepted(new SytadorDialogEventArgs(string.Empty));
			}
			else
			{
				OnCanceled(new SytadorDialogEventArgs(string.Empty));
			}

			base.OnDisappearing();
		}
	}
}
