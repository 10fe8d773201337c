/*
 * Lists 22 debit card questions and opens an answer page for the tapped one, choosing among three
 * page types per entry: a plain answer, an answer with a bulleted list, or an answer with a link.
 * Everything is built in the constructor, and the optional bSinglePageExit argument is captured by
 * each row's lambda and passed to whichever answer page that row creates. Rows hold factories, so
 * answer pages are created fresh on every tap, and the list's selection is reset after each push
 * so a row can be reopened.
 */
using System.Collections.Generic;
using RalreLia.Cells;
using RalreLia.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace RalreLia.Pages.Faq
{
    public class CardManagementPage : ContentPage
    {
        /// <summary>
        /// bSinglePageExit is a parameter rather than a field, so it survives only through the
        /// closures in the rows below; it defaults to false.
        /// </summary>
        public CardManagementPage(bool bSinglePageExit=false)
        {
            NavigationPage.SetBackButtonTitle(this, AppResources.StandardBackButtonText);
            ExitNavigationToolbarItem exitToolbarItem = new ExitNavigationToolbarItem(this, true);
            ToolbarItems.Add(exitToolbarItem);
            Title = FaqResources.DebitCard;
            // AutomationId gives UI tests a fixed handle for this page that does not depend on the
            // localized title text.
            AutomationId = AutomationLabelResources.Faq_CardManagementPage;

            // Rows 2 and 19 build a FaqDisplayBulletListPage from three bullet resources each; row
            // 2 passes string.Empty in the slot where row 19 passes its trailer resource. Row 4
            // builds a FaqDisplayLinkPage from its link text and link resources, and every other
            // row uses FaqDisplayPage.
            List<MenuLinkItem> categories = new List<MenuLinkItem>
            {
                new MenuLinkItem(FaqResources.DebitCard_01_question, () => new FaqDisplayPage(FaqResources.DebitCard, FaqResources.DebitCard_01_question, FaqResources.DebitCard_01_answer, bSinglePageExit)),
                new MenuLinkItem(FaqResources.DebitCard_02_question, () => new FaqDisplayBulletListPage(FaqResources.DebitCard, FaqResources.DebitCard_02_question, FaqResources.DebitCard_02_answer, string.Empty,
                                                                                    new string[] {FaqResources.DebitCard_02_answer_Bullet01, FaqResources.DebitCard_02_answer_Bullet02, FaqResources.DebitCard_02_answer_Bullet03}, bSinglePageExit)),
                new MenuLinkItem(FaqResources.DebitCard_03_question, () => new FaqDisplayPage(FaqResources.DebitCard, FaqResources.DebitCard_03_question, FaqResources.DebitCard_03_answer, bSinglePageExit)),
                new MenuLinkItem(FaqResources.DebitCard_04_question, () => new FaqDisplayLinkPage(FaqResources.DebitCard, FaqResources.DebitCard_04_question, FaqResources.DebitCard_04_answer, FaqResources.DebitCard_04_answerURLText, FaqResources.DebitCard_04_answerURL, bSinglePageExit)),
                new MenuLinkItem(FaqResources.DebitCard_05_question, () => new FaqDisplayPage(FaqResources.DebitCard, FaqResources.DebitCard_05_question, FaqResources.DebitCard_05_answer, bSinglePageExit)),
                new MenuLinkItem(FaqResources.DebitCard_06_question, () => new FaqDisplayPage(FaqResources.DebitCard, FaqResources.DebitCard_06_question, FaqResources.DebitCard_06_answer, bSinglePageExit)),
                new MenuLinkItem(FaqResources.DebitCard_07_question, () => new FaqDisplayPage(FaqResources.DebitCard, FaqResources.DebitCard_07_question, FaqResources.DebitCard_07_answer, bSinglePageExit)),
                new MenuLinkItem(FaqResources.DebitCard_08_question, () => new FaqDisplayPage(FaqResources.DebitCard, FaqResources.DebitCard_08_question, FaqResources.DebitCard_08_answer, bSinglePageExit)),
                new MenuLinkItem(FaqResources.DebitCard_09_question, () => new FaqDisplayPage(FaqResources.DebitCard, FaqResources.DebitCard_09_question, FaqResources.DebitCard_09_answer, bSinglePageExit)),
                new MenuLinkItem(FaqResources.DebitCard_10_question, () => new FaqDisplayPage(FaqResources.DebitCard, FaqResources.DebitCard_10_question, FaqResources.DebitCard_10_answer, bSinglePageExit)),
                new MenuLinkItem(FaqResources.DebitCard_11_question, () => new FaqDisplayPage(FaqResources.DebitCard, FaqResources.DebitCard_11_question, FaqResources.DebitCard_11_answer, bSinglePageExit)),
                new MenuLinkItem(FaqResources.DebitCard_12_question, () => new FaqDisplayPage(FaqResources.DebitCard, FaqResources.DebitCard_12_question, FaqResources.DebitCard_12_answer, bSinglePageExit)),
                new MenuLinkItem(FaqResources.DebitCard_13_question, () => new FaqDisplayPage(FaqResources.DebitCard, FaqResources.DebitCard_13_question, FaqResources.DebitCard_13_answer, bSinglePageExit)),
                new MenuLinkItem(FaqResources.DebitCard_14_question, () => new FaqDisplayPage(FaqResources.DebitCard, FaqResources.DebitCard_14_question, FaqResources.DebitCard_14_answer, bSinglePageExit)),
                new MenuLinkItem(FaqResources.DebitCard_15_question, () => new FaqDisplayPage(FaqResources.DebitCard, FaqResources.DebitCard_15_question, FaqResources.DebitCard_15_answer, bSinglePageExit)),
                new MenuLinkItem(FaqResources.DebitCard_16_question, () => new FaqDisplayPage(FaqResources.DebitCard, FaqResources.DebitCard_16_question, FaqResources.DebitCard_16_answer, bSinglePageExit)),
                new MenuLinkItem(FaqResources.DebitCard_17_question, () => new FaqDisplayPage(FaqResources.DebitCard, FaqResources.DebitCard_17_question, FaqResources.DebitCard_17_answer, bSinglePageExit)),
                new MenuLinkItem(FaqResources.DebitCard_18_question, () => new FaqDisplayPage(FaqResources.DebitCard, FaqResources.DebitCard_18_question, FaqResources.DebitCard_18_answer, bSinglePageExit)),
                new MenuLinkItem(FaqResources.DebitCard_19_question, () => new FaqDisplayBulletListPage(FaqResources.DebitCard, FaqResources.DebitCard_19_question, FaqResources.DebitCard_19_answer, FaqResources.DebitCard_19_answer_Trailer,
                new string[] {FaqResources.DebitCard_19_answer_Bullet01, FaqResources.DebitCard_19_answer_Bullet02, FaqResources.DebitCard_19_answer_Bullet03}, bSinglePageExit)),
                new MenuLinkItem(FaqResources.DebitCard_20_question, () => new FaqDisplayPage(FaqResources.DebitCard, FaqResources.DebitCard_20_question, FaqResources.DebitCard_20_answer, bSinglePageExit)),
                new MenuLinkItem(FaqResources.DebitCard_21_question, () => new FaqDisplayPage(FaqResources.DebitCard, FaqResources.DebitCard_21_question, FaqResources.DebitCard_21_answer, bSinglePageExit)),
                new MenuLinkItem(FaqResources.DebitCard_22_question, () => new FaqDisplayPage(FaqResources.DebitCard, FaqResources.DebitCard_22_question, FaqResources.DebitCard_22_answer, bSinglePageExit)),
            };

            // Text on each created cell is bound to the item's Name by string path, so a renamed
            // or missing property shows up only at run time.
            DataTemplate cellTemplate = new DataTemplate(typeof(MultiLineMenuLinkCell));
            cellTemplate.SetBinding(TextCell.TextProperty, "Name");

            StackLayout container = new StackLayout();
            // The bare brace block below only scopes the list view variable; navContainer holds
            // the list and is itself placed inside container.
            StackLayout navContainer = new StackLayout { VerticalOptions = LayoutOptions.Fill };
            {
                // Every row is 85 high whatever the question length, and the plain List raises no
                // change notifications, so later edits to it would not reach the screen.
                ListView view = new ListView
                {
                    VerticalOptions = LayoutOptions.Start,
                    BackgroundColor = Color.White,
                    ItemsSource = categories,
                    ItemTemplate = cellTemplate,
                    SeparatorColor = Color.Gray,
                    RowHeight = 85
                };
                // Clearing the selection raises ItemSelected again with a null item, which this
                // guard returns on; without the clearing, a second tap on the same row would raise
                // no event.
                view.ItemSelected += (sender, e) => {
                    if (e.SelectedItem == null)
                    {
                        return;
                    }
                    MenuLinkItem item = (MenuLinkItem)e.SelectedItem;

                    // PageFn is invoked without a check, so every row here must supply one; the
                    // push is started but not awaited before the selection is reset.
                    Navigation.PushAsync(item.PageFn());
                    ((ListView)sender).SelectedItem = null;
                };
                navContainer.Children.Add(view);
            }
            container.Children.Add(navContainer);

            container.BackgroundColor = Color.White;
            // The outer container and the list each set their own white background, so the area
            // below a short list also stays white.
            Content = container;

        }
    }
}
