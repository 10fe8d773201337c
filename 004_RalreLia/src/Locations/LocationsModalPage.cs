/*
 * A modal page that lists branch locations, shows them as pins on a map, and lets the user search
 * by address or by the device's current position. The constructor only sets the title, view model,
 * client and a Close toolbar item. The visible content is built on first appearance by
 * DisplayLocationData and rebuilt whenever the client hands search results to the LocationList
 * callback. Address search, current-position search and pull-to-refresh all set bLoadToViewModel
 * and call client.ListLocations, so that the next rebuild first reloads the view model from
 * SessionCache.Locations. Tapping a row fetches its details and opens a detail page. The map
 * header can be expanded to full screen by swapping Content and restored by putting mainView back.
 */
using System;
using Xamarin.Forms;
using RalreLia.CustomRenderers;
using RalreLia.Services;
using RalreLia.Interfaces;
using Constants = RalreLia.Constants;
using Location = Bank.Online.Org.Location;
using Bank.Online.Org;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms.Maps;
using Bank.Online.Geography;
using Enterprise.Geography;
using Rg.Plugins.Popup.Extensions;
using Enterprise;
using RalreLia.Helpers;

namespace RalreLia.Locations
{
    public class LocationsModalPage : ContentPage
    {
        private AppToolbarItem toolbar;
        private ListView listView;
        /// <summary>
        /// Created with this page; its results come back through the LocationList and
        /// GetLocationDetailData callbacks passed to each call.
        /// </summary>
        private readonly LocationsClient client;
        /// <summary>
        /// The last search request sent. Pull-to-refresh sends it again, so a refresh repeats
        /// whichever address or position search ran last.
        /// </summary>
        private LocationSearchRequest loc;
        /// <summary>
        /// Set on tap before the details request, because GetLocationDetailData reads it when the
        /// response arrives to build the detail page.
        /// </summary>
        private LocationsModel listItemSelected;
        /// <summary>
        /// Read once from App.ScreenSize when the page is created; it sizes the search bar and
        /// every map.
        /// </summary>
        private readonly double parentWidth = App.ScreenSize.Width;
        /// <summary>
        /// Created only when the list's first item isn't IsEmpty, so the visibility handlers check
        /// it for null.
        /// </summary>
        private Image androidScrollToTop;

        SytadorCustomMap _customMap;
        /// <summary>
        /// Raises OnPropertyChanged only when a different instance is assigned; both header
        /// builders replace it with a new map.
        /// </summary>
        SytadorCustomMap customMap
        {
            get => _customMap;

            set
            {
                if (object.Equals(_customMap, value))
                    return;

                _customMap = value;
                OnPropertyChanged(nameof(customMap));
            }
        }
        /// <summary>
        /// Recreated on every DisplayLocationData call; the focus handlers and ResetSeachBar act on
        /// whichever instance is current.
        /// </summary>
        private AppButton useLocation;
        /// <summary>
        /// Set after the first build so that later appearances, such as returning from the detail
        /// page, keep the existing content.
        /// </summary>
        private bool hasAppeared = false;
        /// <summary>
        /// Until a search or refresh sets this, DisplayLocationData builds from the view model as
        /// it is. Once set it stays true, so every later rebuild reloads from
        /// SessionCache.Locations.
        /// </summary>
        private bool bLoadToViewModel = false;
        /// <summary>
        /// When true, the use-location button rebuilds from current data instead of querying. An
        /// address search clears it.
        /// </summary>
        private bool bHasCurrentLocation = false;
        /// <summary>
        /// Holds the search bar whose search is in flight. While it is set, the Unfocused handler
        /// leaves the use-location button alone and LocationList restores it instead.
        /// </summary>
        private SearchBar bResetSearchBar = null;
        private LocationsViewModel vm;
        /// <summary>
        /// Kept so that collapsing the expanded map can put the same list and search row back as
        /// Content.
        /// </summary>
        private StackLayout mainView = null;

