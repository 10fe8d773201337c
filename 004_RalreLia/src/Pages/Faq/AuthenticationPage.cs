/*
 * Builds a fixed list of 22 authentication questions in the constructor and shows it in a white
 * list view; tapping a row pushes a new answer page built from that row's question and answer
 * resources. Each row holds a factory lambda rather than a page, so an answer page is only created
 * when its row is tapped, and a fresh one is created on every tap. The selection is cleared after
 * each push so the same row can be tapped again. This page takes no constructor flag and always
 * passes false as the answer page's last argument.
 */
using System.Collections.Generic;
using RalreLia.Cells;
using RalreLia.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace RalreLia.Pages.Faq
{
    public class AuthenticationPage : ContentPage
    {
        public AuthenticationPage()
        {
            // The back button title shows on pages pushed over this one, so it is set here for the
            // answer pages this list opens.
            NavigationPage.SetBackButtonTitle(this, AppResources.StandardBackButtonText);
            ExitNavigationToolbarItem exitToolbarItem = new ExitNavigationToolbarItem(this, true);
            ToolbarItems.Add(exitToolbarItem);
            Title = FaqResources.Authentication;

            // Each entry pairs the row text with a lambda whose page is created only on selection,
            // and every entry passes the same section title and a literal false as the final
            // argument.
            List<MenuLinkItem> categories = new List<MenuLinkItem>
            {
                new MenuLinkItem(FaqResources.Auth_01_question, () => new FaqDisplayPage(FaqResources.Authentication, FaqResources.Auth_01_question, FaqResources.Auth_01_answer, false)),
                new MenuLinkItem(FaqResources.Auth_02_question, () => new FaqDisplayPage(FaqResources.Authentication, FaqResources.Auth_02_question, FaqResources.Auth_02_answer, false)),
                new MenuLinkItem(FaqResources.Auth_03_question, () => new FaqDisplayPage(FaqResources.Authentication, FaqResources.Auth_03_question, FaqResources.Auth_03_answer, false)),
                new MenuLinkItem(FaqResources.Auth_04_question, () => new FaqDisplayPage(FaqResources.Authentication, FaqResources.Auth_04_question, FaqResources.Auth_04_answer, false)),
                new MenuLinkItem(FaqResources.Auth_05_question, () => new FaqDisplayPage(FaqResources.Authentication, FaqResources.Auth_05_question, FaqResources.Auth_05_answer, false)),
                new MenuLinkItem(FaqResources.Auth_06_question, () => new FaqDisplayPage(FaqResources.Authentication, FaqResources.Auth_06_question, FaqResources.Auth_06_answer, false)),
                new MenuLinkItem(FaqResources.Auth_07_question, () => new FaqDisplayPage(FaqResources.Authentication, FaqResources.Auth_07_question, FaqResources.Auth_07_answer, false)),
                new MenuLinkItem(FaqResources.Auth_08_question, () => new FaqDisplayPage(FaqResources.Authentication, FaqResources.Auth_08_question, FaqResources.Auth_08_answer, false)),
                new MenuLinkItem(FaqResources.Auth_09_question, () => new FaqDisplayPage(FaqResources.Authentication, FaqResources.Auth_09_question, FaqResources.Auth_09_answer, false)),
                new MenuLinkItem(FaqResources.Auth_10_question, () => new FaqDisplayPage(FaqResources.Authentication, FaqResources.Auth_10_question, FaqResources.Auth_10_answer, false)),
                new MenuLinkItem(FaqResources.Auth_11_question, () => new FaqDisplayPage(FaqResources.Authentication, FaqResources.Auth_11_question, FaqResources.Auth_11_answer, false)),
                new MenuLinkItem(FaqResources.Auth_12_question, () => new FaqDisplayPage(FaqResources.Authentication, FaqResources.Auth_12_question, FaqResources.Auth_12_answer, false)),
                new MenuLinkItem(FaqResources.Auth_13_question, () => new FaqDisplayPage(FaqResources.Authentication, FaqResources.Auth_13_question, FaqResources.Auth_13_answer, false)),
                new MenuLinkItem(FaqResources.Auth_14_question, () => new FaqDisplayPage(FaqResources.Authentication, FaqResources.Auth_14_question, FaqResources.Auth_14_answer, false)),
                new MenuLinkItem(FaqResources.Auth_15_question, () => new FaqDisplayPage(FaqResources.Authentication, FaqResources.Auth_15_question, FaqResources.Auth_15_answer, false)),
                new MenuLinkItem(FaqResources.Auth_16_question, () => new FaqDisplayPage(FaqResources.Authentication, FaqResources.Auth_16_question, FaqResources.Auth_16_answer, false)),
                new MenuLinkItem(FaqResources.Auth_17_question, () => new FaqDisplayPage(FaqResources.Authentication, FaqResources.Auth_17_question, FaqResources.Auth_17_answer, false)),
                new MenuLinkItem(FaqResources.Auth_18_question, () => new FaqDisplayPage(FaqResources.Authentication, FaqResources.Auth_18_question, FaqResources.Auth_18_answer, false)),
                new MenuLinkItem(FaqResources.Auth_19_question, () => new FaqDisplayPage(FaqResources.Authentication, FaqResources.Auth_19_question, FaqResources.Auth_19_answer, false)),
                new MenuLinkItem(FaqResources.Auth_20_question, () => new FaqDisplayPage(FaqResources.Authentication, FaqResources.Auth_20_question, FaqResources.Auth_20_answer, false)),
                new MenuLinkItem(FaqResources.Auth_21_question, () => new FaqDisplayPage(FaqResources.Authentication, FaqResources.Auth_21_question, FaqResources.Auth_21_answer, false)),
                new MenuLinkItem(FaqResources.Auth_22_question, () => new FaqDisplayPage(FaqResources.Authentication, FaqResources.Auth_22_question, FaqResources.Auth_22_answer, false)),
            };

            // One template serves all rows, and its Text is bound to each MenuLinkItem's Name by
            // string path, so renaming that property breaks the row text only at run time.
            DataTemplate cellTemplate = new DataTemplate(typeof(MultiLineMenuLinkCell));
            cellTemplate.SetBinding(TextCell.TextProperty, "Name");

            StackLayout container = new StackLayout();
            // The bare brace block below only scopes the list view variable; the outer container
            // holds navContainer, which holds the list.
            StackLayout navContainer = new StackLayout { VerticalOptions = LayoutOptions.Fill };
            {
                // Every row is 85 high whatever the question length, and ItemsSource is a plain
                // List, which raises no change notifications, so later edits to it would not show.
                ListView view = new ListView
                {
                    VerticalOptions = LayoutOptions.Start,
                    BackgroundColor = Color.White,
                    ItemsSource = categories,
                    ItemTemplate = cellTemplate,
                    SeparatorColor = Color.Gray,
                    RowHeight = 85
                };
                // ItemSelected fires only when the selection changes, so the selection is cleared
                // after navigating to let the same row be chosen again; that clearing raises this
                // event once more with a null item, which the guard below ignores.
                view.ItemSelected += (sender, e) => {
                    if (e.SelectedItem == null)
                    {
                        return;
                    }
                    MenuLinkItem item = (MenuLinkItem)e.SelectedItem;

                    // PageFn is invoked directly, so every entry must supply one, and the cast
                    // expects every item to be a MenuLinkItem; the push is started but not awaited
                    // before the selection is reset.
                    Navigation.PushAsync(item.PageFn());
                    ((ListView)sender).SelectedItem = null;
                };
                navContainer.Children.Add(view);
            }
            container.Children.Add(navContainer);

            container.BackgroundColor = Color.White;
            Content = container;
        }
    }
}
