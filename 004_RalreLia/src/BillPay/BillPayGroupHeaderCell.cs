/*
 * Builds the header shown above each group of the bill-pay list. It has three stacked parts: a row
 * with the pending-payments text and total, a light green divider, and a row with the group title.
 * Every label and visibility flag binds by path to a property name that GroupedBillPaymentsModel
 * exposes. Each group object therefore decides which parts of its header appear.
 */
using RalreLia.CustomRenderers;
using Xamarin.Forms;

namespace RalreLia.BillPay
{
    class BillPayGroupHeaderCell : ViewCell
    {
        public BillPayGroupHeaderCell()
        {
            var paymentRemaining = new AppLabel
            {
                Style = StyleHelper.HeadlineTableTitleandAmount,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };

            // The binding is by path string. GroupedBillPaymentsModel raises a change for
            // PaymentsRemainingText whenever PaymentsRemaining is set, so this label refreshes
            // without a binding to the count itself.
            paymentRemaining.SetBinding(Label.TextProperty, new Binding("PaymentsRemainingText"));

            var paymentRemainingTotal = new AppLabel
            {
                Style = StyleHelper.HeadlineTableTitleandAmount,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };

            // For any total that is not above zero, TotalPaymentsRemainingText is empty, so the
            // right side of the row shows nothing.
            paymentRemainingTotal.SetBinding(Label.TextProperty, new Binding("TotalPaymentsRemainingText"));

            var paymentLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = Color.FromHex(ColorResources.DarkGrayText),
                Padding = new Thickness(20, 0),
                Children = {
                        paymentRemaining,
                        paymentRemainingTotal
                    }
            };

            // Only two platforms get a real height: 55 on iOS and 35 on Android. Any other
            // platform falls to the default branch and gets a HeightRequest of 0.
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    paymentLayout.HeightRequest = 55;
                    break;
                case Device.Android:
                    paymentLayout.HeightRequest = 35;
                    break;
                default:
                    paymentLayout.HeightRequest = 0;
                    break;
            }

            // The payment row and the divider bind to the same flag, so they always show or hide
            // together. initCollections sets this flag true for the scheduled group and false for
            // history.
            paymentLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("GroupHeaderPaymentVisible"));

            var lightGreenLine = ScheduleTransferHelpers.GetLightGreenLine();

            lightGreenLine.SetBinding(VisualElement.IsVisibleProperty, new Binding("GroupHeaderPaymentVisible"));

            var transactionLabel = new AppLabel
            {
                Style = StyleHelper.TransactionTableTitle,
                VerticalOptions = LayoutOptions.Center
            };

            transactionLabel.SetBinding(Label.TextProperty, new Binding("GroupHeaderLabel"));

            var transfactionlayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = Color.FromHex(ColorResources.DarkGrayText),
                Padding = new Thickness(20, 5),
                Children =
                    {
                        transactionLabel
                    }
            };

            // This row binds to the other flag. initCollections turns on exactly one of the two
            // flags per group, so each header shows either the payment row with the divider or the
            // title row.
            transfactionlayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("GroupHeaderHistoryVisible"));

            // With Spacing 0 the rows sit flush against each other. The shared dark gray
            // background then reads as one block.
            var headerSection = new StackLayout
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex(ColorResources.DarkGrayText),
                Orientation = StackOrientation.Vertical,
                Spacing = 0,
                Children =
                {
                    paymentLayout,
                    lightGreenLine,
                    transfactionlayout
                }
            };

            View = headerSection;
        }
    }
}
