/*
 * Builds a grouped, searchable country list from the countries cached in
 * SessionCache.WUHelperData. The constructor keeps only countries whose destination region is not
 * excluded, then groups them by Key through GetItems. The search button rebuilds the grouping from
 * a case-insensitive name filter over the kept countries, and a blank box restores the full list.
 * FindCountry then searches whichever grouping is current.
 */
using System;
using System.Linq;
using Bank.Online.WesternUnion;
using RalreLia.Helpers;
using Xamarin.Forms;
using System.Collections.ObjectModel;

namespace RalreLia.WesternUnion.ViewModels
{
    public class WUCountrySelectionViewModel : BaseWesternUnionViewModel
	{
		/// <summary>
		/// Filtered source list built once in the constructor; every grouping is derived from it.
		/// </summary>
		ObservableCollection<Country> countries;

		public ObservableCollection<Grouping<string, Country>> GroupedCountries
		{
			get => groupedCountries;
            set
            {
                if (Equals(GroupedCountries, value))
                {
                    return;
                }
                groupedCountries = value;
                OnPropertyChanged(nameof(GroupedCountries));
                OnPropertyChanged(nameof(NumberOfTransactions));
            }
		}
		public int NumberOfTransactions
		{
			// Gives the number of Key groups, not the number of countries.
			get { return GroupedCountries.Count; }
		}
		public Country FirstItem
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

		public WUCountrySelectionViewModel(INavigation nav) : base(nav)
        {
			countries = new ObservableCollection<Country>();
			foreach (Country co in RalreLia.Services.SessionCache.WUHelperData.ListOfCountries)
            {
				// A null IsExcluded counts as not excluded, so only an explicit true drops the
				// country.
				if (!(co.DestinationRegion.IsExcluded ?? false))
                {
					countries.Add(co);
                }
				
			}

			GetItems();
        }


        private void GetItems()
        {
			// Ordering by Key before grouping yields the groups in ascending Key order.
			var sorted = from country in countries
			             orderby country.Key
						 group country by country.Key
						 into countryGroup
						 select new Grouping<string, Country>(countryGroup.Key, countryGroup);
			GroupedCountries = new ObservableCollection<Grouping<string, Country>>(sorted);
            // An empty country list leaves FirstItem null.
            if (GroupedCountries.Count > 0)
                FirstItem = GroupedCountries[0][0];
        }

        public void SearchBar_SearchButtonPressed(object sender, EventArgs e)
        {
			var searchBar = (SearchBar)sender;
			if (!string.IsNullOrWhiteSpace(searchBar.Text))
            {
				
				// Lower-casing both sides lets "ger" match "Germany". If nothing matches,
				// GroupedCountries is empty and FirstItem keeps its previous value.
				var sortedCountries = from country in countries
							 where country.Name.ToLower().Contains(searchBar.Text.ToLower())
							 orderby country.Key
							 group country by country.Key
						     into countryGroup
							 select new Grouping<string, Country>(countryGroup.Key, countryGroup);

				GroupedCountries = new ObservableCollection<Grouping<string, Country>>(sortedCountries);
                if (GroupedCountries.Count > 0)
                {
                    FirstItem = GroupedCountries[0][0];
                }
            }
			else
			{
				GetItems();
			}

			OnPropertyChanged(nameof(GroupedCountries));


		}

		public void SearchBar_Unfocused(object sender, FocusEventArgs e)
        {
			var searchBar = (SearchBar)sender;
			// Only a blank box restores everything; leaving the box with typed text keeps the
			// grouping from the last search.
			if (string.IsNullOrWhiteSpace(searchBar.Text)){
				GetItems();
			}
		}

		public Country FindCountry(string _country)
        {

			// Uses a case-sensitive match on Name across the current groups and returns null when
			// the country is not shown, for example after a search that filtered it out.
			for (int i = 0; i < GroupedCountries.Count; i++)
            {
				foreach (var country in GroupedCountries[i])
                {
					if (country.Name.Equals(_country))
                    {
						return country;
                    }
                }
            }
			return null;
		}

		ObservableCollection<Grouping<string, Country>> groupedCountries;
		Country firstItem;

	}
}
