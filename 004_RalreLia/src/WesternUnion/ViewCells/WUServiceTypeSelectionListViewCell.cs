/*
 * Renders one service option in a selection list as a single row of three parts. The
 * ServiceTypeName sits on the left, the ServiceTypeFee formatted as currency sits above a fixed
 * fee caption, and the shared checkmark area is on the far right, bound to IsCheckmarkVisible and
 * IsSelectedCheckmarkVisible.
 */
using RalreLia.CustomRenderers;
using Xamarin.Forms;

namespace RalreLia.WesternUnion.ViewCells
{
    public class WUServiceTypeSelectionListViewCell : ViewCell
    {
        public WUServiceTypeSelectionListViewCell()
        {
            var serviceNameLabel = new AppLabel
            {
                Style = StyleHelper.TransactionDetailPrimaryItem,
            };

            serviceNameLabel.SetBinding(AppLabel.TextProperty, new Binding("ServiceTypeName"));

            // The name column (StartAndExpand) and the fee column (EndAndExpand) share the row's
            // spare width. The fee column aligns to the end of its share, so it lands next to the
            // checkmark rather than in the middle of the row.
            var leadingContent = new StackLayout
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Orientation = StackOrientation.Vertical,
                Children = { serviceNameLabel }
            };

            var priceLabel = new AppLabel
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Style = StyleHelper.TransactionDetailPrimaryItem,
            };

            // "{0:C2}" uses the current culture's currency format with two decimals, so a fee of
            // 4.5 shows as "$4.50" under en-US.
            priceLabel.SetBinding(AppLabel.TextProperty, new Binding("ServiceTypeFee", BindingMode.OneWay, stringFormat: "{0:C2}"));

            var feeLabel = new AppLabel
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Style = StyleHelper.TransactionDetailSubText,
                Text = WesternUnionResources.Fee,
            };

            // A right padding of 10 keeps the fee text from touching the checkmark, since the
            // outer row uses zero spacing.
            var secondaryContent = new StackLayout
            {
                Padding = new Thickness(0, 0, 10, 0),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Orientation = StackOrientation.Vertical,
                Spacing = 5,
                Children = { priceLabel, feeLabel, }
            };

            var checkmarkStack = WUHelper.CheckMarkSelectionStack("IsCheckmarkVisible", "IsSelectedCheckmarkVisible");
            // Setting End after creation replaces any horizontal option the helper gave the stack,
            // so the checkmark stays pinned at the row's right edge.
            checkmarkStack.HorizontalOptions = LayoutOptions.End;

            View = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 0,
                Padding = new Thickness(20),
                Children = { leadingContent, secondaryContent, checkmarkStack },
                BackgroundColor = Color.White,
            };
        }
    }
}
