/*
 * Builds a bill-pay list row showing date, amount and a chevron on the top line, with payee and
 * source account beneath. Values come from the bound item's PaymentDate, Amount,
 * PayeeAccountNameText and ListViewCellBackgroundColor properties. The account label is built by
 * ScheduleTransferHelpers from the FromAccountLabel property name. All bindings are one-way or
 * default, so the row only displays data and never writes back.
 */
using RalreLia.CustomRenderers;
using Xamarin.Forms;

namespace RalreLia.BillPay
{
    public class BillPayScheduleViewCell : ViewCell
    {
        public BillPayScheduleViewCell()
        {
            //Date
            var paymentDate = new AppLabel
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Style = StyleHelper.HeadlineTableDateandAmount,
                AutomationId = AutomationLabelResources.BillPayScheduleViewCell_Date
            };
            // The format gives an abbreviated month name, the day without a leading zero, and a
            // four-digit year.
            paymentDate.SetBinding(Label.TextProperty, new Binding("PaymentDate", BindingMode.OneWay, stringFormat: "{0:MMM d, yyyy}"));

            //Amount
            var paymentAmount = new AppLabel
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Style = StyleHelper.HeadlineTableDateandAmount,
                AutomationId = AutomationLabelResources.BillPayScheduleViewCell_Amount
            };
            // C2 formats as currency with two decimals in the current culture, for example 12.5 as
            // $12.50 under en-US.
            paymentAmount.SetBinding(Label.TextProperty, new Binding("Amount", BindingMode.OneWay, stringFormat: "{0:C2}"));

            //Arrow
            var chevron = new FontAwesome5Label
            {
                Text = "\uF138",
                TextColor = StyleHelper.ButtonGreen,
                HorizontalOptions = LayoutOptions.End
            };

            // An empty title is passed so the stack holds only the three views side by side.
            var topLayout = ScheduleTransferHelpers.BuildVariableStack(string.Empty, new View[]
            {
                paymentDate, paymentAmount, chevron
            });

            //Payee
            var payeetitle = ScheduleTransferHelpers.CreatePrefixLabel(PaymentResources.PayeeLabel_Colon, StyleHelper.HeadlineTableLabel);
            var payee = new AppLabel
            {
                Style = StyleHelper.HeadlineTableAccount,
                AutomationId = AutomationLabelResources.BillPayScheduleViewCell_Payee
            };
            // Bound with the default mode, unlike the one-way date and amount bindings.
            payee.SetBinding(Label.TextProperty, new Binding("PayeeAccountNameText"));

            var payeeLayout = ScheduleTransferHelpers.BuildVariableStack(string.Empty, new[]
            {
                payeetitle, payee
            });

            //Account From
            var accountFromText = ScheduleTransferHelpers.CreatePrefixLabel(PaymentResources.AccountLabel_Colon, StyleHelper.HeadlineTableLabel);
            var accountFrom = ScheduleTransferHelpers.CreateAccountLabel("FromAccountLabel", StyleHelper.HeadlineTableAccount, AutomationLabelResources.BillPayScheduleViewCell_Account);

            var accountLayout = ScheduleTransferHelpers.BuildVariableStack(string.Empty, new[]
            {
                accountFromText, accountFrom
            });

            //Outer container
            var container = new StackLayout
            {
                Padding = new Thickness(5, 20, 15, 20),
                Spacing = 0,
                Orientation = StackOrientation.Vertical,
                Children =
                        {
                            new StackLayout
                            {
                                // The inner stack adds 10 of left padding and 5 of spacing between
                                // the three lines, inside the outer 5/20/15/20 padding.
                                Spacing = 5,
                                Orientation = StackOrientation.Vertical,
                                Padding = new Thickness(10, 0, 0, 0),
                                Children =
                                {
                                    topLayout,
                                    payeeLayout,
                                    accountLayout
                                }
                            }
                        }
            };

            //Bind BackgroundColor
            container.SetBinding(StackLayout.BackgroundColorProperty, new Binding("ListViewCellBackgroundColor", BindingMode.OneWay));

            // The row background follows ListViewCellBackgroundColor from the item rather than a
            // fixed color.
            View = container;
        }
    }
}
