/*
 * Builds a menu link row on a grid, with everything placed in row 0. The bound Name sits in the
 * left star column, and a 24-by-24 chevron is centered in a fixed 50-unit right column.
 * MenuCellDataTemplateSelector uses this cell for items that have a PageFn.
 */
using RalreLia.CustomRenderers;
using RalreLia.Helpers;
using Xamarin.Forms;

namespace RalreLia.Cells
{
    public class MultiLineMenuLinkCell : ViewCell
    {
        public MultiLineMenuLinkCell()
        {
            var nameLabel = new AppLabel
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                Style = StyleHelper.SelectionScreenPrimaryLabel
            };

            nameLabel.SetBinding(Label.TextProperty, "Name");

            var imageLabel = new Image()
            {
                HorizontalOptions = LayoutOptions.End,
                Source = Constants.ChevronRightBlackImage,
                HeightRequest = 24,
                WidthRequest = 24
                
            };

            // The name sits in its own stack with 10 units of left padding, which together with
            // the grid's 5 puts the text 15 units from the edge.
            var nameStackedInLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Padding = new Thickness(10, 0, 0, 0)
            };
            nameStackedInLayout.Children.Add(nameLabel);

            var imageStackedInLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Padding = new Thickness(0, 0, 0, 0)
            };
            imageStackedInLayout.Children.Add(imageLabel);

            // The rows are fixed at 85 units with 15 between them, so the grid requests 85 + 15 +
            // 85 = 185 units of height. Column 0 takes all the width beyond the 50-unit column.
            var finalGrid = new Grid
            {
                Padding = new Thickness(5, 0, 0, 0),
                RowSpacing = 15,
                VerticalOptions = LayoutOptions.FillAndExpand,
                RowDefinitions = { new RowDefinition { Height = 85 }, new RowDefinition { Height = 85 } },
                ColumnDefinitions = {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(50) }
                }
            };
            finalGrid.Children.Add(nameStackedInLayout, 0, 0);
            finalGrid.Children.Add(imageStackedInLayout, 1, 0);

            View = finalGrid;
        }
    }
}
