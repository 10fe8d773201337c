/*
 * Builds a list row for choosing an account: a masked account line and the account name on the
 * left, the bound balance with a fixed available-balance caption next to it, and a checkmark stack
 * at the end. The binding context should expose AccountMaskSelectionLine, AccountNameSelectionLine
 * and Balance, plus the two checkmark flags named below.
 */
using Xamarin.Forms;
using RalreLia.CustomRenderers;
using RalreLia.Helpers;
using RalreLia.Services;
using RalreLia.WesternUnion.ViewModels;

namespace RalreLia.WesternUnion.ViewCells
{
    public class WUAccountSelectionListViewCell : ViewCell
    {
        public WUAccountSelectionListViewCell()
        {
            var maskLabel = new AppLabel
            {
                Style = StyleHelper.TransactionDetailPrimaryItem,
            };
            maskLabel.SetBinding(AppLabel.TextProperty, new Binding("AccountMaskSelectionLine"));

            var nameLabel = new AppLabel
            {
                Style = StyleHelper.TransactionDetailSubText,
            };
            nameLabel.SetBinding(AppLabel.TextProperty, new Binding("AccountNameSelectionLine"));

            var accountStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Spacing = 5,
                Children = {
                    maskLabel,
                    nameLabel
                }
            };

            var balance = new AppLabel
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Style = StyleHelper.TransactionDetailPrimaryItem,
            };
            // C2 formats Balance as currency with two decimals in the current culture. For
            // example, 1234.5 shows as $1,234.50 under en-US.
            balance.SetBinding(AppLabel.TextProperty, new Binding("Balance", BindingMode.OneWay, stringFormat: "{0:C2}"));

            var availableBalance = new AppLabel
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Style = StyleHelper.TransactionDetailSubText,
                Text = WesternUnionResources.AvailableBalanceAbbr
            };

            var availableBalanceStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Spacing = 5,
                Children = {
                    balance,
                    availableBalance
                }
            };

            // nameof yields only the strings IsCheckmarkVisible and IsSelectedCheckmarkVisible, so
            // no ServiceTypes instance is created or needed here.
            var checkmarkStack = WUHelper.CheckMarkSelectionStack(nameof(ServiceTypes.IsCheckmarkVisible), nameof(ServiceTypes.IsSelectedCheckmarkVisible));
            // This is set after the helper returns, so the stack sits at the row's end whatever
            // options the helper gave it.
            checkmarkStack.HorizontalOptions = LayoutOptions.End;

            var wrapper = new StackLayout
            {
                Padding = new Thickness(20),
                Spacing = 0,
                Orientation = StackOrientation.Horizontal,
                Children = {
                    accountStack,
                    availableBalanceStack,
                    checkmarkStack
                },
                BackgroundColor = Color.White
            };

            View = wrapper;
        }
    }
}
