/*
 * Builds a list row for one earlier receiver: a name with an optional icon beside it, a
 * destination line beneath, and a trailing glyph at the right edge. All changing content comes
 * from bindings on the cell's binding context, which should expose ReceiverName,
 * ReceiverDestination and IsMyWU. If one is missing, its view keeps its default.
 */
using Xamarin.Forms;
using RalreLia.CustomRenderers;
using RalreLia.Services;

namespace RalreLia.WesternUnion.ViewCells
{
    public class SendMoneyPreviousReceiversViewCell : ViewCell
    {
        public SendMoneyPreviousReceiversViewCell()
        {

            var name = new AppLabel
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Style = StyleHelper.HeadlineTableAccount,
                AutomationId = AutomationLabelResources.WesternUnion_SendMoney_ReceiverName,

            };
            name.SetBinding(AppLabel.TextProperty, new Binding("ReceiverName"));

            var description = new AppLabel
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Style = StyleHelper.TransactionDetailLabel,
            };
            description.SetBinding(AppLabel.TextProperty, new Binding("ReceiverDestination"));


            var myWUIcon = new Image()
            {
                Source = Constants.WUMyWUImage,
                HorizontalOptions = LayoutOptions.Start,
            };
            // The icon shows only while IsMyWU is true, and a hidden view takes no room in the
            // horizontal name line.
            myWUIcon.SetBinding(Image.IsVisibleProperty, new Binding("IsMyWU"));

            var labelWrapper = new StackLayout
            {
                Padding = new Thickness(0),
                Spacing = 0,
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Children = {

                    new StackLayout
                    {
                        Padding = new Thickness(0),
                        Orientation = StackOrientation.Horizontal,
                        Children = {
                            name,
                            myWUIcon
                        }
                    },
                    description
                }
            };

            // A static glyph in light gray, centered vertically and pushed to the end of the row.
            // It has no tap handler of its own.
            var tapperIcon = new FontAwesome5Label
            {
                Text = "\uF054",
                TextColor = Color.FromHex(ColorResources.VeryLightGray),
                FontSize = 14,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End
            };

            // labelWrapper expands into the leftover width, which keeps the glyph pinned to the
            // right edge.
            var wrapper = new StackLayout
            {
                Padding = new Thickness(20, 20, 15, 20),
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = Color.White,
                Children = { labelWrapper, tapperIcon }
            };

            View = wrapper;
        }
    }
}
