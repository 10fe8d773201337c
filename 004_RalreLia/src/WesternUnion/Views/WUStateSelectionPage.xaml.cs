/*
 * A page that lets the user pick a state or sub-region of a given country. Each time the page
 * appears, it asks WesternUnionClient for the regions of countryId and passes itself as the error
 * handler. A successful response reaches GetStates, which loads the view model and rebuilds the
 * content as a searchable, grouped list. A failed request reaches OnApiGeneralError, which
 * replaces the content with a message and a try-again button that repeats the same request.
 * Tapping a row raises StateSelected with that item and then navigates back.
 */
using Bank.Online.WesternUnion;
using System;
using RalreLia.Controls;
using RalreLia.CustomRenderers;
using RalreLia.Services;
using RalreLia.WesternUnion.ViewCells;
using RalreLia.WesternUnion.ViewModels;
using RalreLia.WesternUnion.Views;
using Xamarin.Forms;

namespace RalreLia.WesternUnion.Views
{
    public class WUStateSelectionPage : ContentPage, IApiGeneralError<DestinationRegionResponse>
    {

        #region Private Properties
        private Image androidScrollToTop;
        private string state;
        private string countryId;
        /// <summary>
        /// Read from BindingContext on every use. It is null if BindingContext is replaced with an
        /// object of another type.
        /// </summary>
        private WUStateSelectionViewModel _vm
        {
            get => BindingContext as WUStateSelectionViewModel;
        }
        #endregion

        public event StateSelectedEventHandler StateSelected;

        #region Event Handlers
        /// <summary>
        /// Subscribers get the selection while this page is still on the stack. Back navigation is
        /// only requested afterwards, through the view model.
        /// </summary>
        protected virtual void OnStateSelected(StateSelectedEventArg e)
        {
            if (StateSelected != null)
            {
                StateSelected(this, e);
            }
            _vm.BackToolbar_Clicked(null, null);
        }
        #endregion

        /// <summary>
        /// _state is kept so that a matching row can be preselected when the list is built.
        /// _countryId selects which country's regions are requested.
        /// </summary>
        public WUStateSelectionPage(string _state, string _countryId)
        {
            Title = WesternUnionResources.Select;
            // The view model receives this page's own Navigation, so its back action pops this
            // page.
            BindingContext = new WUStateSelectionViewModel(Navigation);
            state = _state;
            countryId = _countryId;
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            var c = new WesternUnionClient(this);
            // The request is repeated on every appearance, and the page content is only replaced
            // once a response arrives.
            await c.ListSubRegions(GetStates, countryId, true);
        }

        /// <summary>
        /// Callback for a successful region request. The view model is loaded before the page is
        /// built, because the list binds to GroupedStates and the scroll button depends on
        /// NumberOfTransactions.
        /// </summary>
        internal void GetStates(Api<DestinationRegionResponse> message, DestinationRegionResponse response)
        {
            _vm.LoadStates(response);
            BuildPage();
        }

        #region Build Page
        private void BuildPage()
        {
            Content = BuildListView();
        }

        /// <summary>
        /// Places the search bar above the list in a stack that fills a relative layout. It adds a
        /// floating scroll-to-top image only when the view model reports at least one transaction.
        /// </summary>
        protected RelativeLayout BuildListView()
        {
            ListView listview = BuildHistoryListView();

            SearchBar searchbar = new SearchBar
            {
                Placeholder = WesternUnionResources.SearchbyState,
                Style = StyleHelper.SearchInputText,
                AutomationId = AutomationLabelResources.WesternUnion_SelectionPage_SearchByState,
            };

            if (Device.RuntimePlatform == Device.Android)
            {
                searchbar.HorizontalOptions = LayoutOptions.FillAndExpand;
                // On Android the search bar is stretched horizontally and given a fixed height of
                // 50.
                searchbar.HeightRequest = 50;
            }

            // Search events go straight to the view model, so filtering happens there and reaches
            // the list through the GroupedStates binding.
            searchbar.SearchButtonPressed += _vm.SearchBar_SearchButtonPressed;
            searchbar.Unfocused += _vm.SearchBar_Unfocused;

            StackLayout stack_searchbar = new StackLayout()
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(0),
                Spacing = 0
            };

            stack_searchbar.Children.Add(searchbar);
            stack_searchbar.Children.Add(listview);

            RelativeLayout layout = new RelativeLayout();
            layout.Children.Add(stack_searchbar,
                Constraint.Constant(0),
                Constraint.Constant(0),
                Constraint.RelativeToParent(rl => rl.Width),
                Constraint.RelativeToParent(rl => rl.Height)
            );

            layout.Padding = new Thickness(0, Constants.TabTopSpacing, 0, 0);