        /// <summary>
        /// Builds no visible content; OnAppearing does that the first time the page shows.
        /// </summary>
        public LocationsModalPage()
        {
            Title = AppResources.LocationsMenuAndTitle;
            vm = new LocationsViewModel();
            client = new LocationsClient(this);

            toolbar = new AppToolbarItem() { Text = AppResources.Close, StyleId = "LocationsDone" };
            toolbar.BlockingClicked += Toolbar_Clicked;
            ToolbarItems.Add(toolbar);
        }

        private async void Toolbar_Clicked(object sender, EventArgs e)
        {
            // Closes this page, which was shown modally.
            await Navigation.PopModalAsync();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Later appearances are skipped because search results already rebuild the page
            // through LocationList.
            if (!hasAppeared)
            {
                DisplayLocationData();
            }

        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // GetLocationsPermission sets NoPrivacyScreenApp on every non-Android platform;
            // leaving the page clears it on iOS.
            if (Device.RuntimePlatform == Device.iOS)
            {
                App.NoPrivacyScreenApp = false;
            }
        }

        /// <summary>
        /// Callback for client.ListLocations. Neither argument is read: the page rebuilds from
        /// SessionCache.Locations through DisplayLocationData. Then, if the search came from the
        /// search bar, the button hidden while typing is restored. Clearing bResetSearchBar lets
        /// later Unfocused events restore the button themselves.
        /// </summary>
        internal void LocationList(Api<LocationSearchResponse> message, LocationSearchResponse response)
        {
            DisplayLocationData();
            if (bResetSearchBar != null)
            {
                ResetSeachBar(bResetSearchBar);
            }
            bResetSearchBar = null;
        }

        /// <summary>
        /// Rebuilds the whole page each time: a new search row, use-location button and list
        /// replace the old ones, so text typed in the previous search bar is not carried over. It
        /// also hides the loading page shown by the search and refresh paths.
        /// </summary>
        private void DisplayLocationData()
        {
            if (bLoadToViewModel)
            {
                vm.LoadLoactionsIntoList(SessionCache.Locations);
            }

            DependencyService.Get<ILoadingPageService>().HideLoadingPage();

            StackLayout searchLayout = new StackLayout
            {
                BackgroundColor = Color.FromHex(ColorResources.VeryVeryLightGray),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(0, 0, 10, 0)
            };

            var SearchLocations = new SearchBar()
            {
                Placeholder = LocationsResources.SearchbyAddressorZip,
                Style = StyleHelper.SearchInputText,
                AutomationId = AutomationLabelResources.LocateABranch_SearchTextBox
            };
            SearchLocations.SearchButtonPressed += SearchBar_SearchButtonPressed;
            // While typing, Android disables the button and keeps it in the layout; other
            // platforms hide it. ResetSeachBar checks IsVisible to undo whichever was done.
            SearchLocations.Focused += (sender, e) =>
                                            {
                                                if (Device.RuntimePlatform == Device.Android)
                                                {
                                                    useLocation.IsEnabled = false;
                                                }
                                                else
                                                {
                                                    useLocation.IsVisible = false;
                                                }
                                            };
            // If a text search is pending, the button stays hidden or disabled until LocationList
            // restores it after the results arrive.
            SearchLocations.Unfocused += (sender, e) =>
                                            {   
                                                if (bResetSearchBar == null)
                                                {
                                                    ResetSeachBar(sender as SearchBar);
                                                }
                                            };
            // Sixty percent of the screen width; for example, a 400-unit-wide screen gives a
            // 240-unit search bar.
            SearchLocations.WidthRequest = parentWidth * 0.6;
            if (Device.RuntimePlatform == Device.Android)
            {
                SearchLocations.HorizontalOptions = LayoutOptions.StartAndExpand;
            }
            else
            {
                SearchLocations.HorizontalOptions = LayoutOptions.FillAndExpand;
            }

            useLocation = new AppButton()
            {
                Text = LocationsResources.UseMyLocation,
                TextColor = StyleHelper.ButtonGreen,
                Style = StyleHelper.ActionableLinkButton,
                VerticalOptions = LayoutOptions.Center,
                AutomationId = AutomationLabelResources.LocateABranch_UseMyLocationButton
            };
            if (Device.RuntimePlatform == Device.Android)
            {
                useLocation.HorizontalOptions = LayoutOptions.Start;
            }
            useLocation.BlockingClicked += UseLocation_BlockingClicked;

            searchLayout.Children.Add(SearchLocations);
            searchLayout.Children.Add(useLocation);

            mainView = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Color.White,
                Children =
                {
                    searchLayout,
                    BuildListView()
                }
            };

