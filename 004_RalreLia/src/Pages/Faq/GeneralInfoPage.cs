/*
 * Lists the four general-information questions. Tapping one pushes a FaqDisplayPage built from the
 * matching question and answer resources, titled with the category name. It follows FaqPage's list
 * and selection pattern, but uses MultiLineMenuLinkCell so long questions can wrap.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using RalreLia.Cells;
using RalreLia.Helpers;

//  General Info Page

namespace RalreLia.Pages.Faq
{
    public class GeneralInfoPage : ContentPage
    {
        public GeneralInfoPage()
        {

            // This is necessary to enable the and set the Back button label for the PageHolder without a Title
            NavigationPage.SetBackButtonTitle(this, AppResources.StandardBackButtonText);

            ExitNavigationToolbarItem exitToolbarItem = new ExitNavigationToolbarItem(this, true);
            ToolbarItems.Add(exitToolbarItem);

            Title = FaqResources.GeneralInformation;

            // Each question resource serves as both the row text and the question on the answer
            // page, so the two always match. To add an entry, add another resource pair here in
            // display order.
            List<MenuLinkItem> generalInfoPageLinkList = new List<MenuLinkItem>{
                new MenuLinkItem(FaqResources.General_01_question, () => new FaqDisplayPage(FaqResources.GeneralInformation, FaqResources.General_01_question, FaqResources.General_01_answer)),
                new MenuLinkItem(FaqResources.General_02_question, () => new FaqDisplayPage(FaqResources.GeneralInformation, FaqResources.General_02_question, FaqResources.General_02_answer)),
                new MenuLinkItem(FaqResources.General_03_question, () => new FaqDisplayPage(FaqResources.GeneralInformation, FaqResources.General_03_question, FaqResources.General_03_answer)),
                new MenuLinkItem(FaqResources.General_04_question, () => new FaqDisplayPage(FaqResources.GeneralInformation, FaqResources.General_04_question, FaqResources.General_04_answer))
            };
            var itemTemplate = new DataTemplate(typeof(MultiLineMenuLinkCell));
            itemTemplate.SetBinding(TextCell.TextProperty, "Name");

            var outerLayout = new StackLayout();
            var mainLayout = new StackLayout { VerticalOptions = LayoutOptions.Fill };
            // HeightRequest 350 limits the list height. Four rows of 85 need 340, so every entry
            // fits.
            var listView = new ListView
            {
                HeightRequest = 350,
                VerticalOptions = LayoutOptions.Start,
                BackgroundColor = Color.White,
                ItemsSource = generalInfoPageLinkList,
                ItemTemplate = itemTemplate,
                SeparatorColor = Color.Gray,
                RowHeight = 85
            };

            // The null check skips the second ItemSelected event raised when the selection is
            // cleared below.
            listView.ItemSelected += (sender, e) =>
            {
                if (e.SelectedItem == null)
                {
                    return;
                }

                var selectedItem = (MenuLinkItem)e.SelectedItem;
                // A new FaqDisplayPage is built on each tap, so nothing is shared between visits.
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