            if (_vm.NumberOfTransactions > 0)
            {
                androidScrollToTop = new Image();
                androidScrollToTop.Source = Constants.BackToTopImage;

                // The image is anchored at 82.6% of the parent's width and 86% of its height, so
                // it floats near the lower right corner above the list.
                layout.Children.Add(androidScrollToTop,
                    Constraint.RelativeToParent(rl => rl.Width * .826),
                    Constraint.RelativeToParent(rl => rl.Height * .860));

                var tapGestureRecognizer = new TapGestureRecognizer();
                tapGestureRecognizer.NumberOfTapsRequired = 1;
                tapGestureRecognizer.Tapped += (sender, e) =>
                {
                    if (_vm.NumberOfTransactions > 0)
                    {
                        // Scrolls to the view model's FirstItem, centred and animated, then hides
                        // the button until the top row scrolls away again.
                        listview.ScrollTo(_vm.FirstItem, ScrollToPosition.Center, true);
                        androidScrollToTop.IsVisible = false;
                    }
                };
                androidScrollToTop.GestureRecognizers.Add(tapGestureRecognizer);
                // The button starts hidden and only becomes visible through
                // ListView_ItemDisappearing.
                androidScrollToTop.IsVisible = false;
                listview.ItemDisappearing += ListView_ItemDisappearing;
                listview.ItemAppearing += ListView_ItemAppearing;
            }

            return layout;
        }

        private ListView BuildHistoryListView()
        {
            // Element recycling reuses cells while scrolling. Grouping with "Key" as the short
            // name supplies the group index labels.
            ListView listView = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                BackgroundColor = Color.FromHex(ColorResources.VeryVeryLightGray),
                HasUnevenRows = true,
                IsGroupingEnabled = true,
                SeparatorColor = Color.FromHex(ColorResources.VeryLightGrayLine)
            };

            listView.GroupHeaderTemplate = new DataTemplate(typeof(WUCountrySelectionListGroupHeaderCell));
            listView.ItemTemplate = new DataTemplate(typeof(WUCountrySelectionListViewCell));
            listView.SetBinding(ListView.ItemsSourceProperty, "GroupedStates");
            listView.GroupShortNameBinding = new Binding("Key");
            listView.ItemTapped += (sender, e) =>
            {
                // Each tapped item is cast to States, so GroupedStates must contain only States
                // items.
                OnStateSelected(new StateSelectedEventArg((States)e.Item));
            };

            // Preselects the row that matches the state passed to the constructor. If FindState
            // returns null, no row is selected.
            var existingState = _vm.FindState(state);
            if (existingState != null)
                listView.SelectedItem = existingState;

            return listView;
        }

        private void ListView_Refreshing(object sender, EventArgs e)
        {
            BuildPage();
        }

        private void ListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            // Compares the item against the first row of the first group. When that row comes back
            // into view, the scroll button is hidden.
            if (e.Item != null && _vm.NumberOfTransactions > 0 && _vm.GroupedStates[0][0] == e.Item)
            {
                if (androidScrollToTop != null)
                {
                    androidScrollToTop.IsVisible = false;
                }
            }
        }

        private void ListView_ItemDisappearing(object sender, ItemVisibilityEventArgs e)
        {
            // When the first row of the first group scrolls out of view, the button is shown.
            // Together with ListView_ItemAppearing, this keeps the button visible only while the
            // list is away from the top.
            if (e.Item != null && _vm.NumberOfTransactions > 0 && _vm.GroupedStates[0][0] == e.Item)
            {
                if (androidScrollToTop != null)
                {
                    androidScrollToTop.IsVisible = true;
                }
            }
        }
        #endregion

        #region Error Handling
        /// <summary>
        /// Replaces the whole page content with a failure message, a 2-unit spacer and a try-again
        /// button. A later successful retry replaces this layout again through GetStates and
        /// BuildPage.
        /// </summary>
        public void OnApiGeneralError(Api<DestinationRegionResponse> message, DestinationRegionResponse response)
        {

            StackLayout stack = new StackLayout
            {
                Padding = new Thickness(10, 100, 10, 0),
                VerticalOptions = LayoutOptions.StartAndExpand,
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                MinimumWidthRequest = App.ScreenSize.Width
            };

            AppLabel messageLabel = new AppLabel()
            {
                TextColor = Color.FromHex(ColorResources.AccountSummaryText),
                Text = WesternUnionResources.WUTransactionFailed,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 14,
                StyleId = "WUTransactionFailedLabel"
            };

            AppButton button = StyleHelper.GreenButtonRoundedBorder(WesternUnionResources.WUTransactionTryAgain, "WUTryAgainButton", StyleHelper.ButtonLabel, null);
            button.BlockingClicked += TryAgain_Clicked;

            stack.Children.Add(messageLabel);
            stack.Children.Add(new BoxView()
            {
                HeightRequest = 2
            });
            stack.Children.Add(button);

            Content = stack;
        }

        /// <summary>
        /// Repeats the same request as OnAppearing with the same callback and country, so success
        /// rebuilds the list in place.
        /// </summary>
        private async void TryAgain_Clicked(object sender, EventArgs e)
        {
            var c = new WesternUnionClient(this);
            await c.ListSubRegions(GetStates, countryId, true);
        }
        #endregion
    }
}
