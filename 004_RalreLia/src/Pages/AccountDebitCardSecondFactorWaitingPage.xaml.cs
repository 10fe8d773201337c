/*
 * Code-behind for a XAML page whose constructor only loads its markup.
 */
using Xamarin.Forms;

namespace RalreLia.Pages
{
	public partial class AccountDebitCardSecondFactorWaitingPage : ContentPage
	{
		public AccountDebitCardSecondFactorWaitingPage ()
		{
			InitializeComponent ();
		}
	}
}
