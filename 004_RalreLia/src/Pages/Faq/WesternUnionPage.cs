/*
 * Shows sixteen Western Union questions from FaqResources as rows of a white ListView inside two
 * nested StackLayouts. Each row is a MenuLinkItem that holds the question text and a function.
 * That function makes a FaqDisplayPage with the section title, the question and its answer.
 * Tapping a row calls the function, pushes the new page and clears the selection, so the same row
 * works again on the next tap. Every function captures the constructor's flag, and the flag
 * reaches only the answer pages.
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
    /// Lists the money transfer FAQs; each row builds its answer page only when tapped.
    /// </summary>
    public class WesternUnionPage : ContentPage
    {
        /// <summary>
        /// The flag is not read on this page. Each answer-page function below captures it, so the
        /// value given here applies to whichever answer is opened later.
        /// </summary>
        public WesternUnionPage(bool bSinglePageExit = false)
        {
            // Sets the text of the back button on pages pushed above this one, such as the answer
            // pages, not on this page itself.
            NavigationPage.SetBackButtonTitle(this, AppResources.StandardBackButtonText);
            
            ExitNavigationToolbarItem navLogin = new ExitNavigationToolbarItem(this, true);
            // Added to ToolbarItems, the item shows in the navigation bar while this page is on
            // top.
            this.ToolbarItems.Add(navLogin);

            this.Title = FaqResources.WesternUnion;

            // List order is the row order on screen. Each lambda runs only on a tap, so no answer
            // page exists until then, and a new one is made on every tap.
            List<MenuLinkItem> faqs = new List<MenuLinkItem>
            {
                new MenuLinkItem(FaqResources.WesternUnion_01_question, () => {
                    return (ContentPage)new FaqDisplayPage(FaqResources.WesternUnion, FaqResources.WesternUnion_01_question, FaqResources.WesternUnion_01_answer, bSinglePageExit);
                }),
                new MenuLinkItem(FaqResources.WesternUnion_02_question, () => {
                    return (ContentPage)new FaqDisplayPage(FaqResources.WesternUnion, FaqResources.WesternUnion_02_question, FaqResources.WesternUnion_02_answer, bSinglePageExit);
                }),
                new MenuLinkItem(FaqResources.WesternUnion_03_question, () => {
                    return (ContentPage)new FaqDisplayPage(FaqResources.WesternUnion, FaqResources.WesternUnion_03_question, FaqResources.WesternUnion_03_answer, bSinglePageExit);
                }),
                new MenuLinkItem(FaqResources.WesternUnion_04_question, () => {
                    return (ContentPage)new FaqDisplayPage(FaqResources.WesternUnion, FaqResources.WesternUnion_04_question, FaqResources.WesternUnion_04_answer, bSinglePageExit);
                }),
                new MenuLinkItem(FaqResources.WesternUnion_05_question, () => {
                    return (ContentPage)new FaqDisplayPage(FaqResources.WesternUnion, FaqResources.WesternUnion_05_question, FaqResources.WesternUnion_05_answer, bSinglePageExit);
                }),
                new MenuLinkItem(FaqResources.WesternUnion_06_question, () => {
                    return (ContentPage)new FaqDisplayPage(FaqResources.WesternUnion, FaqResources.WesternUnion_06_question, FaqResources.WesternUnion_06_answer, bSinglePageExit);
                }),
                new MenuLinkItem(FaqResources.WesternUnion_07_question, () => {
                    return (ContentPage)new FaqDisplayPage(FaqResources.WesternUnion, FaqResources.WesternUnion_07_question, FaqResources.WesternUnion_07_answer, bSinglePageExit);
                }),
                new MenuLinkItem(FaqResources.WesternUnion_08_question, () => {
                    return (ContentPage)new FaqDisplayPage(FaqResources.WesternUnion, FaqResources.WesternUnion_08_question, FaqResources.WesternUnion_08_answer, bSinglePageExit);
                }),
                new MenuLinkItem(FaqResources.WesternUnion_09_question, () => {
                    return (ContentPage)new FaqDisplayPage(FaqResources.WesternUnion, FaqResources.WesternUnion_09_question, FaqResources.WesternUnion_09_answer, bSinglePageExit);
                }),
                new MenuLinkItem(FaqResources.WesternUnion_10_question, () => {
                    return (ContentPage)new FaqDisplayPage(FaqResources.WesternUnion, FaqResources.WesternUnion_10_question, FaqResources.WesternUnion_10_answer, bSinglePageExit);
                }),
                new MenuLinkItem(FaqResources.WesternUnion_11_question, () => {
                    return (ContentPage)new FaqDisplayPage(FaqResources.WesternUnion, FaqResources.WesternUnion_11_question, FaqResources.WesternUnion_11_answer, bSinglePageExit);
                }),
                new MenuLinkItem(FaqResources.WesternUnion_12_question, () => {
                    return (ContentPage)new FaqDisplayPage(FaqResources.WesternUnion, FaqResources.WesternUnion_12_question, FaqResources.WesternUnion_12_answer, bSinglePageExit);
                }),
                new MenuLinkItem(FaqResources.WesternUnion_13_question, () => {
                    return (ContentPage)new FaqDisplayPage(FaqResources.WesternUnion, FaqResources.WesternUnion_13_question, FaqResources.WesternUnion_13_answer, bSinglePageExit);
                }),
                new MenuLinkItem(FaqResources.WesternUnion_14_question, () => {
                    return (ContentPage)new FaqDisplayPage(FaqResources.WesternUnion, FaqResources.WesternUnion_14_question, FaqResources.WesternUnion_14_answer, bSinglePageExit);
                }),
                new MenuLinkItem(FaqResources.WesternUnion_15_question, () => {
                    return (ContentPage)new FaqDisplayPage(FaqResources.WesternUnion, FaqResources.WesternUnion_15_question, FaqResources.WesternUnion_15_answer, bSinglePageExit);
                }),
                new MenuLinkItem(FaqResources.WesternUnion_16_question, () => {
                    return (ContentPage)new FaqDisplayPage(FaqResources.WesternUnion, FaqResources.WesternUnion_16_question, FaqResources.WesternUnion_16_answer, bSinglePageExit);
                }),
            };

            // Each row is a MultiLineMenuLinkCell whose text is bound to the item's Name by a
            // string path. The path is resolved at runtime, so renaming that property on
            // MenuLinkItem leaves the rows without text and gives no compile error.
            DataTemplate template = new DataTemplate(typeof(MultiLineMenuLinkCell));
            template.SetBinding(TextCell.TextProperty, "Name");

            StackLayout layout = new StackLayout();

            StackLayout faqLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.Fill,
            };

            // HasUnevenRows is left false, so every row is 85 units tall whatever the length of
            // its question. The multi-line cell has to fit within that height.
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
                // Clearing the selection at the end raises ItemSelected again with a null item.
                // This return stops that second event from pushing anything.
                if (e.SelectedItem == null) return;
                var item = (MenuLinkItem)e.SelectedItem;
                // Navigation.PushAsync needs this page to sit inside a NavigationPage. The call is
                // not awaited, so the selection is cleared while the new page is still being
                // shown.
                Navigation.PushAsync(item.PageFn());
                ((ListView)sender).SelectedItem = null;
            };

            faqLayout.Children.Add(view);
            layout.Children.Add(faqLayout);

            layout.BackgroundColor = Color.White;

            this.Content = layout;

        }
    }
}
