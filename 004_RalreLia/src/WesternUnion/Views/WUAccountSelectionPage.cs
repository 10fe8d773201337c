/*
 * Shows a list of accounts, lets the user tap one and raises AccountSelected with the account the
 * view model then holds. The page creates its own WUAccountSelectionViewModel from the
 * AccountsCollection it is given, and the list binds to that view model's AccountList. A tap goes
 * first to the view model's TransferList_ItemTapped and, after a 200 ms pause, to
 * OnAccountSelected, which notifies subscribers and then calls the view model's
 * BackToolbar_Clicked. When the view model reports items, a floating back-to-top image appears
 * once the first account scrolls out of view, and tapping it scrolls back to the view model's
 * FirstItem.
 */
using System;
using System.Threading.Tasks;
using Bank.Online.WesternUnion;
using RalreLia.Config;
using RalreLia.CustomRenderers;
using RalreLia.WesternUnion.ViewCells;
using RalreLia.WesternUnion.ViewModels;
using Xamarin.Forms;
using System;
using RalreLia.Services;
using RalreLia.WesternUnion.Views;
using Core;

namespace RalreLia.WesternUnion.Views
{
    /// <summary>
    /// Carries the account the user picked; the constructor stores it unchanged in SelectedAccount.
    /// </summary>
    public class AccountSelectedEventArg : EventArgs
    {
        public AccountSelectedEventArg(Accounts selectedAccount)
        {
            SelectedAccount = selectedAccount;
        }

        public Accounts SelectedAccount { get; set; }
    }

    public class WUAccountSelectionPage : ContentPage
    {
        /// <summary>
        /// Stays null until a build finds items, which is why the visibility handlers check it
        /// before use.
        /// </summary>
        Image androidScrollToTop = null;

        /// <summary>
        /// Resolved on each access through an "as" cast, so it is null if BindingContext holds any
        /// other type, and every member call through it would then throw.
        /// </summary>
        WUAccountSelectionViewModel _vm => BindingContext as WUAccountSelectionViewModel;

        public event AccountSelectedEventHandler AccountSelected;

        /// <summary>
        /// Subscribers are invoked first; BackToolbar_Clicked runs afterwards with null sender and
        /// arguments even when nobody subscribed.
        /// </summary>
        protected virtual void OnAccountSelected(AccountSelectedEventArg e)
        {
            if (AccountSelected != null)
            {
                AccountSelected(this, e);
            }

            _vm.BackToolbar_Clicked(null, null);
        }

        public WUAccountSelectionPage(AccountsCollection accounts, String _title)
        {
            Title = _title;
            BindingContext = new WUAccountSelectionViewModel(Navigation, accounts);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, so returning to the page discards the old Content and
            // builds a new list, back-to-top image and handlers.
            BuildPage();
        }

        void BuildPage()
        {
            this.Content = BuildListView();
        }

        protected RelativeLayout BuildListView()
        {
            var listview = BuildHistoryListView();

            var page = new RelativeLayout();
            page.Children.Add(listview,
                                Constraint.Constant(0),
                                Constraint.Constant(0),
                                Constraint.RelativeToParent((rl) => { return rl.Width; }),
                                Constraint.RelativeToParent((rl) => { return rl.Height; }));
            page.Padding = new Thickness(0, Constants.TabTopSpacing, 0, 0);
            if (_vm.NumberOfTransactions > 0)
            {

                androidScrollToTop = new Image { Source = Constants.BackToTopImage };
                // Only x and y are constrained, so the image keeps its natural size; on a 400 by
                // 800 parent its corner sits at x 332, y 576.
                page.Children.Add(androidScrollToTop, Constraint.RelativeToParent((rl) => { return rl.Width * 0.83; }),
                                              Constraint.RelativeToParent((rl) => { return rl.Height * 0.72; }));

                var tap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                tap.Tapped += (sender, e) => {
                    if (_vm.NumberOfTransactions > 0)
                    {
                        listview.ScrollTo(_vm.FirstItem, ScrollToPosition.Start, true);
                        this.androidScrollToTop.IsVisible = false;

                    }
                };
                this.androidScrollToTop.GestureRecognizers.Add(tap);
                // Starts hidden and is shown only after the first account has left the screen.
                androidScrollToTop.IsVisible = false;

                listview.ItemDisappearing += ListView_ItemDisappearing;
                listview.ItemAppearing += ListView_ItemAppearing;
            }
            // Pull-to-refresh rebuilds the whole page, so this list view is replaced by a new one
            // rather than refreshed in place.
            listview.Refreshing += ListView_Refreshing;
            return page;
        }

        ListView BuildHistoryListView()
        {
            var listview = new ListView(ListViewCachingStrategy.RecycleElement) { IsPullToRefreshEnabled = true };
            listview.BackgroundColor = Color.FromHex(ColorResources.VeryVeryLightGray);
            listview.HasUnevenRows = true;
            listview.SeparatorColor = Color.FromHex(ColorResources.VeryLightGrayLine);
            listview.ItemTemplate = new DataTemplate(typeof(WUAccountSelectionListViewCell));

            listview.SetBinding(ListView.ItemsSourceProperty, "AccountList");

            listview.ItemTapped += async (sender, e) =>
            {
                // The view model handles the tap first; the event then reads SelectedAccount after
                // the delay, so it carries whatever that property holds at that moment.
                _vm.TransferList_ItemTapped(sender, e);

                await Task.Delay(200);

                OnAccountSelected(new AccountSelectedEventArg(_vm.SelectedAccount));
            };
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
                if (_vm.NumberOfTransactions > 0)
                {
                    // e.Item is typed as object, so == compares references with the first entry of
                    // the bound list.
                    if (_vm.AccountList[0] == e.Item)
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
                if (_vm.NumberOfTransactions > 0)
                {
                    if (_vm.AccountList[0] == e.Item)
                    {
                        if (androidScrollToTop != null)
                        {
                            // Mirrors ItemAppearing: the image shows once the first account
                            // scrolls out of view.
                            androidScrollToTop.IsVisible = true;
                        }
                    }
                }
            }
        }
    }
}
