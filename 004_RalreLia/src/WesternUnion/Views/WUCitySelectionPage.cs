/*
 * Requests the cities of one state through WesternUnionClient, shows them as a grouped and
 * searchable list, and raises CitySelected with the City the user taps. Each time the page appears
 * it calls ListPlaces with the stored state id and GetCites as callback. GetCites loads the
 * response into the view model and only then builds the page, so Content is not set by this file
 * until a reply arrives. On a general API error the page is replaced by a failure message with a
 * try-again button that repeats the same request. After selection, OnCitySelected notifies
 * subscribers and then calls the view model's BackToolbar_Clicked.
 */
using System;
using Bank.Online.WesternUnion;
using RalreLia.Config;
using RalreLia.CustomRenderers;
using RalreLia.WesternUnion.ViewCells;
using RalreLia.WesternUnion.ViewModels;
using Xamarin.Forms;
using System;
using RalreLia.Services;

namespace RalreLia.WesternUnion.Views
{
    /// <summary>
    /// Carries the City the user tapped; the constructor stores it unchanged in CitySelected.
    /// </summary>
    public class CitySelectedEventArg : EventArgs
    {
        public CitySelectedEventArg(City city)
        {
            CitySelected = city;
        }

        public City CitySelected { get; set; }
    }

    public class WUCitySelectionPage : ContentPage, IApiGeneralError<DestinationRegionResponse>
    {
        /// <summary>
        /// Created only when more than one item is reported; it stays null otherwise, so the
        /// visibility handlers check for null.
        /// </summary>
        Image androidScrollToTop = null;

        /// <summary>
        /// The name of the city to preselect once the list is built; it goes to the view model's
        /// FindCity.
        /// </summary>
        String city;
        /// <summary>
        /// The state whose places are requested, both on appearing and on try-again.
        /// </summary>
        string stateId;

        /// <summary>
        /// Resolved through an "as" cast on each access, so it is null when BindingContext holds
        /// any other type.
        /// </summary>
        WUCitySelectionViewModel _vm => BindingContext as WUCitySelectionViewModel;

        public event CitySelectedEventHandler CitySelected;

        /// <summary>
        /// Subscribers are invoked first; BackToolbar_Clicked then runs with null sender and
        /// arguments even when nobody subscribed.
        /// </summary>
        protected virtual void OnCitySelected(CitySelectedEventArg e)
        {
            if (CitySelected != null)
            {
                CitySelected(this, e);
            }

            _vm.BackToolbar_Clicked(null, null);
        }

        public WUCitySelectionPage(String _city, string _stateId)
        {
            Title = WesternUnionResources.Select;
            // The view model is built from Navigation only; its city data arrives later through
            // GetCites.
            BindingContext = new WUCitySelectionViewModel(Navigation);
            city = _city;
            stateId = _stateId;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            var client = new WesternUnionClient(this);
            // A new client and a new request are made on every appearance; this page is passed in
            // as the IApiGeneralError handler, and GetCites is the success callback.
            await client.ListPlaces(GetCites, stateId, true);
        }

        internal void GetCites(Api<DestinationRegionResponse> message, DestinationRegionResponse response)
        {
            // Loading must come before BuildPage, because the list binding, the preselection and
            // the item-count checks all read the loaded data.
            _vm.LoadCities(response);
            BuildPage();
        }

        void BuildPage()
        {
            this.Content = BuildListView();
        }

        protected RelativeLayout BuildListView()
        {
            var listview = BuildHistoryListView();
            var entrySearch = new SearchBar
            {
                Placeholder = WesternUnionResources.SearchbyCity,
                Style = StyleHelper.SearchInputText,
                AutomationId = AutomationLabelResources.WesternUnion_SelectionPage_SearchByCity
            };
            // Only on Android does the search bar get a fixed height of 50 and fill the width;
            // other platforms keep the style's sizing.
            if (Device.RuntimePlatform == Device.Android)
            {
                entrySearch.HorizontalOptions = LayoutOptions.FillAndExpand;
                entrySearch.HeightRequest = 50;
            }

            // Search and unfocus are handled by the view model, which owns the filtering of
            // GroupedCities.
            entrySearch.SearchButtonPressed += _vm.SearchBar_SearchButtonPressed;
            entrySearch.Unfocused += _vm.SearchBar_Unfocused;
            var infoAndSpace = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(0),
                Spacing = 0,
                Children = {
                    entrySearch
                }
            };

            infoAndSpace.Children.Add(listview);

