/*
 * Lists the thirteen payment questions. Tapping one pushes a FaqDisplayPage with the "Payments"
 * title and the matching question and answer resources. It follows the same list and selection
 * pattern as GeneralInfoPage, but sets no HeightRequest, so the list's height comes from the
 * surrounding layout rather than a fixed cap.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using RalreLia.Cells;
using RalreLia.Helpers;

//  Payments Page

namespace RalreLia.Pages.Faq
{
    public class PaymentsPage : ContentPage
    {
        public PaymentsPage()
        {

            // This is necessary to enable the and set the Back button label for the PageHolder without a Title
            NavigationPage.SetBackButtonTitle(this, AppResources.StandardBackButtonText);

            ExitNavigationToolbarItem exitToolbarItem = new ExitNavigationToolbarItem(this, true);
            ToolbarItems.Add(exitToolbarItem);

            Title = FaqResources.Payments;

            // Resource names use two-digit numbers, and list order is display order. Each lambda
            // passes FaqResources.Payments as the header, so every answer page shares the category
            // title. To add a question, add its question and answer resources and a matching row
            // here.
            List<MenuLinkItem> paymentsPageLinkList = new List<MenuLinkItem>{
                new MenuLinkItem(FaqResources.Payments_01_question, () => new FaqDisplayPage(FaqResources.Payments, FaqResources.Payments_01_question, FaqResources.Payments_01_answer)),
                new MenuLinkItem(FaqResources.Payments_02_question, () => new FaqDisplayPage(FaqResources.Payments, FaqResources.Payments_02_question, FaqResources.Payments_02_answer)),
                new MenuLinkItem(FaqResources.Payments_03_question, () => new FaqDisplayPage(FaqResources.Payments, FaqResources.Payments_03_question, FaqResources.Payments_03_answer)),
                new MenuLinkItem(FaqResources.Payments_04_question, () => new FaqDisplayPage(FaqResources.Payments, FaqResources.Payments_04_question, FaqResources.Payments_04_answer)),
                new MenuLinkItem(FaqResources.Payments_05_question, () => new FaqDisplayPage(FaqResources.Payments, FaqResources.Payments_05_question, FaqResources.Payments_05_answer)),
                new MenuLinkItem(FaqResources.Payments_06_question, () => new FaqDisplayPage(FaqResources.Payments, FaqResources.Payments_06_question, FaqResources.Payments_06_answer)),
                new MenuLinkItem(FaqResources.Payments_07_question, () => new FaqDisplayPage(FaqResources.Payments, FaqResources.Payments_07_question, FaqResources.Payments_07_answer)),
                new MenuLinkItem(FaqResources.Payments_08_question, () => new FaqDisplayPage(FaqResources.Payments, FaqResources.Payments_08_question, FaqResources.Payments_08_answer)),
                new MenuLinkItem(FaqResources.Payments_09_question, () => new FaqDisplayPage(FaqResources.Payments, FaqResources.Payments_09_question, FaqResources.Payments_09_answer)),
                new MenuLinkItem(FaqResources.Payments_10_question, () => new FaqDisplayPage(FaqResources.Payments, FaqResources.Payments_10_question, FaqResources.Payments_10_answer)),
                new MenuLinkItem(FaqResources.Payments_11_question, () => new FaqDisplayPage(FaqResources.Payments, FaqResources.Payments_11_question, FaqResources.Payments_11_answer)),
                new MenuLinkItem(FaqResources.Payments_12_question, () => new FaqDisplayPage(FaqResources.Payments, FaqResources.Payments_12_question, FaqResources.Payments_12_answer)),
                new MenuLinkItem(FaqResources.Payments_13_question, () => new FaqDisplayPage(FaqResources.Payments, FaqResources.Payments_13_question, FaqResources.Payments_13_answer))
            };
            var itemTemplate = new DataTemplate(typeof(MultiLineMenuLinkCell));
            itemTemplate.SetBinding(TextCell.TextProperty, "Name");

            var outerLayout = new StackLayout();
            var mainLayout = new StackLayout { VerticalOptions = LayoutOptions.Fill };
            // No HeightRequest is set, because thirteen rows of 85 need 1105 units. The ListView
            // scrolls its own rows when they outgrow the screen.
            var listView = new ListView
            {
                VerticalOptions = LayoutOptions.Start,
                BackgroundColor = Color.White,
                ItemsSource = paymentsPageLinkList,
                ItemTemplate = itemTemplate,
                SeparatorColor = Color.Gray,
                RowHeight = 85
            };

            // The null check returns early when clearing the selection below raises the event
            // again, so only a real tap navigates.
            listView.ItemSelected += (sender, e) =>
            {
                if (e.SelectedItem == null)
                {
                    return;
                }

                var selectedItem = (MenuLinkItem)e.SelectedItem;
                // A new answer page is created on each tap. The push is not awaited, so the
                // selection is cleared right away.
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
