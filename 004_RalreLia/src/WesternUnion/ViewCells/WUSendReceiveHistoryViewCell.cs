/*
 * Lays out one send or receive history entry as three rows on a white background. The first row
 * holds the month of Date, MTCNNumberText, a direction image from PictureSource, AmountLine and a
 * green disclosure icon. The second row holds the day of Date, the receiver name,
 * ForiegnAmountLine and a white copy of the icon. The third row is indented and holds
 * AccountNameLine over a hidden Status label. Month and day sit on separate rows, so together they
 * read as a stacked date block.
 */
using RalreLia.CustomRenderers;
using Xamarin.Forms;
namespace RalreLia.WesternUnion.ViewCells
{
    public class WUSendReceiveHistoryViewCell : ViewCell
    {
        public WUSendReceiveHistoryViewCell()
        {
            var dateMonthLabel = new AppLabel
            {
                HorizontalOptions = LayoutOptions.Start,
                Style = StyleHelper.TransactionTableDate,
                HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center,
            };

            // "{0:MMM}" formats the date as an abbreviated month name, so a Date of 14 March shows
            // "Mar" under an English culture; the day label below uses "{0:dd}" and would show
            // "14".
            dateMonthLabel.SetBinding(AppLabel.TextProperty, new Binding("Date", BindingMode.OneWay, stringFormat: "{0:MMM}"));
            // Both date labels get a fixed and minimum width of 35, so month and day form one
            // column and the content after them starts at the same horizontal position on both
            // rows.
            dateMonthLabel.WidthRequest = 35;
            dateMonthLabel.MinimumWidthRequest = 35;

            var mtcnNumberLine = ScheduleTransferHelpers.CreateAccountLabel("MTCNNumberText", StyleHelper.TransactionTableDate);
            var directionImage = new Image();
            directionImage.SetBinding(Image.SourceProperty, new Binding("PictureSource"));

            // EndAndExpand takes the spare width and right-aligns the amount against the
            // disclosure icon.
            var amountLabel = new AppLabel
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Style = StyleHelper.TransactionTableAmount
            };

            amountLabel.SetBinding(AppLabel.TextProperty, new Binding("AmountLine"));

            var disclosureIcon = new FontAwesome5Label
            {
                Text = "\uf138",
                TextColor = StyleHelper.ButtonGreen,
                HorizontalOptions = LayoutOptions.End,
            };

            var dateRow = ScheduleTransferHelpers.BuildVariableStack(string.Empty, dateMonthLabel, mtcnNumberLine, directionImage, amountLabel, disclosureIcon);

            var dateDayLabel = new AppLabel
            {
                HorizontalOptions = LayoutOptions.Start,
                Style = StyleHelper.TransactionTableDate,
                HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center,
            };

            dateDayLabel.SetBinding(AppLabel.TextProperty, new Binding("Date", BindingMode.OneWay, stringFormat: "{0:dd}"));
            dateDayLabel.WidthRequest = 35;
            dateDayLabel.MinimumWidthRequest = 35;

            // The third argument gives the receiver name label an accessibility name from the
            // automation resources, which the other labels built by this helper here do not get.
            var receiverInfoLabel = ScheduleTransferHelpers.CreateAccountLabel("ReceiverNameLine", StyleHelper.TransactionTableSecondaryLine, AutomationLabelResources.WesternUnion_History_ReceiverName);

            var amountForLabel = new AppLabel
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Style = StyleHelper.TransactionTableSecondaryLine
            };

            amountForLabel.SetBinding(AppLabel.TextProperty, new Binding("ForiegnAmountLine"));

            // This icon is white on a white background, so it cannot be seen, but it takes the
            // same width as the green icon above. That keeps the foreign amount right-aligned with
            // the amount in the first row.
            var disclosureIconForeign = new FontAwesome5Label
            {
                Text = "\uf138",
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.End,
            };

            var secondRow = ScheduleTransferHelpers.BuildVariableStack(string.Empty, dateDayLabel, receiverInfoLabel, amountForLabel, disclosureIconForeign);

            var accountNameLabel = ScheduleTransferHelpers.CreateAccountLabel("AccountNameLine", StyleHelper.TransactionTableSecondaryLine);
            // Top text alignment keeps the account and status text flush with the top of their
            // labels instead of centred.
            accountNameLabel.VerticalTextAlignment = Xamarin.Forms.TextAlignment.Start;

            var statusLabel = ScheduleTransferHelpers.CreateAccountLabel("Status", StyleHelper.TransactionTableSubText);
            statusLabel.VerticalTextAlignment = Xamarin.Forms.TextAlignment.Start;
            // Status is bound like the other lines but hidden from the start, so the third row
            // normally shows only the account name.
            statusLabel.IsVisible = false;

            // The left inset of 42 moves the third row past the 35-wide date column, so the
            // account text starts roughly under the content that follows the date rather than
            // under the date itself.
            var thirdRow = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(42, 0, 0, 0),
                Children =
                {
                    accountNameLabel,
                    statusLabel,
                }
            };

            View = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 0,
                Padding = new Thickness(5, 20, 15, 20),
                BackgroundColor = Color.White,
                Children =
                {
                    dateRow,
                    secondRow,
                    thirdRow
                }
            };
        }
    }
}
