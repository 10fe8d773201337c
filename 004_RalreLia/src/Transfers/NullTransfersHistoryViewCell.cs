/*
 * Builds a fixed placeholder list cell that shows one centred, localized no-transactions message
 * on a white row. Nothing in it is data-bound, so every instance looks the same whatever item it
 * is given.
 */
using Xamarin.Forms;
using RalreLia.CustomRenderers;

namespace RalreLia.Transfers
{
    public class NullTransfersHistoryViewCell : ViewCell
    {
        public NullTransfersHistoryViewCell()
        {
            // NoWrap keeps the message on a single line, so a long translation is cut off rather
            // than wrapping onto a second line.
            var transferNameLabel = new AppLabel
            {
                Text = TransfersResources.NoTransctionsFound,
                LineBreakMode = LineBreakMode.NoWrap,
                HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                Style = StyleHelper.HeadlineTableAccount
            };

            var dateRow = ScheduleTransferHelpers.BuildVariableStack("", transferNameLabel);

            // The outer padding (left 5, top 20, right 15, bottom 20) and the inner stack's left
            // padding of 10 give the message an effective left inset of 15.
            var cell = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 0,
                Padding = new Thickness(5, 20, 15, 20),
                Children =
                {
                    new StackLayout
                    {
                        Orientation = StackOrientation.Vertical,
                        Spacing = 5,
                        Padding = new Thickness(10, 0, 0, 0),
                        Children =
                        {
                            dateRow,
                        }
                    }
                }
            };

            cell.BackgroundColor = Color.White;
            View = cell;
        }
    }
}
