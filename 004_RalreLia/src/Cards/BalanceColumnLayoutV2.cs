/*
 * Builds the right column of an account card row. It holds a white stack of two right-aligned
 * labels, the formatted balance above a word-wrapped comment. The red or normal style for the
 * balance comes from the account object, not from the balance text.
 */
using Bank.Online.Accounts;
using RalreLia.CustomRenderers;
using Xamarin.Forms;



namespace RalreLia.Cards
{
    public class BalanceColumnLayoutV2 : StackLayout
    {
        public BalanceColumnLayoutV2(string balanceAmount, string accountComment, double parentWidth, BankAccount account)
        {
            HorizontalOptions = LayoutOptions.EndAndExpand;
            VerticalOptions = LayoutOptions.CenterAndExpand;
            Orientation = StackOrientation.Horizontal;
            // Unlike the account column, this sets only a minimum width of half the parent width,
            // so EndAndExpand can let it grow.
            MinimumWidthRequest = parentWidth / 2;
            BackgroundColor = Color.White;

            var balance = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                Spacing = 0,
                Children =
                {
                    new AppLabel
                    {
                        // The style comes from account.Balance.Current, so account and its Balance
                        // must be non-null. A current balance of -0.01 picks the red style, while
                        // 0 picks the normal one, whatever balanceAmount says.
                        Text = balanceAmount,
                        Style = account.Balance.Current < 0.0M ? StyleHelper.CardAccountMaskandAmountRedV2 : StyleHelper.CardAccountMaskandAmountV2,
                        HorizontalTextAlignment = TextAlignment.End,
                        AutomationId = AutomationLabelResources.AccountOverViewPageAccountBalance,
                        VerticalOptions = LayoutOptions.Center,
                    },

                    new AppLabel
                    {
                        Text = accountComment,
                        Style = StyleHelper.CardBalanceLabel,
                        HorizontalTextAlignment = TextAlignment.End,
                        VerticalOptions = LayoutOptions.Center,
                        LineBreakMode = LineBreakMode.WordWrap
                    }
                }
            };
            Children.Add(balance);
        }
    }
}
