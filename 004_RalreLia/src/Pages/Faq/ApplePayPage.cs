/*
 * Builds a list of fourteen FAQ questions. Each row holds a lambda that builds a plain answer page
 * when the row is chosen. Choosing a row pushes that page onto the navigation stack, then clears
 * the selection so the row can be chosen again. Every answer page is built with false as its last
 * argument, so this page has no exit-mode setting to pass on.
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
    public class ApplePayPage : ContentPage
    {
        /// <summary>
        /// Unlike the other FAQ menu, this constructor takes no flag, so the exit-mode argument is
        /// fixed at false for all answers.
        /// </summary>
        public ApplePayPage()
        {
            NavigationPage.SetBackButtonTitle(this, AppResources.StandardBackButtonText);

            ExitNavigationToolbarItem navLogin = new ExitNavigationToolbarItem(this, true);
            this.ToolbarItems.Add(navLogin);

            this.Title = ApplePayResources.ApplePayFAQ;

            // Each entry pairs the question text shown in the list with a factory that runs only
            // on selection, so a fresh answer page is built on every tap. The casts give all the
            // factories one ContentPage return type.
            List<MenuLinkItem> faqs = new List<MenuLinkItem>
            {
                new MenuLinkItem(ApplePayResources.ApplePay_01_question, () => {
                    // Every answer here uses the plain FaqDisplayPage layout and the same page
                    // title resource, so only the question and answer resources change from entry
                    // to entry.
                    return (ContentPage) new FaqDisplayPage(ApplePayResources.ApplePayFAQ, ApplePayResources.ApplePay_01_question, ApplePayResources.ApplePay_01_answer, false);
                }),
                new MenuLinkItem(ApplePayResources.ApplePay_02_question, () =>  {
                    return (ContentPage) new FaqDisplayPage(ApplePayResources.ApplePayFAQ, ApplePayResources.ApplePay_02_question, ApplePayResources.ApplePay_02_answer, false);
                }),
                new MenuLinkItem(ApplePayResources.ApplePay_03_question, () => {
                    return (ContentPage) new FaqDisplayPage(ApplePayResources.ApplePayFAQ, ApplePayResources.ApplePay_03_question, ApplePayResources.ApplePay_03_answer, false);
                }),
                new MenuLinkItem(ApplePayResources.ApplePay_04_question, () => {
                    return (ContentPage) new FaqDisplayPage(ApplePayResources.ApplePayFAQ, ApplePayResources.ApplePay_04_question, ApplePayResources.ApplePay_04_answer, false);
                }),
                new MenuLinkItem(ApplePayResources.ApplePay_05_question, () => {
                    return (ContentPage) new FaqDisplayPage(ApplePayResources.ApplePayFAQ, ApplePayResources.ApplePay_05_question, ApplePayResources.ApplePay_05_answer, false);
                }),
                new MenuLinkItem(ApplePayResources.ApplePay_06_question, () => {
                    return (ContentPage) new FaqDisplayPage(ApplePayResources.ApplePayFAQ, ApplePayResources.ApplePay_06_question, ApplePayResources.ApplePay_06_answer, false);
                }),
                new MenuLinkItem(ApplePayResources.ApplePay_07_question, () =>  {
                    return (ContentPage) new FaqDisplayPage(ApplePayResources.ApplePayFAQ, ApplePayResources.ApplePay_07_question, ApplePayResources.ApplePay_07_answer, false);
                }),
                new MenuLinkItem(ApplePayResources.ApplePay_08_question, () => {
                    return (ContentPage) new FaqDisplayPage(ApplePayResources.ApplePayFAQ, ApplePayResources.ApplePay_08_question, ApplePayResources.ApplePay_08_answer, false);
                }),
                new MenuLinkItem(ApplePayResources.ApplePay_09_question, () =>  {
                    return (ContentPage) new FaqDisplayPage(ApplePayResources.ApplePayFAQ, ApplePayResources.ApplePay_09_question, ApplePayResources.ApplePay_09_answer, false);
                }),
                new MenuLinkItem(ApplePayResources.ApplePay_10_question, () =>  {
                    return (ContentPage) new FaqDisplayPage(ApplePayResources.ApplePayFAQ, ApplePayResources.ApplePay_10_question, ApplePayResources.ApplePay_10_answer, false);
                }),
                new MenuLinkItem(ApplePayResources.ApplePay_11_question, () =>  {
                    return (ContentPage) new FaqDisplayPage(ApplePayResources.ApplePayFAQ, ApplePayResources.ApplePay_11_question, ApplePayResources.ApplePay_11_answer, false);
                }),
                new MenuLinkItem(ApplePayResources.ApplePay_12_question, () =>  {
                    return (ContentPage) new FaqDisplayPage(ApplePayResources.ApplePayFAQ, ApplePayResources.ApplePay_12_question, ApplePayResources.ApplePay_12_answer, false);
                }),
                new MenuLinkItem(ApplePayResources.ApplePay_13_question, () => {
                    return (ContentPage) new FaqDisplayPage(ApplePayResources.ApplePayFAQ, ApplePayResources.ApplePay_13_question, ApplePayResources.ApplePay_13_answer, false);
                }),
                new MenuLinkItem(ApplePayResources.ApplePay_14_question, () => {
                    return (ContentPage) new FaqDisplayPage(ApplePayResources.ApplePayFAQ, ApplePayResources.ApplePay_14_question, ApplePayResources.ApplePay_14_answer, false);
                }),

            };

            // The cell's Text is bound by the string path "Name", so renaming that MenuLinkItem
            // property still compiles but leaves the rows empty.
            DataTemplate template = new DataTemplate(typeof(MultiLineMenuLinkCell));
            template.SetBinding(TextCell.TextProperty, "Name");

            StackLayout layout = new StackLayout();

            StackLayout faqLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.Fill,
            };

            // HasUnevenRows stays false, so every row is 85 units tall whatever the length of its
            // question.
            ListView view = new ListView
            {
                VerticalOptions = LayoutOptions.Start,
                BackgroundColor = Color.White,
                ItemsSource = faqs,
                ItemTemplate = template,
                SeparatorColor = Color.Gray,
                RowHeight = 85
            };
            view.ItemSelected += (sender, e) => {
                // The handler sets SelectedItem back to null, which raises ItemSelected again with
                // null, and this early return ignores that second call.
                if (e.SelectedItem == null) return;
                var item = (MenuLinkItem)e.SelectedItem;
                // The push is not awaited, so the selection is cleared while the navigation is
                // still in progress.
                Navigation.PushAsync(item.PageFn());
                ((ListView)sender).SelectedItem = null;
            };

            // The list goes into a stack that fills vertically, and that stack goes into the outer
            // stack used as the page content.
            faqLayout.Children.Add(view);
            layout.Children.Add(faqLayout);

            layout.BackgroundColor = Color.White;

            this.Content = layout;

        }

    }
}
