/*
 * Builds a one-label header row on a dark grey band for grouped transfer lists. No binding source
 * is set, so the label resolves against whatever binding context the list gives the cell.
 */
using RalreLia.CustomRenderers;
using Xamarin.Forms;

namespace RalreLia.Transfers
{
    /// <summary>
    /// Group header row whose style, text and text colour all come from bindings to
    /// GroupedTransferModel properties on the group.
    /// </summary>
    public class TransferOverviewGroupHeaderCell : ViewCell
    {
        public TransferOverviewGroupHeaderCell()
        {
            var label = new AppLabel
            {
                VerticalOptions = LayoutOptions.Center
            };
            // The paths are taken with nameof, so renaming a GroupedTransferModel property also
            // renames the path here. Any other binding context leaves these bindings unresolved.
            label.SetBinding(VisualElement.StyleProperty, new Binding(nameof(GroupedTransferModel.GroupHeaderStyle)));
            label.SetBinding(AppLabel.TextProperty, new Binding(nameof(GroupedTransferModel.GroupHeaderLabel)));
            label.SetBinding(Label.TextColorProperty, new Binding(nameof(GroupedTransferModel.GroupHeaderTextColor)));

            var layout = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex(ColorResources.DarkGrayText),
                Padding = new Thickness(20, 5),
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    label
                }
            };

            // The padding is 20 on the left and right and 5 at the top and bottom.
            View = layout;
        }
    }
}
