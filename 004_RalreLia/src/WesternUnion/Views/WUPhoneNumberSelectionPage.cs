/*
 * Defines the event data for a chosen phone number and a page that lets the user pick one from a
 * flat list. The constructor passes the supplied PhoneNumbersCollection to the view model, whose
 * PhoneNumberList feeds the ListView. Content is rebuilt on every appearance and on
 * pull-to-refresh. A tap goes to the view model first; after a 200 ms pause, the page raises
 * PhoneNumberSelected with the view model's SelectedPhoneNumber and calls its back-toolbar
 * handler. A back-to-top overlay, present only when NumberOfTransactions is positive, tracks
 * whether the first phone number is on screen.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using RalreLia.WesternUnion.ViewCells;
using RalreLia.WesternUnion.ViewModels;
using RalreLia.CustomRenderers;

namespace RalreLia.WesternUnion.Views
{
    public class PhoneNumberSelectedEventArg : EventArgs
    {
        /// <summary>
        /// Wraps the phone number that the selection page reads from its view model after a tap.
        /// </summary>
        public PhoneNumberSelectedEventArg(PhoneNumbers selectedPhoneNumber)
        {
            SelectedPhoneNumber = selectedPhoneNumber;
        }

        public PhoneNumbers SelectedPhoneNumber { get; set; }
    }


    public class WUPhoneNumberSelectionPage : ContentPage
    {
        Image androidScrollToTop;

        WUPhoneNumberSelectionViewModel _vm
        {
            get
            {
                return BindingContext as WUPhoneNumberSelectionViewModel;
            }
        }

        public event PhoneNumberSelectedEventHandler PhoneNumberSelected;
        /// <summary>
        /// Subscribers run before the view model's back-toolbar handler, which receives null for
        /// sender and arguments.
        /// </summary>
        protected virtual void OnPhoneNumberSelected(PhoneNumberSelectedEventArg e)
        {
            if (PhoneNumberSelected != null)
                PhoneNumberSelected(this, e);

            _vm.BackToolbar_Clicked(null, null);
        }

        public WUPhoneNumberSelectionPage(PhoneNumbersCollection phoneNumbers)
        {
            Title = WesternUnionResources.SenderPhone;
            // The view model receives both Navigation and the numbers to show; the page keeps no
            // reference to the collection itself.
            BindingContext = new WUPhoneNumberSelectionViewModel(Navigation, phoneNumbers);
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

            // The header stack holds an instruction banner padded 20 on the top and sides and 10
            // below; the list is appended after it.
            StackLayout headerLayoutStack = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(0),
                Spacing = 0,
                Children =
                {
                    new StackLayout
                    {
                        Orientation = StackOrientation.Vertical,
                        Padding = new Thickness(20,20,20,10),
                        BackgroundColor = Color.FromHex(ColorResources.VeryLightGrayBackground),
                        Children =
                        {
                            new AppLabel
                            {
                                Text = WesternUnionResources.SelectSenderPhoneNumberText,
                                Style = StyleHelper.CardDetailsLabel,
                            }
                        }
                    }
                }
            };

            headerLayoutStack.Children.Add(listview);

            RelativeLayout layout = new RelativeLayout();
            // The whole stack fills the RelativeLayout from the origin, under the top padding set
            // next.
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

                // The image sits at 83% of the width and 72% of the height, so a 400 by 800 layout
                // puts its top-left corner at (332, 576).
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
                // If NumberOfTransactions is still positive, the tap scrolls the view model's
                // FirstItem to the center with animation and hides the image.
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

            listview.Refreshing += ListView_Refreshing;

            return layout;
        }

        ListView BuildHistoryListView()
        {
            // Unlike the country and currency lists, this list is not grouped, so its first row is
            // PhoneNumberList[0]; RecycleElement reuses cells as rows scroll.
            ListView listview = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                BackgroundColor = Color.FromHex(ColorResources.VeryVeryLightGray),
                IsPullToRefreshEnabled = true,
                HasUnevenRows = true,
                SeparatorColor = Color.FromHex(ColorResources.VeryLightGrayLine),
                ItemTemplate = new DataTemplate(typeof(WUPhoneNumberSelectionListViewCell)),
            };

            listview.SetBinding(ListView.ItemsSourceProperty, "PhoneNumberList");

            // The lambda is async so it can wait: the view model handles the tap first, and the
            // event is raised 200 ms later with the view model's SelectedPhoneNumber rather than
            // the tapped item.
            listview.ItemTapped += async (object sender, ItemTappedEventArgs e) =>
            {
                _vm.TransferList_ItemTapped(sender, e);

                await Task.Delay(200);
                OnPhoneNumberSelected(new PhoneNumberSelectedEventArg(_vm.SelectedPhoneNumber));

            };

            return listview;
        }

        /// <summary>
        /// Replaces Content with a new layout and list, exactly as happens on appearance.
        /// </summary>
        void ListView_Refreshing(object sender, EventArgs e)
        {
            BuildPage();
        }

        /// <summary>
        /// Hides the image when PhoneNumberList[0], compared by reference, comes back into view;
        /// this needs a non-empty list.
        /// </summary>
        void ListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            if (e.Item != null && _vm.NumberOfTransactions > 0)
            {
                if (_vm.PhoneNumberList[0] == e.Item)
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
        /// Shows the image once the first phone number scrolls off screen.
        /// </summary>
        void ListView_ItemDisappearing(object sender, ItemVisibilityEventArgs e)
        {
            if (e.Item != null && _vm.NumberOfTransactions > 0)
            {
                if (_vm.PhoneNumberList[0] == e.Item)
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
