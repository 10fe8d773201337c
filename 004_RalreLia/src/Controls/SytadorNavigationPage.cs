/*
 * Navigation page whose bar gets a fixed hex background and white text from either constructor.
 */
using Xamarin.Forms;

namespace RalreLia.Controls
{
	public class SytadorNavigationPage : NavigationPage
	{
		public SytadorNavigationPage(Page root) : base(root)
		{
			Init();
		}

		public SytadorNavigationPage()
		{
			Init();
		}

		void Init()
		{
			BarBackgroundColor = Color.FromHex("#559E3C");
			BarTextColor = Color.White;
		}
	}
}
