/*
 * Page that lets the user pick a country dialing code from an alphabetically grouped, searchable
 * list. The constructor wraps the supplied codes in a CountryDialingCodeSelectionViewModel and
 * sets it as the BindingContext. Each OnAppearing rebuilds the whole content: a search bar wired
 * to the view model's handlers, a grouped ListView bound to CountryDialingCodeList and, when at
 * least one group exists, a floating back-to-top image. Tapping a row raises CountryCodeSelected
 * with the chosen DialingCountry and then pops the page, so subscribers must attach before the
 * user taps.
 */
using System;
using Bank.Online.Geography;
using Core.Contacts.vNext;
using Xamarin.Forms;
using RalreLia.CustomRenderers;

namespace RalreLia.Authentication.ContactInformation
{
    /// <summary>
    /// Event data holding the tapped row; it is null if the tapped item was not a DialingCountry.
    /// </summary>
    public class CountryCodeSelectedEventArg : EventArgs
    {
        public CountryCodeSelectedEventArg(DialingCountry selectedCountryCode)
        {
            SelectedCountryCode = selectedCountryCode;
        }

        public DialingCountry SelectedCountryCode { get; set; }
    }

    public class CountryCodeSelectionPage : ContentPage
    {
        
        /// <summary>
        /// Country name used to preselect a row. The view model's FindCountry matches it exactly
        /// against DialingCountry.Name.
        /// </summary>
        private string country = "";
        /// <summary>
        /// Created only when the list has groups at build time; the visibility handlers check it
        /// for null.
        /// </summary>
        private Image androidScrollToTop = null;

        public event CountryCodeSelectedEventHandler CountryCodeSelected;
        /// <summary>
        /// Handlers run before the page is popped, and the pop is neither animated nor awaited.
        /// </summary>
        protected virtual void OnCountryCodeSelected(CountryCodeSelectedEventArg e)
        {
            CountryCodeSelected?.Invoke(this, e);
            Navigation.PopAsync(false);
        }

        /// <summary>
        /// Casts BindingContext on every read, so it returns null if the context is replaced with
        /// another type.
        /// </summary>
        CountryDialingCodeSelectionViewModel _vm
        {
            get { return BindingContext as CountryDialingCodeSelectionViewModel; }
        }

        public CountryCodeSelectionPage(ICountryDialingCodeCollection _CountryDialingCodes, string _country)
        {
            Title = PreferencesResources.PhoneText;
            country = _country;
            BindingContext = new CountryDialingCodeSelectionViewModel(_CountryDialingCodes);
        }

        /// <summary>
        /// Content is rebuilt on every appearance, so new views replace the old ones while the same
        /// view model and its current list are kept.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            BuildPage();
        }

        private void BuildPage()
        {
            this.Content = BuildListView();
        }

        protected RelativeLayout BuildListView()
        {
            var listview = BuildHistoryListView();
            var searchBar = new SearchBar()
            {
                Placeholder = WesternUnionResources.SearchbyCountry,
                Style = StyleHelper.SearchInputText
            };

            if (Device.RuntimePlatform == Device.Android)
            {
                searchBar.HorizontalOptions = LayoutOptions.FillAndExpand;
                // Android gets full width and an explicit 50-unit height; other platforms keep the
                // SearchBar defaults.
                searchBar.HeightRequest = 50;
            }

            // Both handlers live on the view model: searching filters the list, and losing focus
            // with empty text restores the full list.
            searchBar.SearchButtonPressed += _vm.SearchBar_SearchButtonPressed;
            searchBar.Unfocused += _vm.SearchBar_Unfocused;

            var searchStack = new StackLayout()
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(0),
                Spacing = 0
            };

            searchStack.Children.Add(searchBar);
            searchStack.Children.Add(listview);

