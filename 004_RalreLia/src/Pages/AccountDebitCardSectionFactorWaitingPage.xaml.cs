/*
 * Code-behind for the debit card management waiting page. Before loading its XAML, it sets the
 * back button title and adds an exit toolbar item.
 */
using Xamarin.Forms;

namespace RalreLia.Pages
{
	public partial class AccountDebitCardSectionFactorWaitingPage : ContentPage
	{
		ExitNavigationToolbarItem exitItem;

		public AccountDebitCardSectionFactorWaitingPage()
		{
			NavigationPage.SetBackButtonTitle (this, AppResources.StandardBackButtonText);
			exitItem = new ExitNavigationToolbarItem (this, AppResources.Close, true);
			this.ToolbarItems.Add(exitItem);

			InitializeComponent();

			// This runs after InitializeComponent, so it replaces any title the XAML sets.
			Title = AppResources.DebitCardManagement;
		}
	}
}