            Content = mainView;
            hasAppeared = true;

        }

        protected RelativeLayout BuildListView()
        {
            listView = BuildLocationsView();
            // NumberOfTransactions counts the view model's items; with none, the list is hidden.
            listView.IsVisible = vm.NumberOfTransactions > 0;

            RelativeLayout mainList = new RelativeLayout();

            #region ListView
            mainList.Children.Add(listView, Constraint.Constant(0),
                                       Constraint.Constant(0),
                                       Constraint.RelativeToParent(rl => rl.Width),
                                       Constraint.RelativeToParent(rl => rl.Height));

            #endregion

            #region To Top Arrow Image
            // The back-to-top image is added only when there are items and the first one isn't
            // IsEmpty.
            if (vm.NumberOfTransactions > 0 && !vm.LocationsList[0].IsEmpty)
            {
                androidScrollToTop = new Image { Source = Constants.BackToTopImage };
                // Placed at 83% of the layout's width and 72% of its height; in a 400 by 600
                // layout that is x 332, y 432. Null width and height leave the image at its own
                // size.
                mainList.Children.Add(androidScrollToTop,
                                      Constraint.RelativeToParent(rl => rl.Width * .83),
                                      Constraint.RelativeToParent(rl => rl.Height * .72),
                                      null, null);

                var navigateToTop = new TapGestureRecognizer();
                navigateToTop.NumberOfTapsRequired = 1;
                navigateToTop.Tapped += (sender, e) =>
                {
                    if (vm.NumberOfTransactions > 0)
                    {
                        // Scrolls to the first item and hides the arrow, since the top of the list
                        // is now showing.
                        listView.ScrollTo(vm.FirstItem, ScrollToPosition.Center, true);
                        androidScrollToTop.IsVisible = false;
                    }
                };
                androidScrollToTop.GestureRecognizers.Add(navigateToTop);
                // Starts hidden. The two item handlers show it when the first item scrolls out of
                // view and hide it when that item comes back.
                androidScrollToTop.IsVisible = false;
                listView.ItemDisappearing += ListView_ItemDisappearing;
                listView.ItemAppearing += ListView_ItemAppearing;
            }
            #endregion

            listView.Refreshing += ListView_Refreshing;

            return mainList;
        }

