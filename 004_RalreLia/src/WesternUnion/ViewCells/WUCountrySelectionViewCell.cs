/*
 * Supplies the two cells of a grouped country picker. The header cell shows each group's Key on a
 * short strip tinted with the card border colour, and the row cell shows a country's Name in black
 * on white. Because the header binds to Key, its binding context has to be the group object
 * itself, not a country item.
 */
using Xamarin.Forms;
using RalreLia.CustomRenderers;

namespace RalreLia.WesternUnion.ViewCells
{
    public class WUCountrySelectionListGroupHeaderCell : ViewCell
    {
        public WUCountrySelectionListGroupHeaderCell()
        {
            var label = new AppLabel
            {
                Style = StyleHelper.CardLocationHeader,
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            label.SetBinding(AppLabel.TextProperty, new Binding("Key"));

            // HeightRequest of 25 fixes the strip's height, and the label's CenterAndExpand keeps
            // the group title vertically centred inside it.
            View = new StackLayout
            {
                HeightRequest = 25,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex(ColorResources.CardBorders),
                Padding = new Thickness(20, 0),
                Children =
                    {
                        label
                    }
            };
        }
    }

    public class WUCountrySelectionListViewCell : ViewCell
    {
        public WUCountrySelectionListViewCell()
        {
            // Font size and colour are set directly here rather than through a StyleHelper style,
            // unlike the header label.
            var nameLabel = new AppLabel
            {
                FontSize = 18,
                TextColor = Color.Black,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            nameLabel.SetBinding(AppLabel.TextProperty, new Binding("Name"));

            // The white background set on the stack separates each country row visually from the
            // tinted group headers between them.
            View = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,

                Padding = new Thickness(20, 10),
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    nameLabel
                }
            };
        }
    }
}
