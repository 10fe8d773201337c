/*
 * Right-hand column of a transaction row: an amount label over a running-balance label, both
 * right-aligned. Text, style and visibility come from bindings on the row's binding context, so
 * each transaction supplies its own values.
 */
using Bank.Online.Accounts;
using RalreLia.CustomRenderers;
using Xamarin.Forms;

namespace RalreLia.Transactions
{
    public class TransactionAmountColumn : StackLayout
    {
        public TransactionAmountColumn()
        {
            Padding = new Thickness(5, 5);
            Orientation = StackOrientation.Vertical;
            HorizontalOptions = LayoutOptions.FillAndExpand;
            VerticalOptions = LayoutOptions.CenterAndExpand;

            //AMOUNT
            var Amount = new AppLabel
            {
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            Amount.SetBinding(Label.TextProperty, "AmountText");
            // Style is bound rather than set, so each item chooses the label's look.
            Amount.SetBinding(StyleProperty, "AmountLabelStyle");
            Children.Add(Amount);

            //BALANCE
            var Balance = new AppLabel
            {
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            Balance.SetBinding(Label.TextProperty, "BalanceText");
            Balance.SetBinding(StyleProperty, "BalanceTextStyle");
            // The balance line appears only for items whose ShowRunningBalance is true.
            Balance.SetBinding(IsVisibleProperty, "ShowRunningBalance");
            Children.Add(Balance);
        }
    }
}
