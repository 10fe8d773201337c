/*
 * A childless, unpadded bar exactly 3 units high and parentWidth wide, filled with a fixed accent
 * color from ColorResources and centered in its parent.
 */
using Xamarin.Forms;
using RalreLia.CustomRenderers;
//CardHeaderBottomColoredBarLayout
namespace RalreLia
{
	public class CardHeaderBottomColoredBarLayout:StackLayout
	{
		public CardHeaderBottomColoredBarLayout(double parentWidth)
		{
			Padding = (Thickness)0;
			HorizontalOptions = LayoutOptions.CenterAndExpand;
			VerticalOptions = LayoutOptions.CenterAndExpand;
			Orientation = StackOrientation.Vertical;

			WidthRequest = parentWidth;
			HeightRequest = 3;
			BackgroundColor = Color.FromHex(ColorResources.ActionItemsOnDark72AE56);
		}
	}
}
