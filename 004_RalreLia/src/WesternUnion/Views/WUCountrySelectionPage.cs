/*
 * Shows a searchable, grouped country list and rebuilds all of its content every time the page
 * appears. The constructor keeps the incoming country string, and the list later uses it to
 * preselect the matching row. Tapping a row raises CountrySelected with that Country, then calls
 * the view model's back-toolbar handler. When NumberOfTransactions is positive, a back-to-top
 * image is laid over the list. The image shows while the first country of the first group is
 * scrolled out of view and hides again when that row returns or the image is tapped.
 */
using Xamarin.Forms;
using RalreLia.WesternUnion.ViewCells;
using RalreLia.WesternUnion.ViewModels;
using RalreLia.CustomRenderers;

namespace RalreLia.WesternUnion.Views
{
    public class WUCountrySelectionPage : ContentPage
    {
        Image androidScrollToTop;
        string country;

        /// <summary>
        /// Typed view of BindingContext: the as-cast yields null if the binding context is ever
        /// replaced with another type, and every member below uses it without a check.
        /// </summary>
        WUCountrySelectionViewModel _vm
        {
            get
            {
                return BindingContext as WUCountrySelectionViewModel;
            }
        }

        public event CountrySelectedEventHandler CountrySelected;
        /// <summary>
        /// Subscribers are notified before the view model's back-toolbar handler runs, and that
        /// handler receives null for both sender and arguments.
        /// </summary>
        protected virtual void OnCountrySelected(CountrySelectedEventArg e)
        {
            if (CountrySelected != null)
                CountrySelected(this, e);

            _vm.BackToolbar_Clicked(null, null);
        }

        public WUCountrySelectionPage(string _country)
        {
            Title = WesternUnionResources.Select;
            BindingContext = new WUCountrySelectionViewModel(Navigation);
            country = _country;
        }

        /// <summary>
        /// This runs on every appearance, so returning to the page replaces Content with a freshly
        /// built layout that has freshly attached handlers.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            BuildPage();
        }

        void BuildPage()
        {
            Content = BuildListView();
        }

        protected RelativeLayout BuildListView()
        {
            ListView listview = BuildHistoryListView();

            SearchBar searchBar = new SearchBar
            {
                Placeholder = WesternUnionResources.SearchbyCountry,
                Style = StyleHelper.SearchInputText,
                AutomationId = AutomationLabelResources.WesternUnion_SelectionPage_SearchByCountry,
            };

            // On Android only, the search bar is stretched horizontally and given a fixed height
            // of 50; other platforms keep the defaults.
            if (Device.RuntimePlatform == "Android")
            {
                searchBar.HorizontalOptions = LayoutOptions.FillAndExpand;
                searchBar.HeightRequest = 50;
            }

            searchBar.SearchButtonPressed += _vm.SearchBar_SearchButtonPressed;
            searchBar.Unfocused += _vm.SearchBar_Unfocused;

            StackLayout headerLayoutStack = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(0),
                Spacing = 0,
                Children =
                {
                    searchBar,
                    NotListedHeader(),
                }
            };

            headerLayoutStack.Children.Add(listview);

            RelativeLayout layout = new RelativeLayout();
            // The header stack is pinned at the origin and sized to the full width and height of
            // the RelativeLayout.
            layout.Children.Add(headerLayoutStack,
                Constraint.Constant(0),
                Constraint.Constant(0),
                Constraint.RelativeToParent((rl) =>
                {
                    return rl.Width;
                }),
                Constraint.RelativeToParent((rl) =>
                {
                    return rl.Height;
                })
            );

            layout.Padding = new Thickness(0, Constants.TabTopSpacing, 0, 0);

