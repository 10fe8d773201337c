/*
 * Builds a card title bar: a 36-unit-high dark strip spanning parentWidth, with 10 units of
 * padding and a single left-aligned label that shows cardTitle in the card title style.
 */
using Xamarin.Forms;
using RalreLia.CustomRenderers;
//CardHeaderLayout
namespace RalreLia
{
	public class CardHeaderLayout:StackLayout
	{
		public CardHeaderLayout(double parentWidth, string cardTitle)
		{
			Padding = (Thickness)10;
			HorizontalOptions = LayoutOptions.CenterAndExpand;
			VerticalOptions = LayoutOptions.CenterAndExpand;
			Orientation = StackOrientation.Vertical;

			WidthRequest = parentWidth;
			HeightRequest = 36;
			BackgroundColor = Color.FromHex(ColorResources.DarkGrayText);

			Children.Add(new AppLabel
				{
					Text = cardTitle,
                    Style = StyleHelper.CardTitle,
					HorizontalOptions = LayoutOptions.StartAndExpand,
					VerticalOptions = LayoutOptions.CenterAndExpand
				});
		}
	}
}
