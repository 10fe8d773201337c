/*
 * Builds the group header row for the statements list: a padded, light gray horizontal strip
 * holding one label. The label shows the header's group key, which for the statements list is the
 * year text.
 */
using Xamarin.Forms;
using RalreLia.CustomRenderers;

namespace RalreLia.Statements.ViewCells
{
    public class StatementsListGroupHeaderCell : ViewCell
    {
        public StatementsListGroupHeaderCell()
        {
            var categoryLabel = new AppLabel
            {
                Style = StyleHelper.CardLocationHeader,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            // In a grouped ListView the header's binding context is the group object, not a
            // statement, so this binds to that group's Key.
            categoryLabel.SetBinding(Label.TextProperty, "Key");

            View = new StackLayout
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex(ColorResources.VeryVeryLightGray),
                Padding = new Thickness(20, 10),
                Orientation = StackOrientation.Horizontal,
                Children = { categoryLabel }
            };
        }
    }
}