            var page = new RelativeLayout();
            page.Children.Add(infoAndSpace,
                                Constraint.Constant(0),
                                Constraint.Constant(0),
                                Constraint.RelativeToParent((rl) => { return rl.Width; }),
                                Constraint.RelativeToParent((rl) => { return rl.Height; }));
            page.Padding = new Thickness(0, Constants.TabTopSpacing, 0, 0);
            // Needs more than one item, so a single city never gets a back-to-top image.
            if (_vm.NumberOfTransactions > 1)
            {

                androidScrollToTop = new Image { Source = Constants.BackToTopImage };
                // Only x and y are constrained; on a 400 by 800 parent the image's corner sits at
                // x 330, y 688, lower than on the other selection pages.
                page.Children.Add(androidScrollToTop, Constraint.RelativeToParent((rl) => { return rl.Width * 0.825; }),
                                              Constraint.RelativeToParent((rl) => { return rl.Height * 0.86; }));
                var tap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                tap.Tapped += (sender, e) => {
                    if (_vm.NumberOfTransactions > 1)
                    {
                        listview.ScrollTo(_vm.FirstItem, ScrollToPosition.Start, true);
                        this.androidScrollToTop.IsVisible = false;

                    }
                };
                this.androidScrollToTop.GestureRecognizers.Add(tap);
                // Hidden until the first city of the first group scrolls away.
                androidScrollToTop.IsVisible = false;

                listview.ItemDisappearing += ListView_ItemDisappearing;
                listview.ItemAppearing += ListView_ItemAppearing;
            }
            return page;
        }

        ListView BuildHistoryListView()
        {
            var listview = new ListView(ListViewCachingStrategy.RecycleElement);
            listview.BackgroundColor = Color.FromHex(ColorResources.VeryVeryLightGray);
            listview.HasUnevenRows = true;
            // Grouping is on, so GroupedCities is read as a collection of groups of cities, each
            // group shown with the group header cell.
            listview.IsGroupingEnabled = true;
            listview.SeparatorColor = Color.FromHex(ColorResources.VeryLightGrayLine);
            listview.GroupHeaderTemplate = new DataTemplate(typeof(WUCountrySelectionListGroupHeaderCell));
            listview.ItemTemplate = new DataTemplate(typeof(WUCountrySelectionListViewCell));

            listview.SetBinding(ListView.ItemsSourceProperty, nameof(_vm.GroupedCities));
            // Each group's Key supplies the short name used for the list's group index.
            listview.GroupShortNameBinding = new Binding("Key");

            listview.ItemTapped += (sender, e) =>
            {
                // The cast throws if the tapped item is not a City; there is no delay here, unlike
                // the account and address pages.
                OnCitySelected(new CitySelectedEventArg((City)e.Item));
            };
            // Preselects the city passed to the constructor when the view model finds it; if it is
            // not found, nothing is selected.
            var item = _vm.FindCity(city);
            if (item != null)
            {
                listview.SelectedItem = item;
            }
            return listview;
        }

        void ListView_Refreshing(object sender, EventArgs e)
        {
            this.BuildPage();
        }

        private void ListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            if (e.Item != null)
            {
                if (_vm.NumberOfTransactions > 1)
                {
                    // GroupedCities[0][0] is the first city of the first group; since e.Item is
                    // typed as object, == compares references.
                    if (_vm.GroupedCities[0][0] == e.Item)
                    {
                        if (androidScrollToTop != null)
                        {
                            androidScrollToTop.IsVisible = false;
                        }
                    }
                }
            }
        }

        private void ListView_ItemDisappearing(object sender, ItemVisibilityEventArgs e)
        {
            if (e.Item != null)
            {
                if (_vm.NumberOfTransactions > 1)
                {
                    if (_vm.GroupedCities[0][0] == e.Item)
                    {
                        if (androidScrollToTop != null)
                        {
                            // Mirrors ItemAppearing: the image shows once that first city scrolls
                            // out of view.
                            androidScrollToTop.IsVisible = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Called by the client on a general failure; it replaces the whole page content, search
        /// bar and list included, with a message and a retry button.
        /// </summary>
        public void OnApiGeneralError(Api<DestinationRegionResponse> message, DestinationRegionResponse response)
        {
            StackLayout generalErrorLayout = new StackLayout()
            {
                Padding = new Thickness(10, 100, 10, 0),
                VerticalOptions = LayoutOptions.StartAndExpand,
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                MinimumWidthRequest = App.ScreenSize.Width,
                Children = {
                        new AppLabel()
                        {
                            TextColor = Color.FromHex(ColorResources.AccountSummaryText),
                            Text = WesternUnionResources.WUTransactionFailed,
                            HorizontalOptions = LayoutOptions.CenterAndExpand,
                            FontSize = 14,
                            StyleId = "WUTransactionFailedLabel"
                        },
                        new BoxView
                        {
                            HeightRequest = 2
                        }}
            };
            // Built by StyleHelper as a rounded green button; "WUTryAgainButton" is handed to it
            // along with the button label style.
            AppButton tryAgain = StyleHelper.GreenButtonRoundedBorder(WesternUnionResources.WUTransactionTryAgain, "WUTryAgainButton", StyleHelper.ButtonLabel);
            tryAgain.BlockingClicked += TryAgain_Clicked;

            generalErrorLayout.Children.Add(tryAgain);
            this.Content = generalErrorLayout;
        }

        private async void TryAgain_Clicked(object sender, EventArgs e)
        {
            // Repeats the same request as OnAppearing; on success GetCites rebuilds the list in
            // place of the error layout.
            var client = new WesternUnionClient(this);
            await client.ListPlaces(GetCites, stateId, true);
        }
    }
}
