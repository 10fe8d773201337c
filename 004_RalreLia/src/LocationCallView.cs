/*
 * Lays out two image buttons near the parent's top-right corner: one opens the locations page
 * modally, the other opens the contact page. Each button's position and width come from relative
 * constraints on the parent, and its height is fixed at 40.
 */
using System;
using RalreLia.ContactUs;
using RalreLia.Helpers;
using RalreLia.Locations;
using Xamarin.Forms;
namespace RalreLia
{
	public class LocationCallView : RelativeLayout
	{
		/// <summary>
		/// Divisor for each button's width, so each button takes one eighth of the parent.
		/// </summary>
		const int totalSections = 8;

		public LocationCallView()
		{
			var locateButton = StyleHelper.ImageButton(Constants.LoginLocateButtonImage, "LocationsImageButton");
			locateButton.BlockingClicked += async (object sender, EventArgs e) =>
			{
				await Navigation.PushModalAsyncSingle(new NavigationPage(new LocationsModalPage()), true);
			};
			// X is measured back from the right edge: at parent width 272 each button is 34 wide,
			// so locate spans 198–232 and phone spans 238–272.
			this.Children.Add(locateButton, Constraint.RelativeToParent((RelativeLayout parent) => { return parent.Width - 74; }),
			Constraint.RelativeToParent((RelativeLayout parent) => { return 4; }), Constraint.RelativeToParent((RelativeLayout parent) =>
			{
				return parent.Width * ((double)1 / (double)totalSections);
			}), Constraint.Constant(40));

			var phoneButton = StyleHelper.ImageButton(Constants.LoginCallButtonImage, "PhoneImageButton");
			phoneButton.BlockingClicked += async (object sender, EventArgs e) =>
			{
				await Navigation.PushModalAsyncSingle(new NavigationPage(new ContactUsPage(true)), true);
			};
			this.Children.Add(phoneButton, Constraint.RelativeToParent((RelativeLayout parent) => { return parent.Width - 34; }),
			Constraint.RelativeToParent((RelativeLayout parent) => { return 4; }), Constraint.RelativeToParent((RelativeLayout parent) =>
			{
				return parent.Width * ((double)1 / (double)totalSections);
			}), Constraint.Constant(40));
		}
	}
}
