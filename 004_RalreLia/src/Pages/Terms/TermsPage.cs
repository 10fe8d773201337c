/*
 * Builds the terms and conditions menu. It is a white list of seven named links, and each creates
 * its SytadorWebPage only when selected and pushes it onto the navigation stack. An exit toolbar
 * item is added unless the caller passes false.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using RalreLia.Helpers;
using RalreLia.Pages;
using RalreLia.Cells;

namespace RalreLia.Pages.Terms
{
    public class TermsPage : ContentPage
    {
        /// <summary>
        /// bExitToolBar defaults to true. Passing false leaves the toolbar without the exit item.
        /// </summary>
        public TermsPage (bool bExitToolBar = true)
        {
            NavigationPage.SetBackButtonTitle(this, AppResources.StandardBackButtonText);
            if (bExitToolBar)
            {
                var Tappeditem = new ExitNavigationToolbarItem(this, AppResources.Close, false);
                this.ToolbarItems.Add(Tappeditem);
            }

            Title = AppResources.TermsAndConditionsMenuAndTitle;

            // Each lambda delays building its web page until the row is chosen. Every page gets
            // its resource title, a terms constant, and false.
            List<MenuLinkItem> menuList = new List<MenuLinkItem>{
                new MenuLinkItem(TermsResources.BillPay, () => { return new SytadorWebPage(TermsResources.BillPay, Constants.BillPaymentTerms, false); }),
                new MenuLinkItem(TermsResources.MobileDeposit, () => { return new SytadorWebPage(TermsResources.MobileDeposit, Constants.MobileDepositTerms, false); }),
				new MenuLinkItem(TermsResources.DebitCardManagement, () => { return new SytadorWebPage(TermsResources.DebitCardManagement, Constants.CardManagementTerms, false); }),
				new MenuLinkItem(TermsResources.OnlineBanking, () => { return new SytadorWebPage(TermsResources.OnlineBanking, Constants.OnlineBankingTerms, false); }),
                new MenuLinkItem(TermsResources.WesternUnion, () => { return new SytadorWebPage(TermsResources.WesternUnion, Constants.WesternUnionTerms, false); }),
				new MenuLinkItem(TermsResources.DigitalWallets, () => { return new SytadorWebPage(TermsResources.DigitalWallets, Constants.DigitalWalletsTerms, false); }),
				new MenuLinkItem(TermsResources.CreditScore, () => { return new SytadorWebPage(TermsResources.CreditScore, Constants.CreditScoreTerms, false); }),
            };

            DataTemplate template = new DataTemplate (typeof (MenuLinkCell));
            // Each row's text is bound to the item's Name property.
            template.SetBinding (TextCell.TextProperty, "Name");

            var stackLayout = new StackLayout ();
            var insideStackLayout = new StackLayout ()
            {
                VerticalOptions = LayoutOptions.Fill
            };

            // Rows have a fixed height of 55 because HasUnevenRows is not set.
            var listView = new ListView
            {
                VerticalOptions = LayoutOptions.Start,
                BackgroundColor = Color.White,
                ItemsSource = menuList,
                ItemTemplate = template,
                SeparatorColor = Color.Gray,
	            RowHeight = 55
            };

            listView.ItemSelected += (sender, e) =>
            {
                // Clearing SelectedItem below raises ItemSelected again with null, and this guard
                // ignores that second event.
                if (e.SelectedItem == null)
                    return;
                var item = (MenuLinkItem)e.SelectedItem;
                // PushAsync is not awaited, so the selection is cleared right away. Clearing it
                // lets the same row be chosen again later.
                Navigation.PushAsync (item.PageFn ());
                ((ListView)sender).SelectedItem = null;
            };

            insideStackLayout.Children.Add (listView);
            stackLayout.Children.Add (insideStackLayout);
            stackLayout.BackgroundColor = Color.White;
            Content = stackLayout;
        }
    }
}
