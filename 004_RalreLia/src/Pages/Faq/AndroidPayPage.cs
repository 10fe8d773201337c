/*
 * Builds a scrollable list of FAQ questions in which each row carries a lambda that builds its
 * answer page only when the row is chosen. Choosing a row pushes a newly built page onto the
 * navigation stack and then clears the selection, so the same row can be chosen again later. The
 * constructor's bSinglePageExit flag goes unchanged to every answer page. Each answer uses one of
 * four layouts: plain text, a bulleted list, a numbered list, or text plus a link.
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
    public class AndroidPayPage : ContentPage
    {
        /// <summary>
        /// bSinglePageExit defaults to false, so callers that pass nothing give every answer page
        /// false.
        /// </summary>
        public AndroidPayPage(bool bSinglePageExit = false)
        {
            NavigationPage.SetBackButtonTitle(this, AppResources.StandardBackButtonText);
            
            ExitNavigationToolbarItem navLogin = new ExitNavigationToolbarItem(this, true);
            this.ToolbarItems.Add(navLogin);

            this.Title = FaqResources.AndroidPay;

            // Each MenuLinkItem pairs the question text shown in its row with a page factory, and
            // all the factories share the ContentPage return type because of the casts. Since the
            // lambdas run on selection, every tap builds a fresh answer page rather than reusing
            // one.
            List<MenuLinkItem> faqs = new List<MenuLinkItem>
            {
                new MenuLinkItem(FaqResources.AndroidPay_01_question, () => {
                    // The bulleted page takes the same text as the plain page, plus an empty
                    // string and an array of bullet lines; this answer has three bullets.
                    return (ContentPage)new FaqDisplayBulletListPage(FaqResources.AndroidPay, FaqResources.AndroidPay_01_question, FaqResources.AndroidPay_01_answer, "", new string[]{ FaqResources.AndroidPay_01_answer_Bullet01, FaqResources.AndroidPay_01_answer_Bullet02, FaqResources.AndroidPay_01_answer_Bullet03 }, bSinglePageExit);
                }),
                new MenuLinkItem(FaqResources.AndroidPay_02_question, () => {
                    return (ContentPage)new FaqDisplayPage(FaqResources.AndroidPay, FaqResources.AndroidPay_02_question, FaqResources.AndroidPay_02_answer, bSinglePageExit);
                }),
                new MenuLinkItem(FaqResources.AndroidPay_03_question, () => {
                    // The numbered page takes the same shape of arguments as the bulleted page.
                    // The bullet count varies by question: three here, four for question 4 and two
                    // for question 10.
                    return (ContentPage)new FaqDisplayNumberedListPagePage(FaqResources.AndroidPay, FaqResources.AndroidPay_03_question, FaqResources.AndroidPay_03_answer, "", new string[]{ FaqResources.AndroidPay_03_answer_Bullet01, FaqResources.AndroidPay_03_answer_Bullet02, FaqResources.AndroidPay_03_answer_Bullet03 }, bSinglePageExit);
                }),
                new MenuLinkItem(FaqResources.AndroidPay_04_question, () => {
                    return (ContentPage)new FaqDisplayNumberedListPagePage(FaqResources.AndroidPay, FaqResources.AndroidPay_04_question, FaqResources.AndroidPay_04_answer, "", new string[]{ FaqResources.AndroidPay_04_answer_Bullet01, FaqResources.AndroidPay_04_answer_Bullet02, FaqResources.AndroidPay_04_answer_Bullet03, FaqResources.AndroidPay_04_answer_Bullet04 }, bSinglePageExit);
                }),
                new MenuLinkItem(FaqResources.AndroidPay_05_question, () => {
                    return (ContentPage)new FaqDisplayPage(FaqResources.AndroidPay, FaqResources.AndroidPay_05_question, FaqResources.AndroidPay_05_answer, bSinglePageExit);
                }),
                new MenuLinkItem(FaqResources.AndroidPay_06_question, () => {
                    return (ContentPage)new FaqDisplayPage(FaqResources.AndroidPay, FaqResources.AndroidPay_06_question, FaqResources.AndroidPay_06_answer, bSinglePageExit);
                }),
                new MenuLinkItem(FaqResources.AndroidPay_07_question, () => {
                    // The link page takes the visible link text and the URL as separate resources,
                    // so both must exist for the question.
                    return (ContentPage)new FaqDisplayLinkPage(FaqResources.AndroidPay, FaqResources.AndroidPay_07_question, FaqResources.AndroidPay_07_answer, FaqResources.AndroidPay_07_answerURLText, FaqResources.AndroidPay_07_answerURL, bSinglePageExit);
                }),
                new MenuLinkItem(FaqResources.AndroidPay_08_question, () => {
                    return (ContentPage)new FaqDisplayPage(FaqResources.AndroidPay, FaqResources.AndroidPay_08_question, FaqResources.AndroidPay_08_answer, bSinglePageExit);
                }),
                new MenuLinkItem(FaqResources.AndroidPay_09_question, () => {
                    return (ContentPage)new FaqDisplayPage(FaqResources.AndroidPay, FaqResources.AndroidPay_09_question, FaqResources.AndroidPay_09_answer, bSinglePageExit);
                }),
                new MenuLinkItem(FaqResources.AndroidPay_10_question, () => {
                    return (ContentPage)new FaqDisplayNumberedListPagePage(FaqResources.AndroidPay, FaqResources.AndroidPay_10_question, FaqResources.AndroidPay_10_answer, "", new string[]{ FaqResources.AndroidPay_10_answer_Bullet01, FaqResources.AndroidPay_10_answer_Bullet02 }, bSinglePageExit);
                }),
                new MenuLinkItem(FaqResources.AndroidPay_11_question, () => {
                    return (ContentPage)new FaqDisplayLinkPage(FaqResources.AndroidPay, FaqResources.AndroidPay_11_question, FaqResources.AndroidPay_11_answer, FaqResources.AndroidPay_11_answerURLText, FaqResources.AndroidPay_11_answerURL, bSinglePageExit);
                }),
                new MenuLinkItem(FaqResources.AndroidPay_12_question, () => {
                    return (ContentPage)new FaqDisplayNumberedListPagePage(FaqResources.AndroidPay, FaqResources.AndroidPay_12_question, FaqResources.AndroidPay_12_answer, "", new string[]{ FaqResources.AndroidPay_12_answer_Bullet01, FaqResources.AndroidPay_12_answer_Bullet02, FaqResources.AndroidPay_12_answer_Bullet03 }, bSinglePageExit);
                }),

            };

            // The binding path "Name" is only a string, so renaming that property on MenuLinkItem
            // still compiles but leaves the rows blank.
            DataTemplate template = new DataTemplate(typeof(MultiLineMenuLinkCell));
            template.SetBinding(TextCell.TextProperty, "Name");

            StackLayout layout = new StackLayout();

            StackLayout faqLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.Fill,
            };

            // HasUnevenRows is left false, so every row is exactly 85 units tall whatever the
            // length of its question.
            ListView view = new ListView
            {
                VerticalOptions = LayoutOptions.Start,
                BackgroundColor = Color.White,
                ItemsSource = faqs,
                ItemTemplate = template,
                SeparatorColor = Color.Gray,
                RowHeight = 85
            };
            view.ItemSelected += (sender, e) =>
            {
                // Setting SelectedItem back to null below raises ItemSelected again with a null
                // item, and this return stops that second call from casting and navigating.
                if (e.SelectedItem == null) return;
                var item = (MenuLinkItem)e.SelectedItem;
                // PushAsync is not awaited, so the selection is cleared at once while the push is
                // still in progress.
                Navigation.PushAsync(item.PageFn());
                ((ListView)sender).SelectedItem = null;
            };

            // The list sits in faqLayout, which fills vertically inside the outer stack that
            // becomes the page content.
            faqLayout.Children.Add(view);
            layout.Children.Add(faqLayout);

            layout.BackgroundColor = Color.White;

            this.Content = layout;

        }
    }
}
