/*
 * Builds, in code, the two list-cell layouts for transfer lists: one for past transfer activity
 * and one for scheduled transfers. Each constructor creates labels and icons, binds them by
 * property name to the row's BindingContext, groups them into horizontal rows with
 * ScheduleTransferHelpers.BuildVariableStack, and stacks those rows vertically as the cell's View.
 * Binding paths are plain strings, so the bound item must expose properties with exactly these
 * names; a name that doesn't match leaves the target at its default rather than throwing.
 */
using RalreLia.CustomRenderers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace RalreLia.Transfers
{
    /// <summary>
    /// Four-line cell for past transfers. Rows one and two have a date column and account text, and
    /// row three holds a status line and an icon.
    /// </summary>
    public class TransfersHistoryViewCell : ViewCell
    {
        public TransfersHistoryViewCell()
        {
            var firstColumnDate = new AppLabel
            {
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Center,
                Style = StyleHelper.TransactionTableDate,
                AutomationId = AutomationLabelResources.Transfers_TransferActivity_Date_Month
            };

            // The "{0:MMM}" format gives the current culture's abbreviated month name, so this
            // label shows only the month, while the day label below shows the day of the same
            // TransferDate.
            firstColumnDate.SetBinding(Label.TextProperty, new Binding("TransferDate", BindingMode.OneWay, stringFormat: "{0:MMM}"));
            // The day label in the second row gets the same width request and minimum, so month
            // and day take the same column width.
            firstColumnDate.WidthRequest = 45;
            firstColumnDate.MinimumWidthRequest = 35;

            AppLabel LongAccountNumberLabel = ScheduleTransferHelpers.CreateAccountLabel("FromLongAccountLabel", StyleHelper.TransactionTablePrimaryLine);

            var amountLabel = new AppLabel()
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Style = StyleHelper.TransactionTableAmount,
            };

            // "{0:C2}" formats Amount as currency with exactly two decimals in the current
            // culture. For example, 1234.5 becomes "$1,234.50" under en-US.
            amountLabel.SetBinding(Label.TextProperty, new Binding("Amount", BindingMode.OneWay, stringFormat: "{0:C2}"));

            var secondColumnIcon = new FontAwesome5Label
            {
                Text = "\uF138",
                TextColor = StyleHelper.ButtonGreen,
                HorizontalOptions = LayoutOptions.End,
            };

            var firstRow = ScheduleTransferHelpers.BuildVariableStack("", firstColumnDate, LongAccountNumberLabel, amountLabel, secondColumnIcon);

            AppLabel datelabel = new AppLabel()
            {
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Center,
                Style = StyleHelper.TransactionTableDate,
            };

            // "{0:dd}" always yields a two-digit day, so day 7 shows as "07".
            datelabel.SetBinding(Label.TextProperty, new Binding("TransferDate", BindingMode.OneWay, stringFormat: "{0:dd}"));
            datelabel.WidthRequest = 45;
            datelabel.MinimumWidthRequest = 35;

            AppLabel memoLabel = ScheduleTransferHelpers.CreateAccountLabel("");

            // This binding sets the Text of the label the helper created, and the format puts "to
            // " in front of the bound value.
            memoLabel.SetBinding(Label.TextProperty, new Binding("ToLongAccountLabel", BindingMode.OneWay, stringFormat: "to {0}"));
            // Style is assigned after the label is created, so it replaces any style that was set
            // earlier.
            memoLabel.Style = StyleHelper.TransactionTableSecondaryLine;

            var secondRow = ScheduleTransferHelpers.BuildVariableStack("", datelabel, memoLabel);

            AppLabel statusLabel = ScheduleTransferHelpers.CreateAccountLabel("ErrorStatus");
            // The item supplies the Style object itself, so the status label's appearance can
            // change from one row to the next.
            statusLabel.SetBinding(Label.StyleProperty, new Binding("ActivityMemoTextStyle"));
            var listIcon = new FontAwesome5Label
            {
                FontSize = 14,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start
            };
            listIcon.SetBinding(Label.TextProperty, new Binding("FontAwesomText"));
            // The icon's glyph and colour both come from the item, so the row's data decides which
            // icon appears and how it is coloured.
            listIcon.SetBinding(Label.TextColorProperty, new Binding("ActivityMemoTextColor", BindingMode.OneWay));
            // The row starts with a label that holds only a space, so the status text sits after
            // an empty leading column.
            var thirdRow = ScheduleTransferHelpers.BuildVariableStack("", ScheduleTransferHelpers.CreatePrefixLabel(" ", StyleHelper.HeadlineTableLabel, 45), statusLabel, listIcon);

            // With zero spacing the three rows sit directly against each other. The white
            // background is fixed here, while the scheduled cell binds its background colour.
            var internalStackLayout = new StackLayout
            {
                Padding = new Thickness(5, 20, 15, 20),
                Spacing = 0,
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Color.White,
                Children = {
                    firstRow, secondRow, thirdRow
                }
            };

            this.View = internalStackLayout;
        }
    }

    public class TransfersScheduledViewCell : ViewCell
    {
        public TransfersScheduledViewCell()
        {
            var firstColumnDate = new AppLabel
            {
                HorizontalOptions = LayoutOptions.Start,
                Style = StyleHelper.HeadlineTableDateandAmount,
                AutomationId = AutomationLabelResources.Transfers_ScheduledTransfer_Date
            };

            // "MMM d, yyyy" gives the abbreviated month, the day without a leading zero and a
            // four-digit year, so day 7 shows as "7" and not "07".
            firstColumnDate.SetBinding(Label.TextProperty, new Binding("TransferDate", BindingMode.OneWay, stringFormat: "{0:MMM d, yyyy}"));

            var reoccurringLabel = new FontAwesome5Label()
            {
                TextColor = StyleHelper.ButtonGreen,
                FontSize = 18,
                VerticalOptions = LayoutOptions.Center,
                Text = "\uF363"
            };

            // The repeat icon is visible only while Reoccurance is true, so the bound property
            // needs to be a bool.
            reoccurringLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Reoccurance"));

            var amountLabel = new AppLabel()
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Style = StyleHelper.HeadlineTableDateandAmount,
                AutomationId = AutomationLabelResources.Transfers_ScheduledTransfer_Amount
            };

            amountLabel.SetBinding(Label.TextProperty, new Binding("Amount", BindingMode.OneWay, stringFormat: "{0:C2}"));

            var secondColumnIcon = new FontAwesome5Label()
            {
                FontSize = 18,
                Text = "\uF138",
                TextColor = StyleHelper.ButtonGreen,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
            };

            // EndAndExpand on the amount takes up the spare width, which pushes the amount and the
            // trailing icon to the right edge.
            var firstRow = ScheduleTransferHelpers.BuildVariableStack("", firstColumnDate, reoccurringLabel, amountLabel, secondColumnIcon);

            AppLabel fromAccountLabel = ScheduleTransferHelpers.CreateAccountLabel("FromAccountLabel", StyleHelper.HeadlineTableAccount);
            // The From and To rows put a prefix label from the resources in front of the account
            // label.
            var secondRow = ScheduleTransferHelpers.BuildVariableStack("", ScheduleTransferHelpers.CreatePrefixLabel(TransfersResources.From, StyleHelper.HeadlineTableLabel, 35), fromAccountLabel);

            AppLabel toAccountLabel = ScheduleTransferHelpers.CreateAccountLabel("ToAccountLabel", StyleHelper.HeadlineTableAccount);
            var thirdRow = ScheduleTransferHelpers.BuildVariableStack("", ScheduleTransferHelpers.CreatePrefixLabel(TransfersResources.To, StyleHelper.HeadlineTableLabel, 35), toAccountLabel);

            AppLabel remainingPaymentsLabel = ScheduleTransferHelpers.CreateAccountLabel("RemainingFrequency", StyleHelper.HeadlineTableLabel);
            // StartAndExpand lets the remaining-payments text use all the width left after the
            // blank prefix.
            remainingPaymentsLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
            var finalRow = ScheduleTransferHelpers.BuildVariableStack("", ScheduleTransferHelpers.CreatePrefixLabel(" ", StyleHelper.HeadlineTableLabel, 35), remainingPaymentsLabel);

            var internalStackLayout = new StackLayout
            {
                Padding = new Thickness(5, 20, 15, 20),
                Spacing = 0,
                Orientation = StackOrientation.Vertical,
                Children = {
                    new StackLayout
                    {
                        // The inner stack adds 5 units between rows and a left indent of 10 inside
                        // the outer padding.
                        Spacing = 5,
                        Orientation = StackOrientation.Vertical,
                        Padding = new Thickness(10,0,0,0),
                        Children = { firstRow, secondRow, thirdRow, finalRow }
                    }
                }
            };
            // The background colour comes from each item, so scheduled rows can be coloured one by
            // one.
            internalStackLayout.SetBinding(VisualElement.BackgroundColorProperty, new Binding("ListViewCellBackgroundColor", BindingMode.OneWay));

            this.View = internalStackLayout;
        }
    }
}
