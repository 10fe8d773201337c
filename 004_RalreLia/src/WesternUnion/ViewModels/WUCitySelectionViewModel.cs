/*
 * Holds the destination cities from a region response and presents them grouped by each city's Key
 * for a searchable list. LoadCities replaces the private cities store and rebuilds GroupedCities
 * through GetItems. The search handler rebuilds the grouping from a case-insensitive name filter,
 * and an empty search box restores the full grouping. FindCity looks a name up in whichever
 * grouping is current, so its result depends on the last search.
 */
using System;
using System.Linq;
using Bank.Online.WesternUnion;
using RalreLia.Helpers;
using Xamarin.Forms;
using System.Collections.ObjectModel;

namespace RalreLia.WesternUnion.ViewModels
{
    public class WUCitySelectionViewModel : BaseWesternUnionViewModel
	{

		/// <summary>
		/// Unfiltered source list; GroupedCities is always rebuilt from it rather than edited in
		/// place.
		/// </summary>
		ObservableCollection<City> cities;


		public ObservableCollection<Grouping<string, City>> GroupedCities
		{
			get => groupedCities;
            set
            {
                if (Equals(GroupedCities, value))
                {
                    return;
                }
                groupedCities = value;
                OnPropertyChanged(nameof(GroupedCities));
                OnPropertyChanged(nameof(NumberOfTransactions));
            }
		}
		public int NumberOfTransactions
		{
			// Counts groups, not cities: cities keyed A, A and B give 2.
			get { return GroupedCities.Count; }
		}

		public City FirstItem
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

        public WUCitySelectionViewModel(INavigation nav) : base(nav)
        {
			cities = new ObservableCollection<City>();
		}

		public void LoadCities(DestinationRegionResponse response)
        {
			// Clearing first means a later response replaces the earlier cities instead of adding
			// to them.
			cities.Clear();

			foreach (DestinationPlace place in response.Places)
			{				
				cities.Add(new City(place));
			}

			GetItems();
		}

        private void GetItems()
        {
			// Sorting before grouping puts the groups in ascending Key order, and each group keeps
			// its cities in that order.
			var sorted = from city in cities
			             orderby city.Key
			             group city by city.Key
						 into cityGroup
						 select new Grouping<string, City>(cityGroup.Key, cityGroup);
			
			GroupedCities = new ObservableCollection<Grouping<string, City>>(sorted);
            // When there are no cities, FirstItem keeps its earlier value.
            if (GroupedCities.Count > 0)
            {
                FirstItem = GroupedCities[0][0];
            }
        }

        public void SearchBar_SearchButtonPressed(object sender, EventArgs e)
        {
			var searchBar = (SearchBar)sender;
			if (!string.IsNullOrWhiteSpace(searchBar.Text)){
				
				// Both the search text and the names are lower-cased, so searching "par" matches a
				// city named "Paris". If nothing matches, the grouping is empty and FirstItem
				// keeps its previous value.
				var sortedCities = from city in cities
							 where city.Name.ToLower().Contains(searchBar.Text.ToLower())
							 orderby city.Key
							 group city by city.Key
				             into cityGroup
							 select new Grouping<string, City>(cityGroup.Key, cityGroup);

				GroupedCities = new ObservableCollection<Grouping<string, City>>(sortedCities);
                if (GroupedCities.Count > 0)
                {
                    FirstItem = GroupedCities[0][0];
                }
            }
			else
			{
				GetItems();
			}

			OnPropertyChanged(nameof(GroupedCities));
            


		}

		public void SearchBar_Unfocused(object sender, FocusEventArgs e)
        {
			var searchBar = (SearchBar)sender;
			// Only an empty or blank box restores the full list; leaving the box with text in it
			// keeps the last filter.
			if (string.IsNullOrWhiteSpace(searchBar.Text)){
				GetItems();
			}
		}

		public City FindCity(string _city)
        {

			// Uses an exact, case-sensitive match against the groups currently shown, which may be
			// filtered, and returns null when no shown city has that name.
			for (int i = 0; i < GroupedCities.Count; i++)
            {
				foreach (var city in GroupedCities[i])
                {
					if (city.Name.Equals(_city))
                    {
						return city;
                    }
                }
            }
			return null;
		}

		ObservableCollection<Grouping<string, City>> groupedCities;
		City firstItem;

	}
}
