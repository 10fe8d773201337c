/*
 * Builds one row of the deposits list from bindings on its binding context. The row has two
 * stacked lines: the abbreviated month, account nickname, amount and a green arrow glyph on top,
 * and the day, status text and an optional status icon below. Both lines come from
 * ScheduleTransferHelpers.BuildVariableStack, and the cell's view is a white vertical stack with
 * zero spacing.
 */
using Xamarin.Forms;

using RalreLia.Cells;
using RalreLia.CustomRenderers;
using RalreLia.Helpers;

namespace RalreLia.Deposits
{
	public class DepositsViewCell : ViewCell
    {
		public DepositsViewCell()
		{
            var dateMonth = new AppLabel
            {
                HorizontalOptions = LayoutOptions.Start,
                Style = StyleHelper.TransactionTableDate,
                HorizontalTextAlignment = TextAlignment.Center,
                AutomationId = AutomationLabelResources.DepositsViewCell_Month
            };
            // The MMM format renders the deposit date as an abbreviated month name in the current
            // culture, for example "Mar".
            dateMonth.SetBinding(Label.TextProperty, new Binding("DepositDate", BindingMode.OneWay, null, null, "{0:MMM}", null));
            // Both date labels share the same width and minimum width, so the month sits directly
            // above the day and the following columns line up.
            dateMonth.WidthRequest = 45;
            dateMonth.MinimumWidthRequest = 35;

            var accountFrom = new AppLabel
            {
                HorizontalOptions = LayoutOptions.Start,
                Style = StyleHelper.TransactionTablePrimaryLine,
                AutomationId = AutomationLabelResources.DepositsViewCell_AccountNickName
            };
            accountFrom.SetBinding(Label.TextProperty, "AccountNickName");

            var amount = new AppLabel
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Style = StyleHelper.TransactionTableAmount,
                AutomationId = AutomationLabelResources.DepositsViewCell_Amount
            };
            // The C2 format gives currency with two decimals in the current culture, for example
            // 1234.5 shows as "$1,234.50" under en-US.
            amount.SetBinding(Label.TextProperty, new Binding("Amount", BindingMode.OneWay, null, null, "{0:C2}", null));

            var arrow = new FontAwesome5Label
            {
                Text = "\uf138",
                TextColor = StyleHelper.ButtonGreen,
                HorizontalOptions = LayoutOptions.End
            };

            var layoutLeft = ScheduleTransferHelpers.BuildVariableStack(string.Empty,
                                                                        dateMonth,
                                                                        accountFrom,
                                                                        amount,
                                                                        arrow);

            var dateDay = new AppLabel
            {
                HorizontalOptions = LayoutOptions.Start,
                Style = StyleHelper.TransactionTableDate,
                HorizontalTextAlignment = TextAlignment.Center,
                AutomationId = AutomationLabelResources.DepositsViewCell_Day
            };
            // The dd format zero-pads the day, so the 5th shows as "05".
            dateDay.SetBinding(Label.TextProperty, new Binding("DepositDate", BindingMode.OneWay, null, null, "{0:dd}", null));
            dateDay.WidthRequest = 45;
            dateDay.MinimumWidthRequest = 35;

            AppLabel statusText = ScheduleTransferHelpers.CreateAccountLabel("StatusText");
            statusText.HorizontalOptions = LayoutOptions.Start;
            // Style comes from the bound StatusTextStyle, so each item chooses how its status text
            // looks.
            statusText.SetBinding(VisualElement.StyleProperty, "StatusTextStyle");
            statusText.AutomationId = AutomationLabelResources.DepositsViewCell_Status;

            // Text, visibility and color all come from the item, so the icon appears only when
            // DisplayFontAwesomeText is true.
            var failedStatusIcon = new FontAwesome5Label
            {
                VerticalOptions = LayoutOptions.Center,
                FontSize = 10
            };
            failedStatusIcon.SetBinding(Label.TextProperty, "FontAwesomeText");
            failedStatusIcon.SetBinding(VisualElement.IsVisibleProperty, "DisplayFontAwesomeText");
            failedStatusIcon.SetBinding(Label.TextColorProperty, "StatusTextColor");

            var layoutRight = ScheduleTransferHelpers.BuildVariableStack(string.Empty,
                                                                        dateDay,
                                                                        statusText,
                                                                        failedStatusIcon);

            var layout = new StackLayout
            {
                Padding = new Thickness(5, 20, 15, 20),
                Spacing = 0,
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Color.White
            };
            layout.Children.Add(layoutLeft);
            layout.Children.Add(layoutRight);

            this.View = layout;
        }
	}
}
