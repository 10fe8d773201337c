/*
 * Builds a menu header row that shows only the bound Name in the FAQ subtitle style, with no
 * chevron and no gesture of its own.
 */
using RalreLia.CustomRenderers;
using RalreLia.Helpers;
using Xamarin.Forms;

namespace RalreLia.Cells
{
    public class MenuSubTitleCell : ViewCell
    {
        public MenuSubTitleCell()
        {
            var nameLabel = new AppLabel
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                Style = StyleHelper.FAQMenuSubTitleLabel
            };

            nameLabel.SetBinding(Label.TextProperty, "Name");

            // Padding of 30 on each side and 10 above and below indents the header further than
            // MenuLinkCell, which uses 17 and 0.
            var stackedInLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(30, 10),
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            stackedInLayout.Children.Add(nameLabel);

            View = stackedInLayout;
        }
    }
}
