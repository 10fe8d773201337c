/*
 * Groups the currencies cached in SessionCache.WUHelperData by Key once, in the constructor, for a
 * currency picker. FindCurrency maps any Currency onto the matching instance held in these groups
 * by comparing names.
 */
using System.Linq;
using Bank.Online.WesternUnion;
using RalreLia.Helpers;
using Xamarin.Forms;
using System.Collections.ObjectModel;

namespace RalreLia.WesternUnion.ViewModels
{
    public class WUCurrencySelectionViewModel : BaseWesternUnionViewModel
	{
		/// <summary>
		/// Copy of the cached list; GroupedCurrencies is built from it once and is never rebuilt.
		/// </summary>
		ObservableCollection<Currency> currencies;

		public ObservableCollection<Grouping<string, Currency>> GroupedCurrencies
		{
			get => groupedCurrencies;
            set
            {
                if (Equals(GroupedCurrencies, value))
                {
                    return;
                }
                groupedCurrencies = value;
                OnPropertyChanged(nameof(GroupedCurrencies));
                OnPropertyChanged(nameof(NumberOfTransactions));
            }
		}
		public int NumberOfTransactions
		{
			// Counts Key groups rather than currencies.
			get { return GroupedCurrencies.Count; }
		}
		public Currency FirstItem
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

		public WUCurrencySelectionViewModel(INavigation nav) : base(nav)
        {
			currencies = new ObservableCollection<Currency>();
			foreach (Currency item in RalreLia.Services.SessionCache.WUHelperData.ListOfCurrencies)
			{
				currencies.Add(item);
			}

			// Ordering before grouping gives the groups in ascending Key order.
			var sorted = from currency in currencies
						 orderby currency.Key
						 group currency by currency.Key
						 into currencyGroup
						 select new Grouping<string, Currency>(currencyGroup.Key, currencyGroup);
			GroupedCurrencies = new ObservableCollection<Grouping<string, Currency>>(sorted);
			// With no cached currencies, FirstItem stays null.
			if (GroupedCurrencies.Count > 0)
				FirstItem = GroupedCurrencies[0][0];
        }


		/// <summary>
		/// Returns the grouped instance whose Name exactly equals _currency.Name, so a separate
		/// copy with the same name maps to the list's own object. It returns null when nothing
		/// matches, and _currency must be non-null.
		/// </summary>
		public Currency FindCurrency(Currency _currency)
        {

			for (int i = 0; i < GroupedCurrencies.Count; i++)
            {
				foreach (var currencyASD in GroupedCurrencies[i])
                {
					if (currencyASD.Name.Equals(_currency.Name))
                    {
						return currencyASD;
                    }
                }
            }
			return null;
		}

		ObservableCollection<Grouping<string, Currency>> groupedCurrencies;
		Currency firstItem;

	}
}
