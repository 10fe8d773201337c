/*
 * Builds, in the constructor, a deposits FAQ index of fourteen questions. When a row is tapped, it
 * pushes a FaqDisplayPage with the matching question and answer text. Every row carries a factory
 * lambda, so a detail page is created only on selection, and a new one is built on each tap. The
 * list sits inside two nested white StackLayouts that become the page content.
 */
using System.Collections.Generic;

using RalreLia.CustomRenderers;
using RalreLia.Helpers;

using System.Net.Http;
using Xamarin.Forms;
using RalreLia.Cells;

namespace RalreLia.Pages.Faq
{
    public class DepositsPage : ContentPage
    {
        public DepositsPage()
        {
            NavigationPage.SetBackButtonTitle(this, AppResources.StandardBackButtonText);

            ExitNavigationToolbarItem exitNavigationToolbarItem = new ExitNavigationToolbarItem(this);
            ToolbarItems.Add(exitNavigationToolbarItem);

            // This page takes no exit flag and passes none to its detail pages.
            Title = FaqResources.Deposits;


            // create menu
            var menuItems = new List<MenuLinkItem>
            {
                new MenuLinkItem(FaqResources.Deposits_01_question, () => { return new FaqDisplayPage(FaqResources.Deposits, FaqResources.Deposits_01_question, FaqResources.Deposits_01_answer); }),
                new MenuLinkItem(FaqResources.Deposits_02_question, () => { return new FaqDisplayPage(FaqResources.Deposits, FaqResources.Deposits_02_question, FaqResources.Deposits_02_answer); }),
                new MenuLinkItem(FaqResources.Deposits_03_question, () => { return new FaqDisplayPage(FaqResources.Deposits, FaqResources.Deposits_03_question, FaqResources.Deposits_03_answer); }),
                new MenuLinkItem(FaqResources.Deposits_04_question, () => { return new FaqDisplayPage(FaqResources.Deposits, FaqResources.Deposits_04_question, FaqResources.Deposits_04_answer); }),
                new MenuLinkItem(FaqResources.Deposits_05_question, () => { return new FaqDisplayPage(FaqResources.Deposits, FaqResources.Deposits_05_question, FaqResources.Deposits_05_answer); }),
                new MenuLinkItem(FaqResources.Deposits_06_question, () => { return new FaqDisplayPage(FaqResources.Deposits, FaqResources.Deposits_06_question, FaqResources.Deposits_06_answer); }),
                new MenuLinkItem(FaqResources.Deposits_07_question, () => { return new FaqDisplayPage(FaqResources.Deposits, FaqResources.Deposits_07_question, FaqResources.Deposits_07_answer); }),
                new MenuLinkItem(FaqResources.Deposits_08_question, () => { return new FaqDisplayPage(FaqResources.Deposits, FaqResources.Deposits_08_question, FaqResources.Deposits_08_answer); }),
                new MenuLinkItem(FaqResources.Deposits_09_question, () => { return new FaqDisplayPage(FaqResources.Deposits, FaqResources.Deposits_09_question, FaqResources.Deposits_09_answer); }),
                new MenuLinkItem(FaqResources.Deposits_10_question, () => { return new FaqDisplayPage(FaqResources.Deposits, FaqResources.Deposits_10_question, FaqResources.Deposits_10_answer); }),
                new MenuLinkItem(FaqResources.Deposits_11_question, () => { return new FaqDisplayPage(FaqResources.Deposits, FaqResources.Deposits_11_question, FaqResources.Deposits_11_answer); }),
                new MenuLinkItem(FaqResources.Deposits_12_question, () => { return new FaqDisplayPage(FaqResources.Deposits, FaqResources.Deposits_12_question, FaqResources.Deposits_12_answer); }),
                new MenuLinkItem(FaqResources.Deposits_13_question, () => { return new FaqDisplayPage(FaqResources.Deposits, FaqResources.Deposits_13_question, FaqResources.Deposits_13_answer); }),
                new MenuLinkItem(FaqResources.Deposits_14_question, () => { return new FaqDisplayPage(FaqResources.Deposits, FaqResources.Deposits_14_question, FaqResources.Deposits_14_answer); }),
            };

            // Rows use MultiLineMenuLinkCell, and the text is bound through the property-name
            // string "Name". MenuLinkItem must keep a public property with exactly that name, or
            // the binding fails silently at run time with no compile error.
            var template = new DataTemplate(typeof(MultiLineMenuLinkCell));
            template.SetBinding(TextCell.TextProperty, "Name");


            var stackLayout = new StackLayout();
            // The inner layout fills its parent, and the ListView itself is Start-aligned within
            // it.
            var sl = new StackLayout { VerticalOptions = LayoutOptions.Fill };

            // Each row is a fixed 85 units tall, because HasUnevenRows is not set.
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
                // Clearing SelectedItem below raises ItemSelected again with null, and this early
                // return absorbs that second event. The clear itself lets the same row be tapped
                // again.
                if (e.SelectedItem == null)
                {
                    return;
                }

                var info = (MenuLinkItem)e.SelectedItem;
                // PageFn is called here with no null check. Every entry above supplies a function,
                // so an added entry with a null function would throw when tapped.
                Navigation.PushAsync(info.PageFn());
                ((ListView)sender).SelectedItem = null;
            };


            sl.Children.Add(menuList);
            stackLayout.Children.Add(sl);

            // The white background on the outer layout keeps the area below a short list the same
            // colour as the list.
            stackLayout.BackgroundColor = Color.White;
            Content = stackLayout;
        }
    }
}
