/*
 * Builds the contact menu page: a fixed list of six entries, each pairing a resource caption with
 * a factory for its detail page, followed by a tappable branch-locator row. Selecting a list entry
 * calls that entry's factory and pushes the result onto the current navigation stack. Tapping the
 * locator text opens the locations page modally, inside its own NavigationPage. All views are
 * built once in the constructor, and the page keeps nothing in fields.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using RalreLia.Helpers;
using RalreLia.CustomRenderers;

namespace RalreLia.ContactUs {
    public class ContactUsPage: ContentPage {
        public ContactUsPage(bool bExitToolBar = true) {
            NavigationPage.SetBackButtonTitle(this, AppResources.StandardBackButtonText);

            // With the default of true a close item is added to the toolbar, and passing false
            // leaves it off.
            if (bExitToolBar) {
                ExitNavigationToolbarItem exitNavigationToolbarItem = new ExitNavigationToolbarItem(this, AppResources.Close, false);
                ToolbarItems.Add(exitNavigationToolbarItem);            
            }

            Title = AppResources.ContactUs;

            // Each factory runs only when its entry is selected, so every tap builds a fresh
            // detail page instead of reusing an earlier one.
            List<MenuLinkItem> menuLinkItems = new List<MenuLinkItem> {
                new MenuLinkItem(ContactUsResources.OnlineBankingSupport, () => { return new OnlineSupport(); }),
                new MenuLinkItem(ContactUsResources.TwentyFourHourAccountInfo, () => { return new AccountInformation(); }),
                new MenuLinkItem(ContactUsResources.ReportLostCard, () => { return new LostCard(); }),
                new MenuLinkItem(ContactUsResources.CheckVerification, () => { return new CheckVerification(); }),
                new MenuLinkItem(ContactUsResources.CustomerCare, () => { return new CustomerCare(); }),
                new MenuLinkItem(ContactUsResources.GeneralInquiries, () => { return new GeneralInquiries(); }),
            };
            var dataTemplate = new DataTemplate(typeof(Cells.MenuLinkCell));
            // The "Name" path is resolved at run time, so renaming that property on MenuLinkItem
            // blanks the row text without any compile error.
            dataTemplate.SetBinding(TextCell.TextProperty, "Name");

            StackLayout content = new StackLayout();

            StackLayout listLayout = new StackLayout { VerticalOptions = LayoutOptions.Fill };
            // Six rows at RowHeight 55 take 330, so the fixed 345 height fits them all; adding an
            // entry needs this value raised, or the list has to scroll.
            ListView listView = new ListView {
                HeightRequest = 345,
                VerticalOptions = LayoutOptions.Start,
                BackgroundColor = Color.White,
                ItemsSource = menuLinkItems,
                ItemTemplate = dataTemplate,
                SeparatorColor = Color.Gray,
                RowHeight = 55,
            };
            listView.ItemSelected += (sender, e) => {
                // Clearing the selection after navigating raises ItemSelected again with a null
                // item, and this return ignores that second event. The clearing also lets the same
                // row be chosen again later.
                if (e.SelectedItem == null) {
                    return;
                }

                var item = (MenuLinkItem)e.SelectedItem;
                Navigation.PushAsync(item.PageFn());

                ((ListView)sender).SelectedItem = null;
            };
            listLayout.Children.Add(listView);

            StackLayout locationLayout = new StackLayout {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(16, 0, 0, 0),
            };
            // Only the label carries the tap recognizer, so taps on the icon beside it do nothing.
            Label locateBranchLabel = new Label {
                FontSize = 14,
                TextColor = Color.FromHex(ColorResources.ActionItems),
                Text = ContactUsResources.LocateBranch,
                VerticalTextAlignment = TextAlignment.Center,
                GestureRecognizers = {
                    new TapGestureRecognizer { Command = new Command(async () => {
                            // Wrapping the modal page in a NavigationPage gives it its own
                            // navigation bar and stack, separate from this page's stack.
                            await Navigation.PushModalAsyncSingle(new NavigationPage(new Locations.LocationsModalPage()), true);
                        })
                    }
                },
            };
            Image locationsImage = new Image {
                Source = Constants.MenuLocationsImage,
                HeightRequest = 28,
                WidthRequest = 28,
            };
            locationLayout.Children.Add(locationsImage);
            locationLayout.Children.Add(locateBranchLabel);

            content.Children.Add(listLayout);
            content.Children.Add(locationLayout);

            content.BackgroundColor = Color.White;

            Content = content;
        }
    }
}
