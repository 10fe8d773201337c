/*
 * Middle column of a transaction row: a wrapping description, an optional transaction-type line,
 * and a status row that pairs the status text with a red "Rejected" badge. Each text, style and
 * visibility is bound to a property of the row's binding context.
 */
using Xamarin.Forms;
using RalreLia.CustomRenderers;

namespace RalreLia.Transactions
{
    public class TransactionDetailColumn : StackLayout
    {
        public TransactionDetailColumn()
        {
            Padding = new Thickness(5, 5);
            Orientation = StackOrientation.Vertical;
            HorizontalOptions = LayoutOptions.FillAndExpand;
            VerticalOptions = LayoutOptions.CenterAndExpand;
            Spacing = 1;
            //DESCRIPTION
            var Description = new AppLabel
            {
                LineBreakMode = LineBreakMode.WordWrap
            };
            Description.SetBinding(Label.TextProperty, "DescriptionText");
            Description.SetBinding(StyleProperty, "DescriptionLabelStyle");
            Description.VerticalOptions = LayoutOptions.CenterAndExpand;
            Description.VerticalTextAlignment = TextAlignment.Center;
            Children.Add(Description);

            //TRANSACTION TYPE
            var transactionType = new AppLabel
            {
                LineBreakMode = LineBreakMode.WordWrap
            };
            transactionType.SetBinding(Label.TextProperty, "TransactionTypeText");
            // Shares StatusLabelStyle with the status text, so both lines look alike for a given
            // item.
            transactionType.SetBinding(StyleProperty, "StatusLabelStyle");
            transactionType.VerticalOptions = LayoutOptions.CenterAndExpand;
            transactionType.VerticalTextAlignment = TextAlignment.Center;
            // Hidden unless the item sets IsTransactionTypeVisible, and a hidden label takes no
            // space in the column.
            transactionType.SetBinding(IsVisibleProperty, "IsTransactionTypeVisible");
            Children.Add(transactionType);


            //STATUS
            var StatusLayout = new StackLayout { Orientation = StackOrientation.Horizontal, Padding = 0, Spacing = 0 };
            Label Status = new AppLabel();
            Status.SetBinding(Label.TextProperty, "StatusText");
            Status.SetBinding(StyleProperty, "StatusLabelStyle");
            StatusLayout.Children.Add(Status);
            // The spaces around the resource text widen the red background past the word itself.
            var rejectedLabel = new AppLabel
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Text = $" {TransactionsResources.Rejected} ",
                TextColor = Color.White,
                FontSize = 9,
                BackgroundColor = Color.FromHex(ColorResources.RejectedRed)
            };
            // The badge shows only when the item's IsRejectImageVisible is true; the text stays
            // fixed.
            rejectedLabel.SetBinding(IsVisibleProperty, "IsRejectImageVisible");
            StatusLayout.Children.Add(rejectedLabel);

            Children.Add(StatusLayout);
        }
    }
}
