/*
 * Shows the pickup notifications as a grouped list with a footer that holds an info note and a
 * Continue button. On Continue, the page reads the current selection from the view model, raises
 * PickupNotificationSelected and then asks the view model to navigate back. The view model is
 * built in the constructor from the page's Navigation and the incoming notifications. Every later
 * access goes through the BindingContext cast in _vm. The whole content is rebuilt in OnAppearing
 * each time the page is shown.
 */
using Xamarin.Forms;
using RalreLia.WesternUnion.ViewModels;
using RalreLia.CustomRenderers;
using RalreLia.WesternUnion.ViewCells;
using System;

namespace RalreLia.WesternUnion.Views
{
    public class WUPickupNotificationSelectionPage : ContentPage
    {
        /// <summary>
        /// Re-cast on every access, so it yields null if BindingContext is ever set to an object of
        /// another type.
        /// </summary>
        WUPickupNotificationSelectionViewModel _vm => this.BindingContext as WUPickupNotificationSelectionViewModel;

        public event PickupNotificationSelectedEventHandler PickupNotificationSelected;
        /// <summary>
        /// Subscribers are called first, while this page is still on the navigation stack, and only
        /// then does the view model navigate back. It gets null sender and args.
        /// </summary>
        protected virtual void OnPickupNotificationSelected(PickupNotificationSelectedEventArg e)
        {
            if (PickupNotificationSelected != null)
                PickupNotificationSelected(this, e);
            _vm.BackToolbar_Clicked(null, null);
        }

        public WUPickupNotificationSelectionPage(PickupNotifications _pickupNotifications)
        {
            Title = WesternUnionResources.PickupNotifications;
            BindingContext = new WUPickupNotificationSelectionViewModel(Navigation, _pickupNotifications);
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, so returning to this page replaces the list, footer and
            // Continue button with new instances and a fresh click subscription.
            BuildPage();
        }

        void BuildPage()
        {
            Content = BuildListView();
        }

        protected StackLayout BuildListView()
        {
            ListView lvHistory = BuildHistoryListView();
            var vPrimaryStack = new StackLayout { VerticalOptions = LayoutOptions.FillAndExpand, Orientation = StackOrientation.Vertical, Padding = new Thickness(0), Spacing = 0 };
            var lblStackPageLevel = new StackLayout { Orientation = StackOrientation.Vertical, Padding = new Thickness(20, 20, 20, 10) };
            lblStackPageLevel.Children.Add(new AppLabel { Text = WesternUnionResources.SelectSenderPickupNotificationText, Style = StyleHelper.CardDetailsLabel });
            vPrimaryStack.Children.Add(lblStackPageLevel);
            
            var vListWrapper = new StackLayout { Padding = new Thickness(5, 0), VerticalOptions = LayoutOptions.FillAndExpand };
            vListWrapper.Children.Add(lvHistory);
            vPrimaryStack.Children.Add(vListWrapper);
            return vPrimaryStack;
        }
        private ListView BuildHistoryListView()
        {
            // ItemsSource is assigned once from GroupedNotifications rather than bound, so if the
            // view model later replaces that collection object the list keeps showing the old one.
            var lvHistory = new ListView
            {
                BackgroundColor = Color.White,
                IsGroupingEnabled = true,
                SeparatorColor = Color.FromHex(ColorResources.VeryLightGrayLine),
                ItemsSource = _vm.GroupedNotifications,
                GroupHeaderTemplate = new DataTemplate(typeof(WUPickupNotificationSelectionGroupHeaderCell)),
                ItemTemplate = new DataTemplate(typeof(WUPickupNotificationSelectionListViewCell)),
            };

            // The last argument is passed as null.
            var btnNext = StyleHelper.GreenButton(WesternUnionResources.ContinueButton, "ContinueButton", StyleHelper.ButtonLabel, null);
            // BlockingClicked is the button type's own click event, and Continue handling goes
            // through it.
            btnNext.BlockingClicked += Next_BlockingClicked;

            var vFooterWrapper = new StackLayout { Orientation = StackOrientation.Vertical, Padding = new Thickness(20), Spacing = 30, BackgroundColor = Color.White };

            var vStandardMessageStack = new StackLayout { Padding = new Thickness(0), Spacing = 10, Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand };
            // The icon column is fixed at 35 wide so the message text beside it starts at a steady
            // offset.
            vStandardMessageStack.Children.Add(new StackLayout { Orientation = StackOrientation.Vertical, VerticalOptions = LayoutOptions.StartAndExpand, Children =
            {
                new FontAwesome5Label()
                {
                    Text = "\uF05A" , WidthRequest = 35, FontSize = 14
                }
            } });
            vStandardMessageStack.Children.Add(new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Children =
                {
                    new AppLabel
                    {
                        Style = StyleHelper.CardDetailsLabel,
                        Text =  WesternUnionResources.StandardMessageRateExtended
                    }
                }
            });

            vFooterWrapper.Children.Add(vStandardMessageStack);
            vFooterWrapper.Children.Add(btnNext);
            StackLayout vFooter = vFooterWrapper;
            // One binding hides or shows the whole footer, so the note and the Continue button
            // appear and disappear together.
            vFooter.SetBinding(IsVisibleProperty, "IsTransferListFooterVisible");
            lvHistory.Footer = vFooter;
            return lvHistory;
        }

        /// <summary>
        /// Forwards whatever GetPickupNotifications returns without checking it here, then the
        /// raise method also navigates back.
        /// </summary>
        void Next_BlockingClicked(object sender, System.EventArgs e)
        {
           var selectedNotifications = _vm.GetPickupNotifications();
           OnPickupNotificationSelected(new PickupNotificationSelectedEventArg(selectedNotifications));
        }
    }
}
