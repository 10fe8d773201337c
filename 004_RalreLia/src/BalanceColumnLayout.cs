/*
 * Builds the balance area of an account row: a right-aligned balance amount above a word-wrapped
 * comment, followed by an optional trailing element. That element is chosen from the account's
 * product family and category. The amount label switches to the red style when the account's
 * current balance is below zero.
 */
using System;
using Xamarin.Forms;
using RalreLia.CustomRenderers;
using Bank.Online.Accounts;
//BalanceColumnLayout is a component of a FirstColumnLayout
namespace RalreLia
{
	public class BalanceColumnLayout:StackLayout
	{
		public BalanceColumnLayout(string balanceAmount, string accountComment, double parentWidth, double rowHeight, BankAccount account)
		{
			Padding = (Thickness)10;
			HorizontalOptions = LayoutOptions.EndAndExpand;
			VerticalOptions = LayoutOptions.CenterAndExpand;
			Orientation = StackOrientation.Horizontal;

			// Requests at least half of parentWidth; for example, 360 gives a minimum of 180.
			MinimumWidthRequest = parentWidth / 2.0;
			BackgroundColor = Color.White;

			var arrowButton = new Image { Source = Constants.GoImage };

			Children.Add(new StackLayout
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Orientation = StackOrientation.Vertical,
				Spacing = 0,
				Children =
				{
					new AppLabel { Text = balanceAmount, Style =  (account.Balance.Current < Convert.ToDecimal(0.0))? StyleHelper.CardAccountMaskandAmountRed:StyleHelper.CardAccountMaskandAmount,
						HorizontalTextAlignment = TextAlignment.End, VerticalOptions = LayoutOptions.Center},
					new AppLabel { Text =  accountComment, Style = StyleHelper.CardBalanceLabel,
						HorizontalTextAlignment = TextAlignment.End, VerticalOptions = LayoutOptions.Center,LineBreakMode=LineBreakMode.WordWrap}
				}
			});

            // Non-loan accounts show the go arrow. Loan and home-loan accounts show no arrow;
            // closed ones get a 25-unit empty spacer instead, and open ones get nothing.
            if (account.Product.Family != ProductFamily.HomeLoan && account.Product.Family != ProductFamily.Loan)
            {
                Children.Add(new StackLayout
                {
                    VerticalOptions = LayoutOptions.Center,
                    Orientation = StackOrientation.Vertical,
                    Children = {
						arrowButton
					}
                });
            }
            else if (account.Category.Resource == AccountResources.CategoryClosed)
            {
                Children.Add(new StackLayout
                {
                    VerticalOptions = LayoutOptions.Center,
                    Orientation = StackOrientation.Vertical,
                    Children = {
						new BoxView{ WidthRequest = 25 }
					}
                });
            }
		}
	}
} // end of file
