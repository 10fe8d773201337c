/*
 * Builds a white card column for an account that stacks one horizontal row, holding the account
 * nickname in upper case beside the account title formatted through a resource mask. The column
 * takes half of the width the caller passes in, and it centres itself vertically while starting at
 * the left.
 */
using System;
using RalreLia.CustomRenderers;
using Xamarin.Forms;

namespace RalreLia
{
    public class AccountColumnLayout : StackLayout
    {
        public AccountColumnLayout(string accountTitle, string accountNickName, double parentWidth, double rowHeight)
        {
            // Thickness is left, top, right, bottom, so the left inset is 15 and every other side
            // is 10.
            Padding = new Thickness(15, 10, 10, 10);
            HorizontalOptions = LayoutOptions.StartAndExpand;
            VerticalOptions = LayoutOptions.CenterAndExpand;
            Orientation = StackOrientation.Vertical;
            // For example, a parentWidth of 360 requests 180, leaving the other half of the row
            // for a sibling column.
            WidthRequest = parentWidth / 2;
            BackgroundColor = Color.White;

            Children.Add(new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Spacing = 0,
                Children = {
                    new AppLabel
                    {
                        // accountNickName must not be null, because ToUpper is called on it
                        // directly.
                        Text = accountNickName.ToUpper(),
                        HorizontalTextAlignment = TextAlignment.Start,
                        VerticalOptions = LayoutOptions.Center,
                        LineBreakMode = LineBreakMode.TailTruncation,
                        Style = StyleHelper.CardAccountNickname, AutomationId = AutomationLabelResources.Accounts_CardNumber
                    },
                    new AppLabel
                    {
                        Text = string.Format (AccountResources.AccountMaskOverview, accountTitle), HorizontalTextAlignment = TextAlignment.Start, VerticalOptions = LayoutOptions.Center,
                        Style = StyleHelper.CardAccountMaskandAmount
                    }
                }
            });
        }
    }
}
