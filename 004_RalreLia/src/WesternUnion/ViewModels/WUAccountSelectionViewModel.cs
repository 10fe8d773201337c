/*
 * Builds the account picker's list from an AccountsCollection and keeps one account marked as
 * chosen when the user taps rows. The constructor copies every account into AccountList with the
 * plain check mark shown and the selected mark hidden. The tap handler then swaps those two flags
 * between the old choice and the new one. Views bind to AccountList, NumberOfTransactions,
 * FirstItem and SelectedAccount, and each setter raises its change notice through the base view
 * model.
 */
using Xamarin.Forms;
using System.Collections.ObjectModel;

namespace RalreLia.WesternUnion.ViewModels
{
	public class WUAccountSelectionViewModel : BaseWesternUnionViewModel
	{

		public ObservableCollection<Accounts> AccountList
		{
			get => accountList;
            set
            {
                if (Equals(AccountList, value))
                {
                    return;
                }
                accountList = value;
                OnPropertyChanged(nameof(AccountList));
                // NumberOfTransactions is computed from the list, so it is announced together with
                // it.
                OnPropertyChanged(nameof(NumberOfTransactions));
            }
		}


		public int NumberOfTransactions
		{
		    // Reads the collection's count at call time, so it needs AccountList to be set; the
		    // constructor assigns it first.
		    get { return AccountList.Count; }
		}
		public Accounts FirstItem
		{
			get => firstItem;
            set
            {
                if (Equals(firstItem, value))
                {
                    return;
                }
                firstItem = value;
                OnPropertyChanged(nameof(FirstItem));
            }
		}

		public Accounts SelectedAccount
		{
		    get => selectedAccount;
            set
            {
                if (Equals(selectedAccount, value))
                {
                    return;
                }

                selectedAccount = value;
                OnPropertyChanged(nameof(SelectedAccount));
            }
		}

		public WUAccountSelectionViewModel(INavigation nav, AccountsCollection accounts) : base(nav)
        {
			
			AccountList = new ObservableCollection<Accounts>();
			foreach (Accounts item in accounts) {
				item.IsCheckmarkVisible = true;
				item.IsSelectedCheckmarkVisible = false;
				AccountList.Add(item);
            }

			// The constructor needs at least one account, because FirstItem is taken from index 0
			// after copying.
			FirstItem = AccountList[0];
        }


		public void TransferList_ItemTapped(object sender, ItemTappedEventArgs e)
		{
		    var listView = (ListView)sender;
			// Clearing the native selection keeps the tapped row from staying highlighted, so the
			// check marks alone show the choice.
			listView.SelectedItem = null;

			int selectedIndex = AccountList.IndexOf((Accounts)e.Item);
			// The earlier selection is cleared first, so only one row stays marked.
			if (SelectedAccount != null)
			{
				int previousIndex = AccountList.IndexOf(SelectedAccount);
				SelectedAccount.IsSelectedCheckmarkVisible = false;
				SelectedAccount.IsCheckmarkVisible = true;
				if (previousIndex >= 0)
				{
					// Writing the same object back through the indexer raises a Replace change, so
					// the list view redraws the row with its new flags.
					AccountList[previousIndex] = SelectedAccount;
				}
			}
			// An item not in the list gives index -1 and the indexer throws.
			SelectedAccount = AccountList[selectedIndex];
			SelectedAccount.IsSelectedCheckmarkVisible = true;
			SelectedAccount.IsCheckmarkVisible = false;
			AccountList[selectedIndex] = SelectedAccount;


			listView.SelectedItem = null;
		}

		ObservableCollection<Accounts> accountList;
		Accounts firstItem;
		Accounts selectedAccount;

	}
}
