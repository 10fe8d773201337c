/*
 * View model behind the country dialing code picker. It copies each incoming dialing code into a
 * DialingCountry keyed by the first letter of its name and keeps that full list privately. It
 * exposes a letter-sorted, grouped projection in CountryDialingCodeList. Search and unfocus
 * handlers rebuild the projection from the full list, either filtered by a case-insensitive name
 * substring or unfiltered. FirstItem tracks the first row of the projection for the page's
 * back-to-top action.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Bank.Online.Geography;
using Core.Contacts.vNext;
using Xamarin.Forms;
using RalreLia.Helpers;

namespace RalreLia.Authentication.ContactInformation
{
    /// <summary>
    /// Key is the first character of Name taken as is; for example, "Chile" gives "C". Key stays
    /// null when Name is null or empty.
    /// </summary>
    public class DialingCountry : CountryDialingCode
    {
        public string Key { get; set; }

        public DialingCountry(ICountryDialingCode _CountryDialingCode) : base()
        {
            this.Code = _CountryDialingCode.Code;
            this.Name = _CountryDialingCode.Name;
            this.Max_Digits = _CountryDialingCode.Max_Digits;
            this.Min_Digits = _CountryDialingCode.Min_Digits;
            this.Digits = _CountryDialingCode.Digits;
            this.Display_Format = _CountryDialingCode.Display_Format;

            if (!string.IsNullOrEmpty(Name)) 
            {
                Key = Name.Substring(0, 1);
            }
        }
    }

    public class CountryDialingCodeSelectionViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Full unfiltered list built once in the constructor; every projection is derived from it,
        /// so a search never drops entries permanently.
        /// </summary>
        ObservableCollection<DialingCountry> countryDialingCodeList;

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        ObservableCollection<Grouping<string, DialingCountry>> _CountryDialingCodeList;
        public ObservableCollection<Grouping<string, DialingCountry>> CountryDialingCodeList
        {
            get { return _CountryDialingCodeList; }
            set
            {
                // NumberOfTransactions is raised first because that count is derived from the
                // collection being replaced.
                if (object.Equals(CountryDialingCodeList, value))
                {
                    return;
                }
                _CountryDialingCodeList = value;
                OnPropertyChanged("NumberOfTransactions");
                OnPropertyChanged("CountryDialingCodeList");
            }
        }

        /// <summary>
        /// Counts groups, not countries: 200 countries spread over 20 starting letters give 20.
        /// </summary>
        public int NumberOfTransactions
        {
            get
            {
                return CountryDialingCodeList.Count;
            }
        }

        private CountryDialingCode _FirstItem;
        public CountryDialingCode FirstItem
        {
            get { return _FirstItem; }
            set
            {
                if (object.Equals(_FirstItem, value))
                {
                    return;
                }
                _FirstItem = value;
                OnPropertyChanged();
            }
        }

        private CountryDialingCode _SelectedCountryDialingCode;
        public CountryDialingCode SelectedCountryDialingCode
        {
            get { return _SelectedCountryDialingCode; }
            set
            {
                if (object.Equals(_SelectedCountryDialingCode, value))
                {
                    return;
                }
                _SelectedCountryDialingCode = value;
                OnPropertyChanged();
            }
        }

        public CountryDialingCodeSelectionViewModel(ICountryDialingCodeCollection _CountryDialingCodes)
        {
            countryDialingCodeList = new ObservableCollection<DialingCountry>();

            foreach (var item in _CountryDialingCodes)
            {
                countryDialingCodeList.Add(new DialingCountry(item));
            }
            GetItems();
        }

        private void GetItems()
        {
            // Ordering by Key before grouping puts the groups in alphabetical order, and countries
            // within a group keep their order from the source collection.
            var sorted = from country in countryDialingCodeList
                         orderby country.Key
                         group country by country.Key into countryGroup
                         select new Grouping<string, DialingCountry>(countryGroup.Key, countryGroup);
            CountryDialingCodeList = new ObservableCollection<Grouping<string, DialingCountry>>(sorted);
            if (CountryDialingCodeList.Count > 0)
            {
                // Set only when at least one group exists; with an empty source, FirstItem stays
                // null.
                FirstItem = CountryDialingCodeList[0][0];
            }
        }

        public void SearchBar_SearchButtonPressed(object sender, EventArgs e)
        {
            var searchBar = (SearchBar)sender;
            // Blank or whitespace-only text restores the full grouped list instead of filtering.
            if (!string.IsNullOrWhiteSpace(searchBar.Text))
            {
                // Both sides are lowercased and the text may match anywhere in the name; for
                // example, "land" matches "Finland" and "Iceland".
                var sorted = from country in countryDialingCodeList
                             where country.Name.ToLower().Contains(searchBar.Text.ToLower())
                             orderby country.Key
                             group country by country.Key into countryGroup
                             select new Grouping<string, DialingCountry>(countryGroup.Key, countryGroup);

                CountryDialingCodeList = new ObservableCollection<Grouping<string, DialingCountry>>(sorted);

                // When nothing matches, CountryDialingCodeList becomes empty and FirstItem keeps
                // its previous value.
                if (CountryDialingCodeList.Count > 0)
                {
                    FirstItem = CountryDialingCodeList[0][0];
                }
            }
            else
            {
                GetItems();
            }

            OnPropertyChanged("GroupedCountries");
        }

        public void SearchBar_Unfocused(object sender, FocusEventArgs e)
        {
            var searchBar = (SearchBar)sender;
            // Leaving the search bar with empty text restores the full list; non-empty text keeps
            // the current filter.
            if (string.IsNullOrWhiteSpace(searchBar.Text))
            {
                GetItems();
            }
        }

        /// <summary>
        /// Searches only the current projection, so a country removed by a search is not found.
        /// Returns the first exact, case-sensitive Name match, or null if there is none.
        /// </summary>
        public DialingCountry FindCountry(string _country)
        {
            for (int i = 0; i < CountryDialingCodeList.Count; i++)
            {
                foreach (DialingCountry c in CountryDialingCodeList[i])
                {
                    if (c.Name.Equals(_country))
                    {
                        return c;
                    }
                }
            }
            return null;
        }
    }
}
