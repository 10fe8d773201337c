/*
 * Lists the session's cached accounts in a ListView so the user can pick one. The list is filtered
 * for bill payment, remote deposit, or a transfer direction. Tapping an account marks it as
 * selected, hands it to the IAccountSelector as the From or To account, and pops the page. When
 * SessionCache.Accounts is null, filtering starts an account summary request and returns null. The
 * GetSummaryData callback then fills the list. Every filter pass first clears the IsSelected flag
 * on all cached accounts, so only one account is marked at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

using RalreLia.Services;

using Bank.Online.Accounts;
using Bank.Online.Security;
using RalreLia.Helpers;
using RalreLia.Cells;
using RalreLia.Pages;
using RalreLia.SelectionRows;

namespace RalreLia.Pages.Shared
{
    public class AccountSelectionPage : ContentPage
    {
        /// <summary>
        /// The constructor arguments are kept in these fields so GetSummaryData can repeat the same
        /// filter when the summary arrives later.
        /// </summary>
        IAccountSelector selector;
        ListView listView;
        TransferDirection filter;
        bool billPay;
        bool deposit;

        /// <summary>
        /// Shows From-direction accounts with no selector and a reference of 0, so nothing is
        /// preselected.
        /// </summary>
        public AccountSelectionPage ():
        this (TransfersResources.FromAccount, TransferDirection.From, null, 0)
        {
        }

        protected override void OnAppearing ()
        {
            base.OnAppearing ();
        }

        /// <summary>
        /// A reference of 0 means no account is preselected. In filtering, billPay wins over
        /// deposit, and either one overrides the direction filter.
        /// </summary>
        public AccountSelectionPage (string title, TransferDirection filter, IAccountSelector selector, int reference, bool billPay = false, bool deposit = false)
        {
            Title = title;
            this.selector = selector;
            this.filter = filter;
            this.billPay = billPay;
            this.deposit = deposit;
            Init (filter, selector, reference, billPay, deposit);
            BackgroundColor = Color.White;
        }

        private void Init (TransferDirection filter, IAccountSelector selector, int reference, bool billPay, bool deposit)
        {

            listView = new ListView ();
            var accounts = GetFilteredAccounts (filter, selector, billPay, deposit);

            // accounts is null when the cache was empty and a fetch was started; nothing is
            // preselected then. For example, with reference 1234 the account whose Reference is
            // 1234 gets IsSelected set to true.
            if (reference != 0 && accounts != null)
            {
                var currentAccount = accounts
                .Where (a => a.Reference == reference)
                .FirstOrDefault ();

                if (currentAccount != null)
                    currentAccount.IsSelected = true;
            }

            listView.ItemsSource = accounts;

            listView.ItemTemplate = new DataTemplate (typeof (AccountCell));
            // Each tap re-filters, which clears every mark, then marks the tapped account by
            // Reference. Resetting ItemsSource makes the cells show the new mark.
            listView.ItemTapped += async (sender, e) => {
                ((ListView)sender).SelectedItem = null;
                accounts = GetFilteredAccounts (filter, selector, billPay, deposit);
                var currentAccount = accounts
                .Where (a => a.Reference == ((BankAccount)e.Item).Reference)
                .FirstOrDefault ();

                if (currentAccount != null)
                    currentAccount.IsSelected = true;

                ((ListView)sender).ItemsSource = accounts;


                // Keeps the new mark on screen for 200 ms before the selector is told and the page
                // is popped.
                await Task.Delay (200);

                // With a filter of Both, neither setter is called and the page just pops.
                if (filter == TransferDirection.From)
                {
                    // The parameterless constructor passes a null selector, so a tap on that page
                    // only pops without passing the choice on.
                    selector?.SetFromAccount ((BankAccount)e.Item);
                }
                else if (filter == TransferDirection.To)
                {
                    selector.SetToAccount ((BankAccount)e.Item);
                }

                await Navigation.PopAsync ();

            };

            listView.SeparatorColor = Color.FromHex(ColorResources.DarkGrayText);
            listView.SeparatorVisibility = SeparatorVisibility.None;

            listView.HasUnevenRows = true;

            this.Padding = new Thickness (0, 10, 0, 0);
            Content = listView;
        }

        IEnumerable<BankAccount> GetFilteredAccounts (TransferDirection filter, IAccountSelector selector, bool billPay, bool deposits)
        {
            if (SessionCache.Accounts != null)
            {
                // All is used only to visit every account; the lambda always returns true, so
                // every IsSelected flag gets cleared.
                SessionCache.Accounts.All(a => {a.IsSelected = false; return true; });

                // Bill pay requires both the permission and the visibility flag. Remote deposit
                // checks only the permission.
                if (billPay)
                {
                    return SessionCache.Accounts
                        .Where(a => a.Permissions.BillPayments && a.Visibility.BillPayments);
                }
                else if (deposits)
                {
                    return SessionCache.Accounts
                        .Where(a => a.Permissions.RemoteDeposit);
                }
                else
                {
                    // To keeps accounts whose transfer permission is Both or To and that are
                    // visible for transfers. Any other filter value, including Both, uses the From
                    // rule.
                    if (filter == TransferDirection.To)
                    {
                        return SessionCache.Accounts
                            .Where(a => (a.Permissions.Transfers == TransferDirection.Both || a.Permissions.Transfers == TransferDirection.To) && a.Visibility.Transfers);
                    }
                    else
                    {
                        return SessionCache.Accounts
                            .Where(a => (a.Permissions.Transfers == TransferDirection.Both || a.Permissions.Transfers == TransferDirection.From) && a.Visibility.Transfers);
                    }
                }
            }

            // Reached only when the cache is null. The summary request's callback refreshes the
            // list later, and meanwhile the caller gets null.
            var client = new AccountClient (this);
            client.GetSummary (GetSummaryData);

            return null;
        }

        /// <summary>
        /// Adapts the client callback signature. It ignores message and response and reads
        /// SessionCache.Accounts instead.
        /// </summary>
        internal void GetSummaryData (Api<AccountSummaryResponse> message, AccountSummaryResponse response)
        {
            GetSummaryData ();
        }

        /// <summary>
        /// Checking the cache first keeps GetFilteredAccounts from starting another summary request
        /// when the cache is still null.
        /// </summary>
        internal void GetSummaryData ()
        {
            // Filtered like GetFilteredAccounts, but shown without a selection mark.
            var data = SessionCache.Accounts == null ? null : GetFilteredAccounts (filter, selector, billPay, deposit);

            // Guards the case where the list view has not been created yet.
            if (listView != null)
            {
                listView.ItemsSource = data;
            }
        }
    }
}
