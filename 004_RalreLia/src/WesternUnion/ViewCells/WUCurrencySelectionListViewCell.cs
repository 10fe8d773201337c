/*
 * Shows one currency choice as a single black line bound to the item's SelectionLine, on a white
 * padded row; any formatting of that line is left to the bound item.
 */
using RalreLia.CustomRenderers;
using Xamarin.Forms;

namespace RalreLia.WesternUnion.ViewCells
{
    public class WUCurrencySelectionListViewCell : ViewCell
    {
        public WUCurrencySelectionListViewCell()
        {
            var currencyNameLabel = new AppLabel
            {
                FontSize = 18,
                TextColor = Color.Black,
            };

            currencyNameLabel.SetBinding(AppLabel.TextProperty, new Binding("SelectionLine"));

            // Uses the same font size, padding and background as WUCountrySelectionListViewCell,
            // so rows in both pickers line up in inset and size.
            View = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,

                Padding = new Thickness(20, 10),
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    currencyNameLabel
                }
            };
        }
    }
}
