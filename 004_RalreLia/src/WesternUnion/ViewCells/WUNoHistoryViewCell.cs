/*
 * Draws a fixed, unbound placeholder row that centres the localized no-transaction-history message
 * on a white background. WUDataTemplateSelector uses it for history items whose IsEmpty is true.
 */
using RalreLia.CustomRenderers;
using Xamarin.Forms;
namespace RalreLia.WesternUnion.ViewCells
{
    public class WUNoHistoryViewCell : ViewCell
    {
        public WUNoHistoryViewCell()
        {
            var nothingFoundLabel = new AppLabel
            {
                Text = WesternUnionResources.NoTransactionHistory,
                HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                Style = StyleHelper.TransactionTableSubText
            };

            var content = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 0,
                Padding = new Thickness(5, 20, 15, 20),
                Children =
                {
                    new StackLayout
                    {
                        // CenterAndExpand on this inner stack is what centres the message across
                        // the row; HorizontalTextAlignment only centres the text within the
                        // label's own width.
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        Orientation = StackOrientation.Vertical,
                        Spacing = 5,
                        Padding = new Thickness(10, 0, 0, 0),
                        Children =
                        {
                            nothingFoundLabel
                        }
                    }
                }
            };

            content.BackgroundColor = Color.White;
            View = content;
        }
    }
}
