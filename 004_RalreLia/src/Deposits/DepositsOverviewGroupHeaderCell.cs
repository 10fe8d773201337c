/*
 * Builds the group header row for the grouped deposits list: a 35-unit-high cell that holds one
 * styled label inside a padded horizontal stack. The label's text and colour and the stack's
 * background come from bindings to each group object, so every group styles its own header.
 */
using RalreLia.CustomRenderers;
using Xamarin.Forms;

namespace RalreLia.Deposits
{
    public class DepositsOverviewGroupHeaderCell : ViewCell
    {
        public DepositsOverviewGroupHeaderCell()
        {
            Height = 35;
            var label = new AppLabel()
            {
                Style = StyleHelper.TransactionTableTitle,
                VerticalOptions = LayoutOptions.Center
            };
            label.SetBinding(Label.TextProperty, "GroupHeaderLabel");
            label.SetBinding(Label.TextColorProperty, "GroupHeaderTextColor");

            var horizontal = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(15, 5),
                Orientation = StackOrientation.Horizontal,
                Children = { label },
            };
            horizontal.SetBinding(StackLayout.BackgroundColorProperty, "GroupHeaderBackColor");
            View = horizontal;
        }
    }
}
