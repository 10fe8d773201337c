/*
 * Builds a fixed list row that shows one centered message for when there are no earlier receivers.
 * Nothing in it is bound, so every instance looks the same whatever its binding context.
 */
using Xamarin.Forms;
using RalreLia.CustomRenderers;
using RalreLia.Services;


namespace RalreLia.WesternUnion.ViewCells
{
    public class SendMoneyNoPreviousReceiversViewCell : ViewCell
    {
        public SendMoneyNoPreviousReceiversViewCell()
        {
            var emptyMessageLabel = new AppLabel
            {
                Text = WesternUnionResources.NoPreviousReceivers,
                HorizontalTextAlignment = TextAlignment.Center,
                Style = StyleHelper.TransactionTableSubText
            };

            // The outer stack pads the row and paints it white, and the inner stack centers the
            // label across the row's width.
            var emptyWrapper = new StackLayout
            {
                Padding = new Thickness(5, 20, 15, 20),
                Spacing = 0,
                Orientation = StackOrientation.Vertical,
                Children = {
                    new StackLayout
                    {
                        Spacing = 5,
                        Orientation = StackOrientation.Vertical,
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        Padding = new Thickness(10, 0 ,0,0),
                        Children = { emptyMessageLabel }
                    },
                },
                BackgroundColor = Color.White
            };

            View = emptyWrapper;

        }
    }
}
