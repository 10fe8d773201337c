/*
 * Shows the user's phone numbers as a check-mark list and keeps one of them chosen. The
 * constructor copies each number from the PhoneNumbersCollection with the plain mark on and the
 * selected mark off, and it makes the first number FirstItem. The tap handler moves the selected
 * mark from SelectedPhoneNumber to the tapped row and writes both rows back so they redraw.
 */
using Xamarin.Forms;
using System.Collections.ObjectModel;

namespace RalreLia.WesternUnion.ViewModels
{
	public class WUPhoneNumberSelectionViewModel : BaseWesternUnionViewModel
	{
		public ObservableCollection<PhoneNumbers> PhoneNumberList
		{
			get => phoneNumbereList;
            set
            {
                if (Equals(PhoneNumberList, value))
                {
                    return;
                }
                phoneNumbereList = value;
                OnPropertyChanged(nameof(PhoneNumberList));
                // The count is derived from the list, so both notices are raised together.
                OnPropertyChanged(nameof(NumberOfTransactions));
            }
		}
		public int NumberOfTransactions
		{
			// Needs PhoneNumberList to be set; the constructor assigns it before reading anything.
			get { return PhoneNumberList.Count; }
		}
		public PhoneNumbers FirstItem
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

		public PhoneNumbers SelectedPhoneNumber
		{
			get => selectedPhoneNumber;
            set
            {
                if (Equals(selectedPhoneNumber, value))
                {
                    return;
                }

                selectedPhoneNumber = value;
                OnPropertyChanged(nameof(SelectedPhoneNumber));
            }
		}
		public WUPhoneNumberSelectionViewModel(INavigation nav, PhoneNumbersCollection phonenumbers) : base (nav)
		{
			PhoneNumberList = new ObservableCollection<PhoneNumbers>();
			foreach (PhoneNumbers item in phonenumbers)
			{
				item.IsCheckmarkVisible = true;
				item.IsSelectedCheckmarkVisible = false;
				PhoneNumberList.Add(item);
			}
			// Requires at least one number in phonenumbers, because FirstItem is read from index
			// 0.
			FirstItem = PhoneNumberList[0];
		}


		/// <summary>
		/// Marks the tapped number as selected and unmarks the earlier one; the native highlight is
		/// cleared so only the check marks show the choice.
		/// </summary>
		public void TransferList_ItemTapped(object sender, ItemTappedEventArgs e)
		{
		    var listView = (ListView)sender;
		    listView.SelectedItem = null;

			// IndexOf finds the tapped row, so the write-back below can replace it in place.
			int selectedIndex = PhoneNumberList.IndexOf((PhoneNumbers)e.Item);
			if (SelectedPhoneNumber != null)
			{
				int previousIndex = PhoneNumberList.IndexOf(SelectedPhoneNumber);
				SelectedPhoneNumber.IsSelectedCheckmarkVisible = false;
				SelectedPhoneNumber.IsCheckmarkVisible = true;
				if (previousIndex >= 0)
				{
					// The indexer write raises a Replace change, which redraws the earlier row
					// with its plain mark back.
					PhoneNumberList[previousIndex] = SelectedPhoneNumber;
				}
			}
			SelectedPhoneNumber = PhoneNumberList[selectedIndex];
			SelectedPhoneNumber.IsSelectedCheckmarkVisible = true;
			SelectedPhoneNumber.IsCheckmarkVisible = false;
			// The same write-back redraws the newly chosen row, which now shows only the selected
			// mark.
			PhoneNumberList[selectedIndex] = SelectedPhoneNumber;

		    listView.SelectedItem = null;
		}

		ObservableCollection<PhoneNumbers> phoneNumbereList;
		PhoneNumbers firstItem;
		PhoneNumbers selectedPhoneNumber;
	}
}