        void ListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            // e.Item is typed object, so == here compares references with the first list item.
            if (e.Item != null
                && vm.LocationsList != null
                && vm.LocationsList.Count > 0
                && vm.LocationsList[0] == e.Item
                && androidScrollToTop != null)
            {
                androidScrollToTop.IsVisible = false;
            }
        }

        void ListView_ItemDisappearing(object sender, ItemVisibilityEventArgs e)
        {
            if (e.Item != null
                && vm.LocationsList != null
                && vm.LocationsList.Count > 0
                && vm.LocationsList[0] == e.Item
                && androidScrollToTop != null)
            {
                androidScrollToTop.IsVisible = true;
            }
        }

        /// <summary>
        /// Clears the cached locations and re-sends the last request with the loading page showing.
        /// The result rebuilds the page through LocationList, which replaces this list.
        /// </summary>
        private async void ListView_Refreshing(object sender, EventArgs e)
        {
            SessionCache.ResetLocations();
            DependencyService.Get<ILoadingPageService>().ShowLoadingPage();
            bLoadToViewModel = true;
            await client.ListLocations(LocationList, loc, true);
        }

        private ListView BuildLocationsView()
        {
            // RecycleElement reuses row views while scrolling; LocationsDataTemplateSelector picks
            // each row's template.
            ListView locationsList = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                ItemsSource = vm.LocationsList,
                IsGroupingEnabled = false,
                BackgroundColor = Color.FromHex(ColorResources.VeryVeryLightGray),
                IsPullToRefreshEnabled = true,
                HasUnevenRows = true,
                ItemTemplate = new LocationsDataTemplateSelector()
            };

            // A map header is built only when items exist, since LoadPinsIntoMap reads the first
            // item.
            if (vm.LocationsList.Count > 0)
            {
                locationsList.Header = GetMapHeader();
            }
            else
            {
                locationsList.Header = GetEmptyMapHeader();
            }

            // Clearing SelectedItem leaves no highlight and lets the same row be tapped again.
            // Rows whose item is IsEmpty open nothing.
            locationsList.ItemTapped += async (sender, e) =>
                                            {
                                                listItemSelected = e.Item as LocationsModel;
                                                locationsList.SelectedItem = null;
                                                if (!listItemSelected.IsEmpty)
                                                {
                                                    await client.GetLocationDetails(GetLocationDetailData, listItemSelected.BranchId, true);
                                                }
                                            };

            return locationsList;
        }
        /// <summary>
        /// Callback for GetLocationDetailData. The detail page gets the tapped item, the response,
        /// this page's view model and a reference back to this page. On iOS it is wrapped in a
        /// NavigationPage and shown modally; other platforms push it onto the current navigation
        /// stack.
        /// </summary>
        internal async void GetLocationDetailData(Api<LocationResponse> message, LocationResponse response)
        {
            LocationsDetailModalPage pushModal = new LocationsDetailModalPage(listItemSelected, response, vm);
            pushModal.parent = this;

            if (Device.RuntimePlatform == Device.iOS)
                await Navigation.PushModalAsyncSingle(new NavigationPage(pushModal), true);
            else
                await Navigation.PushAsyncSingle(pushModal, true);
        }

        #region User Location Methods
        /// <summary>
        /// Returns true except on Android API 23 or later when location permission isn't granted,
        /// in which case an alert explains the need first. Android below 23 returns true without
        /// asking. Other platforms return true and set NoPrivacyScreenApp, which OnDisappearing
        /// clears on iOS.
        /// </summary>
        async Task<bool> GetLocationsPermission()
        {
            bool bOkLocations = true;
            if (Device.RuntimePlatform == Device.Android)
            {
                if (Xamarin.Forms.DependencyService.Get<PlatformSpecificInterface>().OSVersion >= 23)
                {
                    bOkLocations = false;
                    if (await EssentialsHelper.CheckAndRequestPermissionAsync(new Xamarin.Essentials.Permissions.LocationWhenInUse()) != PermissionStatus.Granted)
                    {
                        await DisplayAlert(LocationsResources.NeedLocationTitleText, LocationsResources.NeedLocationMessageText, AppResources.OK);
                    }
                    else
                    {
                        bOkLocations = true;
                    }
                }
            }
            else
            {
                App.NoPrivacyScreenApp = true;
            }
            return bOkLocations;
        }
        /// <summary>
        /// Asks for location permission (alerting on denial), then either queries by the current
        /// position or, if bHasCurrentLocation is set, just rebuilds from current data.
        /// </summary>
        private async void UseLocation_BlockingClicked(object sender, EventArgs e)
        {
            await GetLocationsPermission();
            bLoadToViewModel = true;
            if (!bHasCurrentLocation)
            {
                SessionCache.ResetLocations();
                DependencyService.Get<ILoadingPageService>().ShowLoadingPage();
                // Replaces loc, so a later pull-to-refresh repeats this position search.
                loc = new LocationSearchRequest();
                try
                {
                    Xamarin.Essentials.Location location = await Geolocation.GetLocationAsync(new GeolocationRequest()
                    {
                        DesiredAccuracy = GeolocationAccuracy.Medium
                    });
                    // Essentials gives double degrees; GeographicPoint takes decimals.
                    loc.Coordinates = new GeographicPoint(Convert.ToDecimal(location.Latitude), Convert.ToDecimal(location.Longitude));
                
                    // On virtual devices the reported position is replaced with fixed coordinates.
                    if (DeviceInfo.DeviceType == DeviceType.Virtual)
                        {
                            loc.Coordinates.Latitude = 30.1297289m;
                            loc.Coordinates.Longitude = -95.45906579999996m;
                        }
                    // Searches within 50 miles of the point.
                    loc.Distance = new GeographicDistance(50.0m, GeographicUnit.Miles);
                    
                    await client.ListLocations(LocationList, loc, true);
                }
                catch (Exception ex)
                {
                    // Any failure getting the position or sending the request hides the loading
                    // page and shows a generic error instead of the list.
                    DependencyService.Get<ILoadingPageService>().HideLoadingPage();
                    await DisplayAlert(LocationsResources.LocationsError, LocationsResources.LocationsErrorMessage, AppResources.OK);
                }

            }
            else
            {
                // Rebuilds the page from the current data without a new query.
                DisplayLocationData();
            }


        }
        #endregion

        /// <summary>
        /// Used when there are no items. The hidden map is assigned to customMap but not placed in
        /// the returned header, so the list shows an empty header.
        /// </summary>
        private StackLayout GetEmptyMapHeader()
        {
            customMap = new SytadorCustomMap
            {
                MapType = MapType.Street,

                WidthRequest = parentWidth,
                HeightRequest = App.ScreenSize.Height * 0.2,
                IsVisible = false
            };

            StackLayout header = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
            };

            return header;
        }

        /// <summary>
        /// Builds a map 20% of the screen height tall (160 units on an 800-unit screen) with an
        /// expand button overlaid at 5% across and 2.5% down.
        /// </summary>
        private RelativeLayout GetMapHeader()
        {
            StackLayout innerLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
            };

            customMap = new SytadorCustomMap
            {
                MapType = MapType.Street,

                WidthRequest = parentWidth,
                HeightRequest = App.ScreenSize.Height * 0.2
            };

            LoadPinsIntoMap(customMap);

            AppButton expandButton = StyleHelper.ImageButton(Constants.LocationExpandImage, "ExpandMapImageButton");
            expandButton.BlockingClicked += (sender, e) =>
            {
                // Expanding builds a separate full-height map and loads the pins into it again;
                // the small header map is left in mainView.
                SytadorCustomMap largeMap = new SytadorCustomMap
                {
                    MapType = MapType.Street,

                    WidthRequest = parentWidth,
                    HeightRequest = App.ScreenSize.Height
                };

                LoadPinsIntoMap(largeMap);

                RelativeLayout closingMap = new RelativeLayout();

                closingMap.Children.Add(largeMap, Constraint.Constant(0),
                                           Constraint.Constant(0),
                                           Constraint.RelativeToParent(rl => rl.Width),
                                           Constraint.Constant(largeMap.HeightRequest));

                AppButton unExpandButton = StyleHelper.ImageButton(Constants.LocationUnExpandImage, "UnExpandMapImageButton");
                // Restores the navigation bar and puts back the same mainView instance, so the
                // list, search text and scroll position are as they were.
                unExpandButton.BlockingClicked += (senderx, ex) =>
                {
                    NavigationPage.SetHasNavigationBar(this, true);
                    Content = mainView;
                };

                closingMap.Children.Add(unExpandButton,
                                        Constraint.RelativeToParent(rl => rl.Width * .05),
                                        Constraint.RelativeToParent(rl => rl.Height * .025),
                                        null, null);

                // The navigation bar is hidden so the full-screen map fills the page.
                NavigationPage.SetHasNavigationBar(this, false);
                Content = closingMap;
            };

            innerLayout.Children.Add(customMap);

            // The map's slot is sized by constants taken from its requested width and height when
            // the header is built.
            RelativeLayout layout = new RelativeLayout
            {
                Children =
                {
                    { innerLayout, Constraint.Constant(0),
                        Constraint.Constant(0),
                        Constraint.Constant(customMap.WidthRequest),
                        Constraint.Constant(customMap.HeightRequest) },
                    { expandButton,
                        Constraint.RelativeToParent(rl => rl.Width * .05),
                        Constraint.RelativeToParent(rl => rl.Height * .025),
                        null, null }
                }
            };

            return layout;
        }

        /// <summary>
        /// Needs at least one item in LocationsList, since it indexes the first; if that item is
        /// IsEmpty, no pins are added and the map is not moved.
        /// </summary>
        private void LoadPinsIntoMap(SytadorCustomMap map)
        {
            if (!vm.LocationsList[0].IsEmpty)
            {
                // Here loc is the loop item, which hides the page's loc field.
                foreach (var loc in vm.LocationsList)
                {
                    // Each pin carries the branch id, and its inner Pin goes into both CustomPins
                    // and Pins. Its address reads as line, city and state, then zip, separated by
                    // commas.
                    var pin = new SytadorCustomPin
                    {
                        Pin = new Pin
                        {
                            Type = PinType.Place,
                            Position = new Position(loc.DblLatitude, loc.DblLongitude),
                            Label = loc.TitleLine,
                            Address = string.Format("{0}, {1} {2}, {3}", loc.AddressLine, loc.CityLine, loc.StateLine, loc.ZipLine)
                        },
                        Id = loc.BranchId
                    };
                    map.CustomPins.Add(pin);
                    map.Pins.Add(pin.Pin);
                }
                // Centers the map on the first location with a five-mile radius.
                map.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(vm.LocationsList[0].DblLatitude, vm.LocationsList[0].DblLongitude), Distance.FromMiles(5)));
            }
        }

        /// <summary>
        /// Blank or whitespace-only text sends nothing.
        /// </summary>
        private async void SearchBar_SearchButtonPressed(object sender, EventArgs e)
        {
            await GetLocationsPermission();
            SearchBar searchBar = (SearchBar)sender;
            // Saved only when a search is sent, so a blank search leaves the Unfocused handler to
            // restore the button.
            if (!string.IsNullOrWhiteSpace(searchBar.Text))
            {
                bResetSearchBar = searchBar;
                bLoadToViewModel = true;
                // Clearing this means the next use-location press queries by position again
                // instead of only rebuilding.
                bHasCurrentLocation = false;
                loc = new LocationSearchRequest();
                loc.Address = new MapAddress();
                // The whole search text goes in as one address line, searched within 50 miles.
                loc.Address.Lines.Add(searchBar.Text);
                loc.Distance = new GeographicDistance(50.0m, GeographicUnit.Miles);
                
                await client.ListLocations(LocationList, loc, true);
            }
        }

        /// <summary>
        /// Undoes the Focused handler: if the button was hidden (non-Android) it is shown again,
        /// otherwise it is re-enabled. A null search bar, such as when the Unfocused sender isn't a
        /// SearchBar, changes nothing.
        /// </summary>
        private void ResetSeachBar(SearchBar searchBar)
        {
            if (searchBar != null)
            {
                if (!useLocation.IsVisible)
                {
                   useLocation.IsVisible = true;
                }
                else
                {
                    useLocation.IsEnabled = true;
                }
            }
        }
    }
}