            // optional back to top
            if (_vm.NumberOfTransactions > 0)
            {
                androidScrollToTop = new Image
                {
                    Source = Constants.BackToTopImage,
                };

                // Only x and y are constrained, so the image keeps its own size; on a 400 by 800
                // layout its top-left corner sits at (330, 688).
                layout.Children.Add(androidScrollToTop,
                    Constraint.RelativeToParent((rl) =>
                    {
                        return rl.Width * .825;
                    }),
                    Constraint.RelativeToParent((rl) =>
                    {
                        return rl.Height * .86;
                    })
                );

                TapGestureRecognizer tapScrollToTop = new TapGestureRecognizer
                {
                    NumberOfTapsRequired = 1,
                };
                // The tap handler checks NumberOfTransactions again, scrolls the view model's
                // FirstItem to the center with animation, and hides the image.
                tapScrollToTop.Tapped += (sender, e) =>
                {
                    if (_vm.NumberOfTransactions > 0)
                    {
                        listview.ScrollTo(_vm.FirstItem, ScrollToPosition.Center, true);
                        androidScrollToTop.IsVisible = false;
                    }
                };
                androidScrollToTop.GestureRecognizers.Add(tapScrollToTop);

                androidScrollToTop.IsVisible = false;

                listview.ItemDisappearing += ListView_ItemDisappearing;
                listview.ItemAppearing += ListView_ItemAppearing;
            }

            return layout;
        }

        /// <summary>
        /// Builds the gray banner that sits between the search bar and the list: a single label
        /// with 20 units of padding on every side.
        /// </summary>
        private StackLayout NotListedHeader()
        {
            StackLayout slHeader = new StackLayout();

            slHeader.Padding = new Thickness(20);
            slHeader.Spacing = 0;
            slHeader.BackgroundColor = Color.FromHex(ColorResources.MenuBackgroundGray);
            slHeader.Children.Add(
                new AppLabel
                {
                    Text = WesternUnionResources.CountriesNotListed,
                    Style = StyleHelper.CountriesNotListedText,
                }
            );

            return slHeader;
        }

        ListView BuildHistoryListView()
        {
            ListView listview = new ListView
            {
                BackgroundColor = Color.FromHex(ColorResources.VeryLightGrayLine),
                HasUnevenRows = true,
                IsGroupingEnabled = true,
                SeparatorColor = Color.FromHex(ColorResources.VeryLightGrayLine),
                GroupHeaderTemplate = new DataTemplate(typeof(WUCountrySelectionListGroupHeaderCell)),
                ItemTemplate = new DataTemplate(typeof(WUCountrySelectionListViewCell)),
            };

            // Rows come from the view model's GroupedCountries property; each group's Key supplies
            // the short name shown in the list's group index.
            listview.SetBinding(ListView.ItemsSourceProperty, "GroupedCountries");
            listview.GroupShortNameBinding = new Binding("Key");

            // The tapped item is cast straight to Country, so the bound groups must contain
            // Country objects.
            listview.ItemTapped += (object sender, ItemTappedEventArgs e) =>
            {
                OnCountrySelected(new CountrySelectedEventArg((Country)e.Item));
            };

            // set the selected item
            Country sc = _vm.FindCountry(country);
            if (sc != null)
            {
                listview.SelectedItem = sc;
            }

            return listview;
        }

        /// <summary>
        /// Hides the back-to-top image when the first row of the first group scrolls back into
        /// view; the reference comparison with GroupedCountries[0][0] needs a first group with at
        /// least one entry.
        /// </summary>
        void ListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            if (e.Item != null && _vm.NumberOfTransactions > 0)
            {
                if (_vm.GroupedCountries[0][0] == e.Item)
                {
                    // first element
                    if (androidScrollToTop != null)
                    {
                        androidScrollToTop.IsVisible = false;
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors ListView_ItemAppearing: the image is shown once that same first row leaves the
        /// screen.
        /// </summary>
        void ListView_ItemDisappearing(object sender, ItemVisibilityEventArgs e)
        {
            if (e.Item != null && _vm.NumberOfTransactions > 0)
            {
                if (_vm.GroupedCountries[0][0] == e.Item)
                {
                    // first element
                    if (androidScrollToTop != null)
                    {
                        androidScrollToTop.IsVisible = true;
                    }
                }
            }
        }
    }
}
