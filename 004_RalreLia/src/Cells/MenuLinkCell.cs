/*
 * Builds a single-line menu row: the bound Name on the left and a 24-by-24 chevron image at the
 * right edge, in a horizontal stack with 17 units of padding on each side.
 */
using RalreLia.CustomRenderers;
using RalreLia.Helpers;
using Xamarin.Forms;

namespace RalreLia.Cells
{
    public class MenuLinkCell : ViewCell
    {
        public MenuLinkCell()
        {
            // StartAndExpand lets the label take the free width, so the chevron stays against the
            // right edge. The AutomationId lets UI tests find the label.
            var nameLabel = new AppLabel
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                Style = StyleHelper.SelectionScreenPrimaryLabel,
                AutomationId = AutomationLabelResources.MenuLinkCell_Label
            };

            nameLabel.SetBinding(Label.TextProperty, "Name");

            var imageLabel = new Image()
            {
                HorizontalOptions = LayoutOptions.End,
                Source = Constants.ChevronRightBlackImage,
                HeightRequest = 24,
                WidthRequest = 24,
            };

            // Zero spacing leaves the label and chevron flush, so only the padding separates them
            // from the cell edges.
            var stackedInLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(17, 0, 17, 0),
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            stackedInLayout.Children.Add(nameLabel);
            stackedInLayout.Children.Add(imageLabel);

            View = stackedInLayout;
        }
    }
}
