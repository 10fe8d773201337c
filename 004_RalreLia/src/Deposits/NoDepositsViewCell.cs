/*
 * List cell that shows a single centred, non-wrapping message saying no deposits were found. The
 * message is built through the shared variable stack helper and wrapped in a padded vertical
 * stack.
 */
using RalreLia.CustomRenderers;
using RalreLia.Helpers;
using Xamarin.Forms;

namespace RalreLia.Deposits
{
    public class NoDepositsViewCell : ViewCell
    {
        public NoDepositsViewCell()
        {
            AppLabel text = new AppLabel
            {
                Text = DepositsResources.NoDepositsFound,
                LineBreakMode = LineBreakMode.NoWrap,
                HorizontalTextAlignment = TextAlignment.Center,
                Style = StyleHelper.TransactionTableSecondaryLine,
            };

            var contentStack = ScheduleTransferHelpers.BuildVariableStack("", new View[] { text });

            StackLayout innerStack = new StackLayout
            {
                Padding = 10,
                Orientation = StackOrientation.Vertical,
                Children = { contentStack }
            };

            // The padded outer stack becomes the cell's whole view.
            View = innerStack;
        }
    }
}
