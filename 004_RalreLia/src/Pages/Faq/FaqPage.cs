/*
 * Builds the top-level FAQ menu: a list of category rows, each holding a lambda that creates its
 * page only when the row is tapped. The entries are the same on every platform, except that
 * Android adds two and iOS adds one, all placed before the final credit score entry. Selecting a
 * row pushes the new page and clears the selection, so the same row can be tapped again.
 */
using System.Collections.Generic;
using Xamarin.Forms;

using FFImageLoading.Svg.Forms;

using RalreLia.Cells;
using RalreLia.Helpers;

//  Faq Page

namespace RalreLia.Pages.Faq
{
    public class FaqPage : ContentPage
    {
        public FaqPage()
        {
            // This is necessary to enable the and set the Back button label for the PageHolder without a Title
            NavigationPage.SetBackButtonTitle(this, AppResources.StandardBackButtonText);

            // Lays the content out inside the iOS safe area insets.
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<Xamarin.Forms.PlatformConfiguration.iOS>(), true);

            // Unlike the category pages, this exit item is given the AppResources.Close text.
            ExitNavigationToolbarItem exitToolbarItem = new ExitNavigationToolbarItem(this, AppResources.Close, true);
            ToolbarItems.Add(exitToolbarItem);

            Title = AppResources.FAQ;

            // List order is display order. Each lambda runs on every tap, so each visit gets a new
            // page instance.
            List<MenuLinkItem> faqPageLinkList = new List<MenuLinkItem>{
                new MenuLinkItem(FaqResources.GeneralInformation, () => new GeneralInfoPage()),
                new MenuLinkItem(FaqResources.Biometrics, () => new BiometricsPage()),
                new MenuLinkItem(FaqResources.Authentication, () => new AuthenticationPage()),
                new MenuLinkItem(FaqResources.DebitCard, () => new CardManagementPage()),
                new MenuLinkItem(FaqResources.eStatements, () => new eStatementsPage()),
                new MenuLinkItem(FaqResources.Deposits, () => new DepositsPage()),
                new MenuLinkItem(FaqResources.Payments, () => new PaymentsPage()),
                new MenuLinkItem(FaqResources.WesternUnion, () => new WesternUnionPage())
            };

            // Add the Android Pay and Samsung Pay menu items to Android
            if (Device.RuntimePlatform == Device.Android)
            {
                faqPageLinkList.Add(new MenuLinkItem(FaqResources.AndroidPay, () => new AndroidPayPage()));
                faqPageLinkList.Add(new MenuLinkItem(FaqResources.SamsungPay, () => new SamsungPayPage()));
            }

            if (Device.RuntimePlatform == Device.iOS)
            {
                faqPageLinkList.Add(new MenuLinkItem(ApplePayResources.ApplePayFAQ, () => new ApplePayPage()));
            }

            // Added after the platform-specific entries, so the credit score row stays last on
            // every platform.
            faqPageLinkList.Add(new MenuLinkItem(FaqResources.CreditScore, () => new CreditScorePage()));

            // Binds each cell's Text to the Name property of its MenuLinkItem.
            var itemTemplate = new DataTemplate(typeof(MenuLinkCell));
            itemTemplate.SetBinding(TextCell.TextProperty, "Name");

            var outerLayout = new StackLayout();
            var mainLayout = new StackLayout { VerticalOptions = LayoutOptions.Fill };
            var listView = new ListView
            {
                VerticalOptions = LayoutOptions.Start,
                BackgroundColor = Color.White,
                ItemsSource = faqPageLinkList,
                ItemTemplate = itemTemplate,
                SeparatorColor = Color.Gray,
                RowHeight = 85
            };

            // Clearing SelectedItem below raises ItemSelected again with null, and this check
            // returns early for that second call.
            listView.ItemSelected += (sender, e) =>
            {
                if (e.SelectedItem == null)
                {
                    return;
                }

                var selectedItem = (MenuLinkItem)e.SelectedItem;
                // PushAsync is not awaited, so the selection clears at once while the navigation
                // runs.
                Navigation.PushAsync(selectedItem.PageFn());
                ((ListView)sender).SelectedItem = null;
            };

            mainLayout.Children.Add(listView);
            outerLayout.Children.Add(mainLayout);
            this.BackgroundColor = Color.White;

            Content = outerLayout;

        }
        
    }
}