            var layout = new RelativeLayout();
            layout.Children.Add(
                searchStack,
                xConstraint: Constraint.Constant(0),
                 yConstraint: Constraint.Constant(0),
                 widthConstraint: Constraint.RelativeToParent(rl => rl.Width),
                 heightConstraint: Constraint.RelativeToParent(rl => rl.Height));

            layout.Padding = new Thickness(0, Constants.TabTopSpacing, 0, 0);

            // NumberOfTransactions counts letter groups, not countries, so the image is created
            // whenever at least one group exists when the page is built.
            if (_vm.NumberOfTransactions > 0)
            {
                androidScrollToTop = new Image() { Source = Constants.BackToTopImage };
                // Positioned at 82.5% of the width and 86% of the height; in a 400×800 layout that
                // is (330, 688), near the lower right corner.
                layout.Children.Add(
                    androidScrollToTop,
                    xConstraint: Constraint.RelativeToParent(rl => rl.Width * .825),
                    yConstraint: Constraint.RelativeToParent(rl => rl.Height * .860)
                    );

                var scrollToTopGesture = new TapGestureRecognizer
                {
                    NumberOfTapsRequired = 1
                };
                // Scrolls the view model's FirstItem to the centre with animation and hides the
                // image. The image shows again only after the first row scrolls out of view.
                scrollToTopGesture.Tapped += (sender, e) =>
                {
                    if (_vm.NumberOfTransactions > 0)
                    {
                        listview.ScrollTo(_vm.FirstItem, ScrollToPosition.Center, true);
                        androidScrollToTop.IsVisible = false;
                    }
                };

                androidScrollToTop.GestureRecognizers.Add(scrollToTopGesture);
                // Starts hidden; ListView_ItemDisappearing shows it once the first row leaves the
                // screen.
                androidScrollToTop.IsVisible = false;
                listview.ItemDisappearing += ListView_ItemDisappearing;
                listview.ItemAppearing += ListView_ItemAppearing;
            }

            return layout;
        }

        private ListView BuildHistoryListView()
        {
            var list = new ListView()
            {
                BackgroundColor = Color.FromHex(ColorResources.VeryLightGrayLine),
                HasUnevenRows = true,
                IsGroupingEnabled = true,
                SeparatorColor = Color.FromHex(ColorResources.VeryLightGrayLine),
                GroupHeaderTemplate = new DataTemplate(typeof(DialingCountryCodeSelectionListGroupHeaderCell)),
                ItemTemplate = new DataTemplate(typeof(CountryDialingCodeSelectionListViewCell))
            };

            // Bound by property name, so the list refreshes when a search replaces the collection.
            // GroupShortNameBinding supplies each group's letter for the index.
            list.SetBinding(ItemsView<Cell>.ItemsSourceProperty, "CountryDialingCodeList");
            list.GroupShortNameBinding = new Binding("Key");

            list.ItemTapped += (sender, e) =>
            {
                OnCountryCodeSelected( new CountryCodeSelectedEventArg(e.Item as DialingCountry));
            };

            // A case or spelling difference in the passed name leaves nothing selected.
            var sc = _vm.FindCountry(country);
            if (sc != null)
            {
                list.SelectedItem = sc;
            }

            return list;
        }

        private void ListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            if (e.Item != null)
            {
                // Compared by reference with the first row of the first group, so after a search
                // this tracks the first row of the filtered list.
                if (_vm.NumberOfTransactions > 0 && _vm.CountryDialingCodeList[0][0] == e.Item)
                {
                    if (androidScrollToTop != null)
                    {
                        androidScrollToTop.IsVisible = false;
                    }
                }
            }
        }

        private void ListView_ItemDisappearing(object sender, ItemVisibilityEventArgs e)
        {
            if (e.Item != null)
            {
                if (_vm.NumberOfTransactions > 0 && _vm.CountryDialingCodeList[0][0] == e.Item)
                {
                    if (androidScrollToTop != null)
                    {
                        androidScrollToTop.IsVisible = true;
                    }
                }
            }
        }
    }
}
