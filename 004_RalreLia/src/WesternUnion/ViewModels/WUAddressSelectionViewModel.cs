/*
 * Lists the addresses a user can pick for a Western Union transfer and tracks which one is chosen.
 * The constructor chooses a sender or receiver heading from
 * WUUserProfile.Instance.IsSendTransaction. It copies each address into AddressList with the plain
 * mark shown and sets FirstItem to the first entry. Taps go to TransferList_ItemTapped, which
 * moves the selected mark from the old choice to the new one and writes both items back so their
 * bound rows refresh.
 */
using Xamarin.Forms;
using System.Collections.ObjectModel;

namespace RalreLia.WesternUnion.ViewModels
{
	public class WUAddressSelectionViewModel : BaseWesternUnionViewModel
	{

        public ObservableCollection<Addresses> AddressList
		{
			get => addressList;
            set
            {
                if (Equals(AddressList, value))
                {
                    return;
                }
                addressList = value;
                OnPropertyChanged(nameof(AddressList));
                // NumberOfTransactions derives from AddressList, so both change notices go out
                // together.
                OnPropertyChanged(nameof(NumberOfTransactions));
            }
		}


		public int NumberOfTransactions
		{
			get { return AddressList.Count; }
		}
		public Addresses FirstItem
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

		public Addresses SelectedAddress
		{
			get => selectedAddress;
            set
            {
                if (Equals(selectedAddress, value))
                {
                    return;
                }

                selectedAddress = value;
                OnPropertyChanged(nameof(SelectedAddress));
            }
		}
		public string SendReceiverAddressText
		{
			get => sendReceiverAddressText;
            set
            {
                // This is an ordinal string comparison, so assigning the same text raises no
                // notice.
                if (string.Equals(sendReceiverAddressText, value))
                {
                    return;
                }

                sendReceiverAddressText = value;
                OnPropertyChanged(nameof(SendReceiverAddressText));
            }
		}

		public WUAddressSelectionViewModel(INavigation nav, AddressesCollection addresses) : base(nav)
		{

			// A send transaction asks for the sender address; otherwise the heading asks for the
			// receiver address.
			SendReceiverAddressText = (WUUserProfile.Instance.IsSendTransaction) ? WesternUnionResources.SelectSenderAddressText : WesternUnionResources.SelectReceiverAddressText;
			
			AddressList = new ObservableCollection<Addresses>();
			foreach (Addresses item in addresses)
			{
				item.IsCheckmarkVisible = true;
				item.IsSelectedCheckmarkVisible = false;
				AddressList.Add(item);
			}

			// Needs at least one address, because an empty collection has no element at index 0.
			FirstItem = AddressList[0];
		}


		/// <summary>
		/// Selection works as in the account list: the native highlight is cleared, the tapped item
		/// gets the selected mark, and the previously selected item's mark is cleared.
		/// </summary>
		public void TransferList_ItemTapped(object sender, ItemTappedEventArgs e)
		{
		    var listView = (ListView)sender;
			listView.SelectedItem = null;

			int selectedIndex = AddressList.IndexOf((Addresses)e.Item);
			// The ReferenceEquals check skips the unmarking step when the user taps the address
			// that is already chosen, so a second tap only sets the same flags again.
			if (SelectedAddress != null && !ReferenceEquals(SelectedAddress, AddressList[selectedIndex]))
			{
				int previousIndex = AddressList.IndexOf(SelectedAddress);
				SelectedAddress.IsSelectedCheckmarkVisible = false;
				SelectedAddress.IsCheckmarkVisible = true;
				if (previousIndex >= 0)
				{
					// Reassigning through the indexer raises a Replace change, so the old row
					// redraws without its selected mark.
					AddressList[previousIndex] = SelectedAddress;
				}
			}
			SelectedAddress = AddressList[selectedIndex];
			SelectedAddress.IsSelectedCheckmarkVisible = true;
			SelectedAddress.IsCheckmarkVisible = false;
			// The same write-back redraws the new row, which now shows only the selected mark.
			AddressList[selectedIndex] = SelectedAddress;

		    listView.SelectedItem = null;
		}

		ObservableCollection<Addresses> addressList;
		Addresses firstItem;
		Addresses selectedAddress;
        string sendReceiverAddressText;

	}
}
