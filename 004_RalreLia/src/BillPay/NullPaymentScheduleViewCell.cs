/*
 * Renders a placeholder row with one centered, unwrapped message saying no payments are scheduled.
 * It uses the same nesting and padding as the other bill-pay rows but has no bindings. The white
 * background is therefore fixed for every item shown with it.
 */
using RalreLia.CustomRenderers;
using Xamarin.Forms;

namespace RalreLia.BillPay
{
    public class NullPaymentScheduleViewCell : ViewCell
    {
        public NullPaymentScheduleViewCell()
        {
            //NullMessage
            var nullMessage = new AppLabel
            {
                Text = PaymentResources.NoPaymentsScheduled,
                LineBreakMode = LineBreakMode.NoWrap,
                HorizontalTextAlignment = TextAlignment.Center,
                Style = StyleHelper.HeadlineTableAccount
            };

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
                                Spacing = 5,
                                Orientation = StackOrientation.Vertical,
                                Padding = new Thickness(10, 0, 0, 0),
                                Children =
                                {
                                    ScheduleTransferHelpers.BuildVariableStack("", new[]
                                    {
                                        nullMessage
                                    }),
                                }
                            }
                        }

            };
            // Fixed white instead of the bound ListViewCellBackgroundColor used by real payment
            // rows.
            container.BackgroundColor = Color.White;

            View = container;
        }
    }
}
