/*
 * Builds the left column of an account card row. It is a white horizontal stack, padded and set to
 * half the parent width. Inside it, a vertical stack holds the nickname label above a label
 * showing the account title formatted through the mask resource string.
 */
using System;
using Xamarin.Forms;
using RalreLia.CustomRenderers;

namespace RalreLia.Cards
{
 
    public class AccountColumnLayoutV2 : StackLayout
    {

        public AccountColumnLayoutV2(string accountTitle, string accountNickName, double parentWidth)
        {
            Padding = new Thickness(15, 0, 10, 0);
            HorizontalOptions = LayoutOptions.StartAndExpand;
            VerticalOptions = LayoutOptions.CenterAndExpand;
            Orientation = StackOrientation.Horizontal;
            // Takes half of parentWidth, so a parent of 360 gives 180. BalanceColumnLayoutV2 uses
            // the same half for its minimum width.
            WidthRequest = parentWidth / 2;
            BackgroundColor = Color.White;

            var title = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                Spacing = 0,
                Children =
                {
                    new AppLabel
                    {
                        // ToUpper is called directly, so a null nickname throws
                        // NullReferenceException while the card is being built.
                        Text = accountNickName.ToUpper(),
                        HorizontalTextAlignment = TextAlignment.Start,
                        VerticalOptions = LayoutOptions.Center,
                        LineBreakMode = LineBreakMode.TailTruncation,
                        Style = StyleHelper.CardAccountNameandAmount
                    },

                     // Account Mask
                    new AppLabel
                    {
                        Text = string.Format(AccountResources.AccountMaskOverview, accountTitle),
                        HorizontalTextAlignment = TextAlignment.Start,
                        VerticalOptions = LayoutOptions.Center,
                        AutomationId =  AutomationLabelResources.AccountOverViewPageAccountMask,
                        Style = StyleHelper.CardAccountNumber
                    }
                }
            };
            // Only the inner vertical stack is added, so the horizontal outer stack holds a single
            // child.
            Children.Add(title);
        }
    }
}
