/*
 * Hosts a table view declared in XAML; callers supply its rows by passing a root to LoadTableView.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalreLia.Authentication.WildCardStacks
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SMSEmailStackView : ContentView
	{
		public SMSEmailStackView()
		{
			InitializeComponent();
		}

		public void LoadTableView(TableRoot tRoot)
        {
			tView.Root = tRoot;
		}
	}
}
