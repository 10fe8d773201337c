/*
 * Loads the states of a destination region, groups them by each state's Key for a sectioned list,
 * and narrows the groups by search text. LoadStates fills both a private master list and
 * SessionCache.WUHelperData.ListOfStates, then GetItems rebuilds GroupedStates. Search always
 * filters the master list, while FindState and NumberOfTransactions read GroupedStates, which
 * stays null until LoadStates has run.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Xamarin.Forms;
using Syncfusion.SfNavigationDrawer.XForms;

using System.Collections.ObjectModel;
using RalreLia.Helpers;

using static RalreLia.WesternUnion.WUHelper;
using WesternUnionAPI = Bank.Online.WesternUnion;
using RalreLia.Services;

namespace RalreLia.WesternUnion.ViewModels
{
    public class WUStateSelectionViewModel : BaseWesternUnionViewModel
    {
        private ObservableCollection<States> states;
        private ObservableCollection<Grouping<string, States>> groupedStates;
        public ObservableCollection<Grouping<string, States>> GroupedStates
        {
            get => groupedStates;
            set
            {
                if (object.Equals(GroupedStates, value))
                {
                    return;
                }
                groupedStates = value;
                OnPropertyChanged(nameof(GroupedStates));
                // NumberOfTransactions is derived from GroupedStates, so its notice is raised here
                // too.
                OnPropertyChanged(nameof(NumberOfTransactions));
            }
        }

        public int NumberOfTransactions
        {
            // Counts groups, not states. For example, states keyed A, A and C give 2.
            get { return GroupedStates.Count; }
        }

        private States _FirstItem;
        public States FirstItem
        {
            get => _FirstItem;
            set
            {
                if (object.Equals(_FirstItem, value))
                {
                    return;
                }
                _FirstItem = value;
                OnPropertyChanged(nameof(FirstItem));
            }
        }

        public WUStateSelectionViewModel(INavigation nav) : base(nav)
        {
            states = new ObservableCollection<States>();
        }

        public void LoadStates(WesternUnionAPI.DestinationRegionResponse response)
        {
            states.Clear();
            // The session list is cleared and refilled with the same States objects, so it matches
            // each load.
            SessionCache.WUHelperData.ListOfStates.Clear();

            foreach (WesternUnionAPI.DestinationRegion region in response.Subregions)
            {
                var state = new States(region);
                SessionCache.WUHelperData.ListOfStates.Add(state);
                states.Add(state);
            }
            GetItems();
        }

        private void GetItems()
        {
            // Sorting before grouping makes the groups appear in Key order, because LINQ grouping
            // keeps the order in which keys are first met.
            IEnumerable<Grouping<string, States>> items = from state in states
                                                          orderby state.Key
                                                          group state by state.Key into stateGroup
                                                          select new Grouping<string, States>(stateGroup.Key, stateGroup);
            GroupedStates = new ObservableCollection<Grouping<string, States>>(items);
            if (GroupedStates.Count > 0)
            {
                // FirstItem is the first state of the first group. With no groups it keeps its
                // previous value.
                FirstItem = GroupedStates[0][0];
            }
        }

        public void SearchBar_SearchButtonPressed(object sender, EventArgs e)
        {
            var searchBar = (SearchBar)sender;
            if (!string.IsNullOrWhiteSpace(searchBar.Text))
            {
                // Matching ignores case by lowering both texts. For example, "ne" matches both
                // Nevada and Maine. Grouping by Key works the same as in GetItems.
                IEnumerable<Grouping<string, States>> items = from state in states
                                                              where state.Name.ToLower().Contains(searchBar.Text.ToLower())
                                                              orderby state.Key
                                                              group state by state.Key into stateGroup
                                                              select new Grouping<string, States>(stateGroup.Key, stateGroup);


                GroupedStates = new ObservableCollection<Grouping<string, States>>(items);
                if (GroupedStates.Count > 0)
                {
                    FirstItem = GroupedStates[0][0];
                }
            }
            else
            {
                // A blank or whitespace search restores the full grouped list.
                GetItems();
            }
            OnPropertyChanged(nameof(GroupedStates));
        }

        public void SearchBar_Unfocused(object sender, FocusEventArgs e)
        {
            var searchBar = (SearchBar)sender;
            // Leaving the search bar resets the list only when its text is blank, so a typed but
            // unsubmitted filter leaves the list as it is.
            if (string.IsNullOrWhiteSpace(searchBar.Text))
            {
                GetItems();
            }
        }

        public States FindState(string _state)
        {
            // Searches only the current grouping, so a state hidden by an active search returns
            // null. Matching is exact and case-sensitive.
            for (int i = 0; i < GroupedStates.Count; i++)
            {
                foreach (var s in GroupedStates[i])
                {
                    if (s.Name.Equals(_state))
                    {
                        return s;
                    }
                }
            }
            return null;
        }
    }
}
