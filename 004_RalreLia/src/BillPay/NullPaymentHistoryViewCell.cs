/*
 * Renders a placeholder row with one centered, unwrapped message saying there is no transaction
 * history. The message is a fixed resource, so every item given this cell looks the same, on a
 * white background. The padding matches the bill-pay schedule row.
 */
using RalreLia.CustomRenderers;
using Xamarin.Forms;

namespace RalreLia.BillPay
{
    public class NullPaymentHistoryViewCell : ViewCell
    {
        public NullPaymentHistoryViewCell()
        {
            //NullMessage
            var nullMessage = new AppLabel
            {
                Text = PaymentResources.NoTransactionsHistory,
                LineBreakMode = LineBreakMode.NoWrap,
                HorizontalTextAlignment = TextAlignment.Center,
                Style = StyleHelper.TransactionTableAmount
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
            // Set directly rather than bound, so the placeholder stays white whatever the item
            // holds.
            container.BackgroundColor = Color.White;

            View = container;
        }
    }
}
