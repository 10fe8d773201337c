/*
 * Builds the list row for one BillPaymentsModel as two stacked lines. The top line holds the
 * month, payee name, amount and a fixed chevron-style icon. The bottom line holds the day, the
 * status text and an optional status icon. Month and day both come from PaymentDate with different
 * formats, so together they form a date column. The status styling, colour and icon bind to
 * properties that BillPaymentsModel computes from IsSuccessful.
 */
using RalreLia.CustomRenderers;
using Xamarin.Forms;

namespace RalreLia.BillPay
{
    public class BillPayHistoryViewCell : ViewCell
    {
        public BillPayHistoryViewCell()
        {
            var month = new AppLabel
            {
                HorizontalOptions = LayoutOptions.Start,
                Style = StyleHelper.TransactionTableDate,
                HorizontalTextAlignment = TextAlignment.Center,
                AutomationId = AutomationLabelResources.BillPayHistoryViewCell_Month
            };
            // "MMM" yields the abbreviated month name, while the day label below uses "dd" on the
            // same PaymentDate. The two labels stack into one date column.
            month.SetBinding(Label.TextProperty, new Binding("PaymentDate", BindingMode.OneWay, stringFormat: "{0:MMM}"));

            // The month and the day share the same width and minimum width, which keeps the date
            // column the same size in every row.
            month.WidthRequest = 45;
            month.MinimumWidthRequest = 35;

            var payeeLabel = ScheduleTransferHelpers.CreateAccountLabel(nameof(BillPaymentsModel.PayeeAccountNameText)
                , StyleHelper.TransactionTableAmount, AutomationLabelResources.BillPayHistoryViewCell_PayeeAccount);

            var amount = new AppLabel
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Style = StyleHelper.TransactionTableAmount,
                AutomationId = AutomationLabelResources.BillPayHistoryViewCell_Amount
            };
            // C2 formats Amount as currency with two decimals in the current culture. For example,
            // 1234.5 becomes "$1,234.50" under en-US.
            amount.SetBinding(Label.TextProperty, new Binding(nameof(BillPaymentsModel.Amount), BindingMode.OneWay, stringFormat: "{0:C2}"));

            // This icon's glyph is fixed rather than bound, so it looks the same on every row.
            var showMoreImage = new FontAwesome5Label
            {
                Text = "\uF138",
                TextColor = StyleHelper.ButtonGreen,
                HorizontalOptions = LayoutOptions.End

            };

            var payeeDate = ScheduleTransferHelpers.BuildVariableStack(string.Empty,month, payeeLabel, amount, showMoreImage);

            var date = new AppLabel
            {
                HorizontalOptions = LayoutOptions.Start,
                Style = StyleHelper.TransactionTableDate,
                HorizontalTextAlignment = TextAlignment.Center,
                AutomationId = AutomationLabelResources.BillPayHistoryViewCell_Day
            };
            date.SetBinding(Label.TextProperty, new Binding("PaymentDate", BindingMode.OneWay, stringFormat: "{0:dd}"));

            date.WidthRequest = 45;
            date.MinimumWidthRequest = 35;

            // The label binds to the model's Status string. Its style is not given here because
            // the next line binds the style instead.
            var memoLabel = ScheduleTransferHelpers.CreateAccountLabel("Status", AutomationLabelResources.BillPayHistoryViewCell_Memo);
            memoLabel.HorizontalOptions = LayoutOptions.Start;
            // The style switches on IsSuccessful in the model: TransactionTableSubText on success,
            // TransactionTableSubTextError otherwise.
            memoLabel.SetBinding(VisualElement.StyleProperty, new Binding(nameof(BillPaymentsModel.ActivityMemoTextStyle)));

            var showFontAwesomeText = new FontAwesome5Label
            {
                FontSize = 14
            };
            showFontAwesomeText.SetBinding(Label.TextProperty, new Binding(nameof(BillPaymentsModel.FontAwesomeText)));
            // The icon appears only when IsSuccessful is false. The text and colour bindings come
            // from the same model, and the colour turns red in that case.
            showFontAwesomeText.SetBinding(VisualElement.IsVisibleProperty, new Binding(nameof(BillPaymentsModel.DisplayFontAwesomeText)));
            showFontAwesomeText.SetBinding(Label.TextColorProperty, new Binding(nameof(BillPaymentsModel.ActivityMemoTextColor), BindingMode.OneWay));

            var memoDate = ScheduleTransferHelpers.BuildVariableStack(string.Empty, date, memoLabel, showFontAwesomeText);

            // The padding is left 5, top 20, right 15 and bottom 20. Spacing 0 keeps the two lines
            // tight.
            var headerSection = new StackLayout
            {
                Padding = new Thickness(5,20,15,20),
                Spacing = 0,
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Color.White,
                Children =
                {
                    payeeDate,
                    memoDate
                }
            };

            View = headerSection;
        }
    }
}
