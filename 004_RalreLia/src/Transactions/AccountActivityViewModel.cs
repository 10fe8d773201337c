/*
 * View model for an account's transaction list: it holds the raw search response, regroups it into
 * TransactionsGrouped whenever a filter is chosen, and raises PropertyChanged so bound views
 * refresh. A filter arrives either through a direct FilterTransactions call or through a
 * MessagingCenter "Filter" message that the constructor subscribes to. The current filter is kept
 * in SearchModeHelper.filter rather than in this instance. Transactions must be set before
 * filtering, because each filter rebuilds the groups from it.
 */
using Bank.Online.Accounts;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using RalreLia.Helpers;
using Xamarin.Forms;

namespace RalreLia.Transactions
{
    public class AccountActivityViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Raw response that every filter regroups. Setting it does not regroup by itself;
        /// FilterTransactions has to run afterwards.
        /// </summary>
        TransactionSearchResponse transactions;
        internal TransactionSearchResponse Transactions
        {
            get => transactions;
            set
            {
                if (object.Equals(transactions, value))
                    return;
                transactions = value;
                OnPropertyChanged();
            }
        }


        ObservableCollection<Grouping<string, Transaction>> groupedTransactions;
        public ObservableCollection<Grouping<string, Transaction>> TransactionsGrouped
        {
            get => groupedTransactions;
            set
            {
                // Raises both names because NumberOfTransactions is computed from this collection
                // and has no setter to notify on its own.
                if (object.Equals(TransactionsGrouped, value))
                    return;
                groupedTransactions = value;
                OnPropertyChanged();
                OnPropertyChanged("NumberOfTransactions");
            }
        }

        /// <summary>
        /// Count of groups, not of transactions: groups [[a,b],[c]] give 2.
        /// </summary>
        public int NumberOfTransactions =>
            TransactionsGrouped.Count;

        string searchText;

        internal void setSearchText(string text)
        {
        }

        public string SearchText
        {
            get => searchText;
            set
            {
                if (string.Equals(searchText, value))
                    return;
                searchText = value;
                OnPropertyChanged();
            }
        }

        public AccountActivityViewModel()
        {
            // Assigning All here also overwrites SearchModeHelper.filter, since that is where the
            // property stores its value.
            Filter = TransactionFilter.All;
            SetupMessagingCenters();
        }

        public TransactionFilter Filter
        {
            // Backed by SearchModeHelper.filter, so a value set there elsewhere is what this
            // property returns.
            get => SearchModeHelper.filter;
            set
            {
                // An unchanged filter returns before OnPropertyChanged, so reselecting the same
                // filter raises no notification.
                if (Filter == value)
                {
                    return;
                }
                else
                {
                    SearchModeHelper.filter = value;
                }
                OnPropertyChanged();
            }
        }

        void SetupMessagingCenters()
        {
            // Subscribes with this instance as subscriber; messages carrying a TransactionFilter
            // under "Filter" regroup with search passed as false.
            MessagingCenter.Subscribe<object, TransactionFilter>(this, "Filter", (sender, arg) =>
            {
                FilterTransactions(arg, false);
            });
        }

        /// <summary>
        /// Stores the filter first, then switches on the stored value to pick the AccountsHelper
        /// overload. All passes only the search flag; Deposits and Withdrawals also pass true with
        /// the Credit or Debit ledger type. Any other enum value returns and leaves the current
        /// groups untouched.
        /// </summary>
        public void FilterTransactions(TransactionFilter newFiltervalue, bool search)
        {
            Filter = newFiltervalue;
            switch (Filter)
            {
                case TransactionFilter.All:
                    TransactionsGrouped = AccountsHelper.GetGroupedTransactions(Transactions, search);
                    break;
                case TransactionFilter.Deposits:
                    TransactionsGrouped = AccountsHelper.GetGroupedTransactions(Transactions, true, TransactionLedgerType.Credit, search);
                    break;
                case TransactionFilter.Withdrawals:
                    TransactionsGrouped = AccountsHelper.GetGroupedTransactions(Transactions, true, TransactionLedgerType.Debit, search);
                    break;
                default:
                    return;
            }
        }

        public ICommand FilterCommand;
        BankAccount _Account;
        public BankAccount Account { get => _Account; set { if (object.Equals(_Account, value)) return; _Account = value; OnPropertyChanged(); } }
        public ICommand SearchCommand;
        internal Transaction GetFirstTransaction()
        {
            // Returns the first item of the first group; for [[a,b],[c]] that is a. An empty first
            // group yields null without looking at later groups.
            if (TransactionsGrouped != null && TransactionsGrouped.Count > 0)
            {
                if (TransactionsGrouped[0].Count > 0)
                    return TransactionsGrouped[0][0];
                else
                    return null;
            }
            else
            {
                return null;
            }
        }
        internal Transaction GetLastTransaction()
        {
            // Returns the last item of the last group; for [[a,b],[c]] that is c. An empty last
            // group yields null even when earlier groups hold items.
            if (TransactionsGrouped != null && TransactionsGrouped.Count > 0)
            {
                if (TransactionsGrouped[TransactionsGrouped.Count - 1].Count > 0)
                    return TransactionsGrouped[TransactionsGrouped.Count - 1][TransactionsGrouped[TransactionsGrouped.Count - 1].Count - 1];
                else
                    return null;
            }
            else
                return null;
        }
    }
}
