/*
 * Provides the header and row cells for a grouped list of pickup-notification options. Each header
 * shows the group's Key beside an info icon whose visibility follows the group's IsVisible
 * property. Each row is a SwitchCell whose text is the item's Name and whose toggle is bound to
 * IsSelectedCheckmarkVisible.
 */
using RalreLia.CustomRenderers;
using Xamarin.Forms;

namespace RalreLia.WesternUnion.ViewCells
{
    public class WUPickupNotificationSelectionGroupHeaderCell : ViewCell
    {
        public WUPickupNotificationSelectionGroupHeaderCell()
        {
            // ListView honours a cell's Height only when HasUnevenRows is enabled; otherwise the
            // list's RowHeight applies.
            Height = 40;

            var infoIcon = new FontAwesome5Label
            {
                Text = "\uf05a",
                FontSize = 14,
                VerticalOptions = LayoutOptions.Center,
            };

            // Binding IsVisible lets each group hide the icon while still showing its heading
            // text.
            infoIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsVisible"));

            var label = new AppLabel
            {
                Style = StyleHelper.TransactionTableDate,
                VerticalOptions = LayoutOptions.Center
            };

            label.SetBinding(AppLabel.TextProperty, new Binding("Key"));

            // Spacing of 10 keeps a fixed gap between the icon and the heading; when the icon is
            // hidden, the heading moves to the left edge of the padded area.
            var topRow = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex(ColorResources.VeryVeryLightGray),
                Padding = new Thickness(20, 0),
                Spacing = 10,
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    infoIcon,
                    label
                }
            };

            View = topRow;
        }
    }

    public class WUPickupNotificationSelectionListViewCell : SwitchCell
    {
        public WUPickupNotificationSelectionListViewCell()
        {
            // A row height of 55 against the header's 40 keeps headers visibly shorter than the
            // option rows.
            Height = 55;

            SetBinding(SwitchCell.TextProperty, new Binding("Name"));
            // The switch's on state reads IsSelectedCheckmarkVisible, the same property the
            // checkmark-style selection cells use to show a selected item.
            SetBinding(SwitchCell.OnProperty, new Binding("IsSelectedCheckmarkVisible"));
        }
    }
}
