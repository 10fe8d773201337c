/*
 * Builds a FAQ menu page that lists seventeen questions in a list view. Each row pairs a question
 * with a function that builds the matching answer page only when the row is tapped. The selection
 * handler pushes that page on the navigation stack and clears the selection so the same row can be
 * tapped again. bSinglePageExit is handed unchanged to every answer page.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RalreLia;
using Enterprise;
using Bank.Online;
using RalreLia.Cells;
using RalreLia.Pages.Faq;
using RalreLia.Helpers;

namespace RalreLia.Pages.Faq
{
    /// <summary>
    /// The whole page is built in its constructor, and it keeps no fields.
    /// </summary>
    public class SamsungPayPage : ContentPage
    {
        public SamsungPayPage(bool bSinglePageExit = false)
        {
            // Sets the back-button text shown on pages pushed on top of this one.
            NavigationPage.SetBackButtonTitle(this, AppResources.StandardBackButtonText);
            
            ExitNavigationToolbarItem navLogin = new ExitNavigationToolbarItem(this, true);
            this.ToolbarItems.Add(navLogin);

            this.Title = FaqResources.SamsungPay;

            // The order here is the order on screen. Each entry pairs a question with a function
            // that builds its answer page, so no answer page exists until that function runs.
            List<MenuLinkItem> faqs = new List<MenuLinkItem>
            {
                new MenuLinkItem(FaqResources.SamsungPay_01_question, () => {
                    // Plain answers use FaqDisplayPage with the category title, the question and
                    // the answer.
                    return (ContentPage)new FaqDisplayPage(FaqResources.SamsungPay, FaqResources.SamsungPay_01_question, FaqResources.SamsungPay_01_answer, bSinglePageExit);
                }),
                new MenuLinkItem(FaqResources.SamsungPay_02_question, () => {
                    return (ContentPage)new FaqDisplayPage(FaqResources.SamsungPay, FaqResources.SamsungPay_02_question, FaqResources.SamsungPay_02_answer, bSinglePageExit);
                }),
                new MenuLinkItem(FaqResources.SamsungPay_03_question, () => {
                    return (ContentPage)new FaqDisplayPage(FaqResources.SamsungPay, FaqResources.SamsungPay_03_question, FaqResources.SamsungPay_03_answer, bSinglePageExit);
                }),
                new MenuLinkItem(FaqResources.SamsungPay_04_question, () => {
                    // Questions 4, 5 and 12 use FaqDisplayLinkPage, which also takes link text and
                    // a link address from the resources.
                    return (ContentPage)new FaqDisplayLinkPage(FaqResources.SamsungPay, FaqResources.SamsungPay_04_question, FaqResources.SamsungPay_04_answer, FaqResources.SamsungPay_04_answerURLText, FaqResources.SamsungPay_04_answerURL, bSinglePageExit);
                }),
                new MenuLinkItem(FaqResources.SamsungPay_05_question, () => {
                    return (ContentPage)new FaqDisplayLinkPage(FaqResources.SamsungPay, FaqResources.SamsungPay_05_question, FaqResources.SamsungPay_05_answer, FaqResources.SamsungPay_05_answerURLText, FaqResources.SamsungPay_05_answerURL, bSinglePageExit);
                }),
                new MenuLinkItem(FaqResources.SamsungPay_06_question, () => {
                    return (ContentPage)new FaqDisplayPage(FaqResources.SamsungPay, FaqResources.SamsungPay_06_question, FaqResources.SamsungPay_06_answer, bSinglePageExit);
                }),
                new MenuLinkItem(FaqResources.SamsungPay_07_question, () => {
                    return (ContentPage)new FaqDisplayPage(FaqResources.SamsungPay, FaqResources.SamsungPay_07_question, FaqResources.SamsungPay_07_answer, bSinglePageExit);
                }),
                new MenuLinkItem(FaqResources.SamsungPay_08_question, () => {
                    return (ContentPage)new FaqDisplayPage(FaqResources.SamsungPay, FaqResources.SamsungPay_08_question, FaqResources.SamsungPay_08_answer, bSinglePageExit);
                }),
                new MenuLinkItem(FaqResources.SamsungPay_09_question, () => {
                    return (ContentPage)new FaqDisplayPage(FaqResources.SamsungPay, FaqResources.SamsungPay_09_question, FaqResources.SamsungPay_09_answer, bSinglePageExit);
                }),
                new MenuLinkItem(FaqResources.SamsungPay_10_question, () => {
                    return (ContentPage)new FaqDisplayPage(FaqResources.SamsungPay, FaqResources.SamsungPay_10_question, FaqResources.SamsungPay_10_answer, bSinglePageExit);
                }),
                new MenuLinkItem(FaqResources.SamsungPay_11_question, () => {
                    return (ContentPage)new FaqDisplayPage(FaqResources.SamsungPay, FaqResources.SamsungPay_11_question, FaqResources.SamsungPay_11_answer, bSinglePageExit);
                }),
                new MenuLinkItem(FaqResources.SamsungPay_12_question, () => {
                    return (ContentPage)new FaqDisplayLinkPage(FaqResources.SamsungPay, FaqResources.SamsungPay_12_question, FaqResources.SamsungPay_12_answer, FaqResources.SamsungPay_12_answerURLText, FaqResources.SamsungPay_12_answerURL, bSinglePageExit);
                }),
                new MenuLinkItem(FaqResources.SamsungPay_13_question, () => {
                    return (ContentPage)new FaqDisplayPage(FaqResources.SamsungPay, FaqResources.SamsungPay_13_question, FaqResources.SamsungPay_13_answer, bSinglePageExit);
                }),
                new MenuLinkItem(FaqResources.SamsungPay_14_question, () => {
                    return (ContentPage)new FaqDisplayPage(FaqResources.SamsungPay, FaqResources.SamsungPay_14_question, FaqResources.SamsungPay_14_answer, bSinglePageExit);
                }),
                new MenuLinkItem(FaqResources.SamsungPay_15_question, () => {
                    return (ContentPage)new FaqDisplayPage(FaqResources.SamsungPay, FaqResources.SamsungPay_15_question, FaqResources.SamsungPay_15_answer, bSinglePageExit);
                }),
                new MenuLinkItem(FaqResources.SamsungPay_16_question, () => {
                    // Questions 16 and 17 use FaqDisplayBulletListPage with two bullet strings
                    // each, passed as an array after an empty string argument.
                    return (ContentPage)new FaqDisplayBulletListPage(FaqResources.SamsungPay, FaqResources.SamsungPay_16_question, FaqResources.SamsungPay_16_answer, "", new string[]{ FaqResources.SamsungPay_16_answer_Bullet01, FaqResources.SamsungPay_16_answer_Bullet02 }, bSinglePageExit);
                }),
                new MenuLinkItem(FaqResources.SamsungPay_17_question, () => {
                    return (ContentPage)new FaqDisplayBulletListPage(FaqResources.SamsungPay, FaqResources.SamsungPay_17_question, FaqResources.SamsungPay_17_answer, "", new string[]{ FaqResources.SamsungPay_17_answer_Bullet01, FaqResources.SamsungPay_17_answer_Bullet02 }, bSinglePageExit);
                }),
            };

            // Every row uses MultiLineMenuLinkCell, with its Text bound to the Name of each item.
            DataTemplate template = new DataTemplate(typeof(MultiLineMenuLinkCell));
            template.SetBinding(TextCell.TextProperty, "Name");

            // The outer layout wraps faqLayout, which holds only the list.
            StackLayout layout = new StackLayout();

            StackLayout faqLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.Fill,
            };

            // Rows have a fixed height of 85 rather than sizing to their text.
            ListView view = new ListView
            {
                VerticalOptions = LayoutOptions.Start,
                BackgroundColor = Color.White,
                ItemsSource = faqs,
                ItemTemplate = template,
                SeparatorColor = Color.Gray,
                RowHeight = 85
            };
            // Clearing SelectedItem below raises ItemSelected again with null, and the first check
            // ignores that call.
            view.ItemSelected += (sender, e) =>
            {
                if (e.SelectedItem == null) return;
                var item = (MenuLinkItem)e.SelectedItem;
                // The push is not awaited, so the selection is cleared while navigation is still
                // under way.
                Navigation.PushAsync(item.PageFn());
                ((ListView)sender).SelectedItem = null;
            };

            faqLayout.Children.Add(view);
            layout.Children.Add(faqLayout);

            // A white page background matches the list view's own white background.
            layout.BackgroundColor = Color.White;

            this.Content = layout;

        }
    }
}
