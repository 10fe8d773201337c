/*
 * Builds the placeholder row shown when there are no statements: a fixed, centered message with no
 * bindings, inside a white horizontal stack.
 */
using RalreLia.CustomRenderers;
using Xamarin.Forms;

namespace RalreLia.Statements.ViewCells
{
    public class StatementsNoDataViewCell : ViewCell
    {
        public StatementsNoDataViewCell()
        {
            var noStatementsLabel = new AppLabel
            {
                Text = StatementsResources.NoStatementToViewText,
                HorizontalTextAlignment = TextAlignment.Center,
                Style = StyleHelper.HeadlineTableAccount
            };

            // The outer left padding of 5 plus the inner stack's left padding of 10 gives 15,
            // matching the outer right padding of 15. Together with CenterAndExpand, this keeps
            // the message centered in the row.
            var relativeCell = new StackLayout
            {
                Padding = new Thickness(5, 20, 15, 20),
                Spacing = 0,
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    new StackLayout
                    {
                        Spacing = 5,
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        Orientation = StackOrientation.Horizontal,
                        Padding = new Thickness(10, 0, 0, 0),
                        Children =
                        {
                            noStatementsLabel
                        }
                    }
                },
                BackgroundColor = Color.White
            };
            View = relativeCell;
        }
    }
}
