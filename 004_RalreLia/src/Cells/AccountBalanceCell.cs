/*
 * Builds a vertical two-line layout for one bank account. The first label shows the account
 * nickname combined with its mask by AccountsHelper, and the second shows the available-balance
 * caption followed by the current balance.
 */
using Bank.Online.Accounts;
using RalreLia.Helpers;
using RalreLia.CustomRenderers;
using Xamarin.Forms;

namespace RalreLia.Cells {
    public class AccountBalanceCell:StackLayout {
       

        public AppLabel balance;
        public AccountBalanceCell(BankAccount account) {
            Orientation = StackOrientation.Vertical;
            HorizontalOptions = LayoutOptions.FillAndExpand;
            VerticalOptions = LayoutOptions.FillAndExpand;
            AppLabel accountName = new AppLabel {
                Text = AccountsHelper.GetAccountNicknameWithMask(account.Nickname, account.Mask),
                Style = StyleHelper.TransactionDetailPrimaryItem,
                AutomationId = AutomationLabelResources.Transfers_AccountBalanceCell_Name,
            };
            // The :C specifier formats the amount with the current culture's currency rules, so
            // 1234.5 shows as $1,234.50 under en-US.
            balance = new AppLabel {
                Text = $"{AccountResources.AvailableBalance}: {account.Balance.GetCurrent():C}",
                Style = StyleHelper.TransactionDetailSubText,
                AutomationId = AutomationLabelResources.Transfers_AccountBalanceCell_Balance,
            };
            this.Children.Add(accountName);
            this.Children.Add(balance);
        }
    }

}
