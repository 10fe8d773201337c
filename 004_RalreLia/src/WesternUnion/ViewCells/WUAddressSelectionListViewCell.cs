/*
 * Renders one selectable address in a list. The bound item's AddressName, Street and CityStateZip
 * appear as three stacked lines on the left, and a checkmark area built by WUHelper sits to the
 * right, driven by the item's IsCheckmarkVisible and IsSelectedCheckmarkVisible properties. All
 * values come through bindings, so the cell works with any item that exposes those property names.
 */
using RalreLia.CustomRenderers;
using Xamarin.Forms;

namespace RalreLia.WesternUnion.ViewCells
{
    public class WUAddressSelectionListViewCell : ViewCell
    {
        public WUAddressSelectionListViewCell()
        {
            var nameLabel = new AppLabel
            {
                Style = StyleHelper.TransactionDetailPrimaryItem,
            };

            nameLabel.SetBinding(AppLabel.TextProperty, new Binding("AddressName"));

            var streetLabel = new AppLabel
            {
                Style = StyleHelper.TransactionDetailSubText,
            };

            streetLabel.SetBinding(AppLabel.TextProperty, new Binding("Street"));

            var cityStateZipLabel = new AppLabel
            {
                Style = StyleHelper.TransactionDetailSubText,
            };

            cityStateZipLabel.SetBinding(AppLabel.TextProperty, new Binding("CityStateZip"));

            // StartAndExpand lets the text column take the spare width, which pushes the checkmark
            // stack to the right edge of the row.
            var content = new StackLayout
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Orientation = StackOrientation.Vertical,
                Spacing = 5,
                Children = { nameLabel, streetLabel, cityStateZipLabel, }
            };

            // Padding of 20 on every side and zero spacing mean the text and checkmark sit side by
            // side with no gap between them beyond their own layout.
            View = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 0,
                Padding = new Thickness(20),
                Children = { content, WUHelper.CheckMarkSelectionStack("IsCheckmarkVisible", "IsSelectedCheckmarkVisible"), },
                BackgroundColor = Color.White,
            };
        }
    }
}
