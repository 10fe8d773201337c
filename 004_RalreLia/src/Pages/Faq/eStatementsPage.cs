/*
 * Builds, in the constructor, an eStatements FAQ index of nine questions and pushes a
 * FaqDisplayPage for the tapped question. Layout and selection handling match DepositsPage.
 * Factory lambdas create a fresh detail page on each tap, and the list sits in two nested white
 * StackLayouts.
 */
using System.Collections.Generic;

using RalreLia.CustomRenderers;
using RalreLia.Helpers;

using System.Net.Http;
using Xamarin.Forms;
using RalreLia.Cells;

namespace RalreLia.Pages.Faq
{
    public class eStatementsPage : ContentPage
    {
        public eStatementsPage()
        {
            NavigationPage.SetBackButtonTitle(this, AppResources.StandardBackButtonText);

            ExitNavigationToolbarItem exitNavigationToolbarItem = new ExitNavigationToolbarItem(this);
            ToolbarItems.Add(exitNavigationToolbarItem);

            // No exit flag is taken here or forwarded to the detail pages.
            Title = FaqResources.eStatements;


            // create menu
            var menuItems = new List<MenuLinkItem>
            {
                new MenuLinkItem(FaqResources.eStatements_01_question, () => { return new FaqDisplayPage(FaqResources.eStatements, FaqResources.eStatements_01_question, FaqResources.eStatements_01_answer); }),
                new MenuLinkItem(FaqResources.eStatements_02_question, () => { return new FaqDisplayPage(FaqResources.eStatements, FaqResources.eStatements_02_question, FaqResources.eStatements_02_answer); }),
                new MenuLinkItem(FaqResources.eStatements_03_question, () => { return new FaqDisplayPage(FaqResources.eStatements, FaqResources.eStatements_03_question, FaqResources.eStatements_03_answer); }),
                new MenuLinkItem(FaqResources.eStatements_04_question, () => { return new FaqDisplayPage(FaqResources.eStatements, FaqResources.eStatements_04_question, FaqResources.eStatements_04_answer); }),
                new MenuLinkItem(FaqResources.eStatements_05_question, () => { return new FaqDisplayPage(FaqResources.eStatements, FaqResources.eStatements_05_question, FaqResources.eStatements_05_answer); }),
                new MenuLinkItem(FaqResources.eStatements_06_question, () => { return new FaqDisplayPage(FaqResources.eStatements, FaqResources.eStatements_06_question, FaqResources.eStatements_06_answer); }),
                new MenuLinkItem(FaqResources.eStatements_07_question, () => { return new FaqDisplayPage(FaqResources.eStatements, FaqResources.eStatements_07_question, FaqResources.eStatements_07_answer); }),
                new MenuLinkItem(FaqResources.eStatements_08_question, () => { return new FaqDisplayPage(FaqResources.eStatements, FaqResources.eStatements_08_question, FaqResources.eStatements_08_answer); }),
                new MenuLinkItem(FaqResources.eStatements_09_question, () => { return new FaqDisplayPage(FaqResources.eStatements, FaqResources.eStatements_09_question, FaqResources.eStatements_09_answer); }),
            };

            // The cell text binds to MenuLinkItem through the string "Name", so renaming that
            // property breaks the binding only at run time.
            var template = new DataTemplate(typeof(MultiLineMenuLinkCell));
            template.SetBinding(TextCell.TextProperty, "Name");


            var stackLayout = new StackLayout();
            var sl = new StackLayout { VerticalOptions = LayoutOptions.Fill };

            // Rows are a fixed 85 units tall, and the list is Start-aligned within the inner
            // layout, which fills its parent.
            var menuList = new ListView
            {
                VerticalOptions = LayoutOptions.Start,
                BackgroundColor = Color.White,
                ItemsSource = menuItems,
                ItemTemplate = template,
                SeparatorColor = Color.Gray,
                RowHeight = 85,
            };

            menuList.ItemSelected += (sender, e) =>
            {
                // Returns on the null selection raised when the handler clears SelectedItem below.
                // That clear is what lets the same question be tapped again.
                if (e.SelectedItem == null)
                {
                    return;
                }

                var info = (MenuLinkItem)e.SelectedItem;
                // PageFn is called without a null check, so every entry must supply a page
                // function.
                Navigation.PushAsync(info.PageFn());
                ((ListView)sender).SelectedItem = null;
            };


            sl.Children.Add(menuList);
            stackLayout.Children.Add(sl);

            // The outer layout is white too, so the space below the nine rows matches the list
            // background.
            stackLayout.BackgroundColor = Color.White;
            Content = stackLayout;
        }
    }
}
