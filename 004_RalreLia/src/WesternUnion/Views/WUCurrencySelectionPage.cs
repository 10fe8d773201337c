/*
 * Defines the event data for a chosen Currency and a page that lists currencies in groups with
 * pull-to-refresh. The page builds its content on every appearance and again on each refresh,
 * binding the list to GroupedCurrencies and preselecting the row that FindCurrency returns for the
 * constructor's Currency. A tap raises CurrencySelected and then calls the view model's
 * back-toolbar handler. A back-to-top overlay exists only when NumberOfTransactions is positive.
 */
using System;
using Xamarin.Forms;
using RalreLia.WesternUnion.ViewCells;
using RalreLia.WesternUnion.ViewModels;
using Xamarin.Forms.Xaml;

namespace RalreLia.WesternUnion.Views
{
    /// <summary>
    /// Holds the tapped Currency; because the property is settable, a handler can replace it for
    /// subscribers that run later.
    /// </summary>
    public class CurrencySelectedEventArg : EventArgs
    {
        public CurrencySelectedEventArg(Currency currency)
        {
            CurrencySelected = currency;
        }

        public Currency CurrencySelected { get; set; }
    }


    public class WUCurrencySelectionPage : ContentPage
    {
        Image androidScrollToTop;
        Currency currency;

        WUCurrencySelectionViewModel _vm
        {
            get
            {
                return BindingContext as WUCurrencySelectionViewModel;
            }
        }

        public event CurrencySelectedEventHandler CurrencySelected;
        /// <summary>
        /// Notifies subscribers first, then calls the view model's back-toolbar handler with null
        /// sender and arguments.
        /// </summary>
        protected virtual void OnCurrencySelected(CurrencySelectedEventArg e)
        {
            if (CurrencySelected != null)
                CurrencySelected(this, e);

            _vm.BackToolbar_Clicked(null, null);
        }

        public WUCurrencySelectionPage(Currency _currency)
        {
            Title = WesternUnionResources.SelectCurrencyTitle;
            // The currency is stored here but read only when the list is built on appearance.
            currency = _currency;
            BindingContext = new WUCurrencySelectionViewModel(Navigation);
        }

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

            // There is no header here: the list itself fills the RelativeLayout from the origin.
            RelativeLayout layout = new RelativeLayout();
            layout.Children.Add(listview,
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

                // The image is placed at 83% of the width and 72% of the height, for example (332,
                // 576) on a 400 by 800 layout, and keeps its own size.
                layout.Children.Add(androidScrollToTop,
                    Constraint.RelativeToParent((rl) =>
                    {
                        return rl.Width * .83;
                    }),
                    Constraint.RelativeToParent((rl) =>
                    {
                        return rl.Height * .72;
                    })
                );

                TapGestureRecognizer tapScrollToTop = new TapGestureRecognizer
                {
                    NumberOfTapsRequired = 1,
                };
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

            // Pull-to-refresh rebuilds the whole page, and the new ListView replaces the one that
            // raised the event.
            listview.Refreshing += ListView_Refreshing;

            return layout;
        }

        ListView BuildHistoryListView()
        {
            // RecycleElement reuses cell instances as rows scroll, so the cell type must update
            // itself from its binding context rather than in its constructor.
            ListView listview = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                BackgroundColor = Color.FromHex(ColorResources.VeryVeryLightGray),
                IsPullToRefreshEnabled = true,
                HasUnevenRows = true,
                IsGroupingEnabled = true,
                SeparatorColor = Color.FromHex(ColorResources.VeryLightGrayLine),
                GroupHeaderTemplate = new DataTemplate(typeof(WUCountrySelectionListGroupHeaderCell)),
                ItemTemplate = new DataTemplate(typeof(WUCurrencySelectionListViewCell)),
            };

            // Groups come from GroupedCurrencies and are drawn with the same group header cell
            // that the country list uses.
            listview.SetBinding(ListView.ItemsSourceProperty, "GroupedCurrencies");

            listview.ItemTapped += (object sender, ItemTappedEventArgs e) =>
            {
                OnCurrencySelected(new CurrencySelectedEventArg((Currency)e.Item));
            };

            // set the selected item
            var sc = _vm.FindCurrency(currency);
            // If FindCurrency returns null, no row is selected.
            if (sc != null)
            {
                listview.SelectedItem = sc;
            }

            return listview;
        }

        void ListView_Refreshing(object sender, EventArgs e)
        {
            BuildPage();
        }

        /// <summary>
        /// Compares by reference with GroupedCurrencies[0][0], so it needs a first group with at
        /// least one entry, and hides the image once that row is visible again.
        /// </summary>
        void ListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            if (e.Item != null && _vm.NumberOfTransactions > 0)
            {
                if (_vm.GroupedCurrencies[0][0] == e.Item)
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
        /// Shows the image when that first currency row leaves the screen.
        /// </summary>
        void ListView_ItemDisappearing(object sender, ItemVisibilityEventArgs e)
        {
            if (e.Item != null && _vm.NumberOfTransactions > 0)
            {
                if (_vm.GroupedCurrencies[0][0] == e.Item)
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
