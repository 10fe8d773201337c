/*
 * Renders one selectable phone number in a list. The bound item's PhoneNumberName, PhoneNumber and
 * Description appear as three stacked lines on the left, and WUHelper's checkmark area sits to the
 * right, bound to IsCheckmarkVisible and IsSelectedCheckmarkVisible. The layout matches
 * WUAddressSelectionListViewCell line for line, so both pickers look alike.
 */
using RalreLia.CustomRenderers;
using Xamarin.Forms;

namespace RalreLia.WesternUnion.ViewCells
{
    public class WUPhoneNumberSelectionListViewCell : ViewCell
    {
        public WUPhoneNumberSelectionListViewCell()
        {
            var nameLabel = new AppLabel
            {
                Style = StyleHelper.TransactionDetailPrimaryItem,
            };

            nameLabel.SetBinding(AppLabel.TextProperty, new Binding("PhoneNumberName"));

            var numberLabel = new AppLabel
            {
                Style = StyleHelper.TransactionDetailSubText,
            };

            numberLabel.SetBinding(AppLabel.TextProperty, new Binding("PhoneNumber"));

            var descriptionLabel = new AppLabel
            {
                Style = StyleHelper.TransactionDetailSubText,
            };

            descriptionLabel.SetBinding(AppLabel.TextProperty, new Binding("Description"));

            // StartAndExpand gives the text column the spare width, so the checkmark is pushed to
            // the row's right edge.
            var content = new StackLayout
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Orientation = StackOrientation.Vertical,
                Spacing = 5,
                Children = { nameLabel, numberLabel, descriptionLabel, }
            };

            // The outer padding of 20 on all sides and the white background match the address
            // selection cell.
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
