/*
 * A content page that hides the navigation back button, then loads its XAML-defined layout.
 */
using RalreLia.CreditScore.ViewModels;
using Xamarin.Forms;

namespace RalreLia.CreditScore.Views
{
	public partial class CreditScoreSecondFactorWaitingPage : ContentPage
	{
		public CreditScoreSecondFactorWaitingPage()
		{
			NavigationPage.SetHasBackButton(this, false);
			InitializeComponent();
		}
	}
}
