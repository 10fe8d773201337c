/*
 * Shows a list of addresses under a header label, lets the user tap one and raises AddressSelected
 * with the address the view model then holds. The page creates its own WUAddressSelectionViewModel
 * from the AddressesCollection it is given. The list binds to AddressList, and the header's text
 * binds to SendReceiverAddressText. A tap goes first to the view model's TransferList_ItemTapped
 * and, after a 200 ms pause, to OnAddressSelected, which notifies subscribers and then calls the
 * view model's BackToolbar_Clicked. When the view model reports items, a floating back-to-top
 * image appears once the first address scrolls away, and tapping it scrolls back to FirstItem.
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

namespace RalreLia.WesternUnion.Views
{
    /// <summary>
    /// Carries the address the user picked; the constructor stores it unchanged in SelectedAddress.
    /// </summary>
    public class AddressSelectedEventArg : EventArgs
    {
        public AddressSelectedEventArg(Addresses selectedAddress)
        {
            SelectedAddress = selectedAddress;
        }

        public Addresses SelectedAddress { get; set; }
    }

    public class WUAddressSelectionPage : ContentPage
    {
        /// <summary>
        /// Stays null until a build finds items, so the visibility handlers guard against null.
        /// </summary>
        Image androidScrollToTop = null;

        /// <summary>
        /// Resolved through an "as" cast on each access, so it is null when BindingContext holds
        /// another type, and calls through it would then throw.
        /// </summary>
        WUAddressSelectionViewModel _vm => BindingContext as WUAddressSelectionViewModel;

        public event AddressSelectedEventHandler AddressSelected;

        /// <summary>
        /// Subscribers are invoked first; BackToolbar_Clicked then runs with null sender and
        /// arguments whether or not anyone subscribed.
        /// </summary>
        protected virtual void OnAddressSelected(AddressSelectedEventArg e)
        {
            if (AddressSelected != null)
            {
                AddressSelected(this, e);
            }

            _vm.BackToolbar_Clicked(null, null);
        }

        public WUAddressSelectionPage(AddressesCollection addresses, String _title)
        {
            Title = _title;
            // The view model receives this page's Navigation and the addresses; the bindings built
            // later resolve against it through the inherited BindingContext.
            BindingContext = new WUAddressSelectionViewModel(Navigation, addresses);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, so the header, list and back-to-top image are rebuilt from
            // scratch each time.
            BuildPage();
        }

        void BuildPage()
        {
            this.Content = BuildListView();
        }

        protected RelativeLayout BuildListView()
        {
            var listview = BuildHistoryListView();
            

            // Vertical stack with the header block first and the list appended after it, so the
            // list fills the space below the header.
            StackLayout infoAndSpace = new StackLayout()
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(0),
                Spacing = 0,
                Children = {

                    new StackLayout()
                    {
                        BackgroundColor = Color.FromHex(ColorResources.VeryLightGrayBackground),
                        Padding = new Thickness(20, 20, 20, 10),
                        Children =
                        {
                             new AppLabel()
                             {
                                // The text starts as SelectSenderAddressText, and the Bind call
                                // ties Label.TextProperty to the view model property named by
                                // nameof, that is "SendReceiverAddressText".
                                Text = WesternUnionResources.SelectSenderAddressText,
                                Style = StyleHelper.CardDetailsLabel
                             }.Bind(Label.TextProperty, nameof(_vm.SendReceiverAddressText))

                        }

                    }
                }
            };

            infoAndSpace.Children.Add(listview);

            var page = new RelativeLayout();
            // The stack fills the whole layout; the back-to-top image, added later, is drawn over
            // it.
            page.Children.Add(infoAndSpace,
                                Constraint.Constant(0),
                                Constraint.Constant(0),
                                Constraint.RelativeToParent((rl) => { return rl.Width; }),
                                Constraint.RelativeToParent((rl) => { return rl.Height; }));
            page.Padding = new Thickness(0, Constants.TabTopSpacing, 0, 0);
            if (_vm.NumberOfTransactions > 0)
            {

                androidScrollToTop = new Image { Source = Constants.BackToTopImage };
                // Only x and y are constrained, so the image keeps its natural size; on a 400 by
                // 800 parent it sits at x 332, y 576.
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
                // Hidden until the first address leaves the screen.
                androidScrollToTop.IsVisible = false;

                listview.ItemDisappearing += ListView_ItemDisappearing;
                listview.ItemAppearing += ListView_ItemAppearing;
            }
            // Pull-to-refresh rebuilds the whole page, replacing this list view rather than
            // reloading it in place.
            listview.Refreshing += ListView_Refreshing;
            return page;
        }

        ListView BuildHistoryListView()
        {
            var listview = new ListView(ListViewCachingStrategy.RecycleElement) {  IsPullToRefreshEnabled = true };
            listview.BackgroundColor = Color.FromHex(ColorResources.VeryVeryLightGray);
            listview.HasUnevenRows = true;
            listview.SeparatorColor = Color.FromHex(ColorResources.VeryLightGrayLine);
            listview.ItemTemplate = new DataTemplate(typeof(WUAddressSelectionListViewCell));

            listview.SetBinding(ListView.ItemsSourceProperty, "AddressList");

            listview.ItemTapped += async (sender, e) =>
            {
                // The view model handles the tap first; after 200 ms the event reads
                // SelectedAddress, so it carries whatever that property holds at that moment.
                _vm.TransferList_ItemTapped(sender, e);

                await Task.Delay(200);

                OnAddressSelected(new AddressSelectedEventArg(_vm.SelectedAddress));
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
                    // e.Item is typed as object, so == is a reference comparison with the first
                    // bound address.
                    if (_vm.AddressList[0] == e.Item)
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
                    if (_vm.AddressList[0] == e.Item)
                    {
                        if (androidScrollToTop != null)
                        {
                            // Mirrors ItemAppearing: the image shows once the first address
                            // scrolls away.
                            androidScrollToTop.IsVisible = true;
                        }
                    }
                }
            }
        }
    }
}
