/*
 * Base page whose content sits inside a NavigationMenu drawer. The constructor creates the menu
 * and a hamburger toolbar item that opens it. Subclasses pass their view to SetContent, which
 * wraps it in the drawer.
 */
using Xamarin.Forms;

namespace RalreLia.Helpers
{
	public class BaseMainPage : BaseTopLevelPage
	{
		NavigationMenu _NavMenu;
		public NavigationMenu NavMenu
		{
			get => _NavMenu;
			set
			{
				if (Equals(_NavMenu, value))
				{
					return;
				}
				_NavMenu = value;
				OnPropertyChanged(nameof(NavMenu));
			}
		}

		public BaseMainPage()
		{
			Xamarin.Forms.NavigationPage.SetBackButtonTitle(this, AppResources.StandardBackButtonText);

			NavMenu = new NavigationMenu(this);

			ToolbarItems.Add(new ToolbarItem
			{
				IconImageSource = Constants.HamburgerImage,
				Order = ToolbarItemOrder.Secondary,
				StyleId = "TopIPhoneMenu",
				Command = new Command(NavMenu.ShowMenu),
				AutomationId = AutomationLabelResources.MainMenu_More
			});
		}

		protected void SetContent(View view)
		{ 
			NavMenu.InitGrid(view);

			Content = NavMenu.NavigationDrawer;
		}
	}
}
