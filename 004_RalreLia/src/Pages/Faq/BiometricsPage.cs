/*
 * Shows the biometrics FAQ as a list whose rows open either a plain answer page or an answer page
 * with links, depending on the entry. The constructor only sets the title, toolbar and iOS safe
 * area; FillOutScreen builds the list on the first OnAppearing and keeps it in the categories
 * field, whose null value is the only sign that building is still due. The constructor flag is
 * stored in a readonly field and read by each row's lambda when its answer page is created, so all
 * answer pages opened from here share it.
 */
using System.Collections.Generic;
using RalreLia.Cells;
using RalreLia.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;

namespace RalreLia.Pages.Faq
{
    public class BiometricsPage : ContentPage
    {
        /// <summary>
        /// Null until the first OnAppearing; once set, it marks the screen as built and is also the
        /// list view's ItemsSource.
        /// </summary>
        private List<MenuLinkItem> categories;
        /// <summary>
        /// Copied from the constructor argument, which defaults to false, and passed unchanged as
        /// the last flag argument to every answer page.
        /// </summary>
        private readonly bool bSinglePageExit;
        public BiometricsPage(bool _bSinglePageExit=false)
        {
            this.bSinglePageExit = _bSinglePageExit;

            NavigationPage.SetBackButtonTitle(this, AppResources.StandardBackButtonText);

            // Keeps the page content inside the iOS safe area insets; this platform-specific
            // setting has no effect on other platforms.
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<iOS>(), true);

            ExitNavigationToolbarItem exitToolbarItem = new ExitNavigationToolbarItem(this, true);
            ToolbarItems.Add(exitToolbarItem);
            Title = FaqResources.Biometrics;
        }

        /// <summary>
        /// OnAppearing runs again whenever this page returns to the top of the stack, such as after
        /// backing out of an answer page, so the null check builds the list once and keeps the
        /// existing one afterwards.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (categories == null)
            {
                FillOutScreen();
            }
        }

        private void FillOutScreen()
        {
            // Most rows open a FaqDisplayPage, while rows 15, 16 and 19 open a FaqDisplayLinkPage
            // with extra link resources. Row 16 uses a longer argument list: it passes its phone
            // resource twice before the flag and its URL pair after it.
            categories = new List<MenuLinkItem>
            {
                new MenuLinkItem(FaqResources.Biometrics_01_question, () => new FaqDisplayPage(FaqResources.Biometrics, FaqResources.Biometrics_01_question, FaqResources.Biometrics_01_answer, this.bSinglePageExit)),
                new MenuLinkItem(FaqResources.Biometrics_02_question, () => new FaqDisplayPage(FaqResources.Biometrics, FaqResources.Biometrics_02_question, FaqResources.Biometrics_02_answer, this.bSinglePageExit)),
                new MenuLinkItem(FaqResources.Biometrics_03_question, () => new FaqDisplayPage(FaqResources.Biometrics, FaqResources.Biometrics_03_question, FaqResources.Biometrics_03_answer, this.bSinglePageExit)),
                new MenuLinkItem(FaqResources.Biometrics_04_question, () => new FaqDisplayPage(FaqResources.Biometrics, FaqResources.Biometrics_04_question, FaqResources.Biometrics_04_answer, this.bSinglePageExit)),
                new MenuLinkItem(FaqResources.Biometrics_05_question, () => new FaqDisplayPage(FaqResources.Biometrics, FaqResources.Biometrics_05_question, FaqResources.Biometrics_05_answer, this.bSinglePageExit)),
                new MenuLinkItem(FaqResources.Biometrics_06_question, () => new FaqDisplayPage(FaqResources.Biometrics, FaqResources.Biometrics_06_question, FaqResources.Biometrics_06_answer, this.bSinglePageExit)),
                new MenuLinkItem(FaqResources.Biometrics_07_question, () => new FaqDisplayPage(FaqResources.Biometrics, FaqResources.Biometrics_07_question, FaqResources.Biometrics_07_answer, this.bSinglePageExit)),
                new MenuLinkItem(FaqResources.Biometrics_08_question, () => new FaqDisplayPage(FaqResources.Biometrics, FaqResources.Biometrics_08_question, FaqResources.Biometrics_08_answer, this.bSinglePageExit)),
                new MenuLinkItem(FaqResources.Biometrics_09_question, () => new FaqDisplayPage(FaqResources.Biometrics, FaqResources.Biometrics_09_question, FaqResources.Biometrics_09_answer, this.bSinglePageExit)),
                new MenuLinkItem(FaqResources.Biometrics_10_question, () => new FaqDisplayPage(FaqResources.Biometrics, FaqResources.Biometrics_10_question, FaqResources.Biometrics_10_answer, this.bSinglePageExit)),
                new MenuLinkItem(FaqResources.Biometrics_11_question, () => new FaqDisplayPage(FaqResources.Biometrics, FaqResources.Biometrics_11_question, FaqResources.Biometrics_11_answer, this.bSinglePageExit)),
                new MenuLinkItem(FaqResources.Biometrics_12_question, () => new FaqDisplayPage(FaqResources.Biometrics, FaqResources.Biometrics_12_question, FaqResources.Biometrics_12_answer, this.bSinglePageExit)),
                new MenuLinkItem(FaqResources.Biometrics_13_question, () => new FaqDisplayPage(FaqResources.Biometrics, FaqResources.Biometrics_13_question, FaqResources.Biometrics_13_answer, this.bSinglePageExit)),
                new MenuLinkItem(FaqResources.Biometrics_14_question, () => new FaqDisplayPage(FaqResources.Biometrics, FaqResources.Biometrics_14_question, FaqResources.Biometrics_14_answer, this.bSinglePageExit)),
                new MenuLinkItem(FaqResources.Biometrics_15_question, () => new FaqDisplayLinkPage(FaqResources.Biometrics, FaqResources.Biometrics_15_question, FaqResources.Biometrics_15_answer, FaqResources.Biometrics_15_answer_URL, FaqResources.Biometrics_15_answer_URLLink, this.bSinglePageExit)),
                new MenuLinkItem(FaqResources.Biometrics_16_question, () => new FaqDisplayLinkPage(FaqResources.Biometrics, FaqResources.Biometrics_16_question, FaqResources.Biometrics_16_answer,
                    FaqResources.Biometrics_16_answer_Phone, FaqResources.Biometrics_16_answer_Phone, this.bSinglePageExit, FaqResources.Biometrics_16_answer_URL, FaqResources.Biometrics_16_answer_URLLink)),
                new MenuLinkItem(FaqResources.Biometrics_17_question, () => new FaqDisplayPage(FaqResources.Biometrics, FaqResources.Biometrics_17_question, FaqResources.Biometrics_17_answer, this.bSinglePageExit)),
                new MenuLinkItem(FaqResources.Biometrics_18_question, () => new FaqDisplayPage(FaqResources.Biometrics, FaqResources.Biometrics_18_question, FaqResources.Biometrics_18_answer, this.bSinglePageExit)),
                new MenuLinkItem(FaqResources.Biometrics_19_question, () => new FaqDisplayLinkPage(FaqResources.Biometrics, FaqResources.Biometrics_19_question, FaqResources.Biometrics_19_answer, FaqResources.Biometrics_19_answer_URL, FaqResources.Biometrics_19_answer_URLLink, this.bSinglePageExit)),
                new MenuLinkItem(FaqResources.Biometrics_20_question, () => new FaqDisplayPage(FaqResources.Biometrics, FaqResources.Biometrics_20_question, FaqResources.Biometrics_20_answer, this.bSinglePageExit)),
            };

            // Rows get their template from MenuCellDataTemplateSelector, which picks one per item,
            // instead of one fixed template with a Name binding; the list is the page's whole
            // content, with no wrapping layout.
            ListView list = new ListView
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                BackgroundColor = Color.White,
                ItemsSource = categories,
                ItemTemplate = new MenuCellDataTemplateSelector(),
                SeparatorColor = Color.Gray,
                RowHeight = 85
            };
           
            // A null SelectedItem arrives when the selection is cleared below, so the body is
            // skipped then. Items whose PageFn is null are only deselected, with no navigation,
            // and the cast expects every item to be a MenuLinkItem.
            list.ItemSelected += (sender, e) => {
                if (e.SelectedItem != null)
                {
                    MenuLinkItem item = (MenuLinkItem)e.SelectedItem;
                    if (item.PageFn != null)
                    {
                        // The push is not awaited; the selection is reset right after it starts so
                        // the same row can be tapped again.
                        Navigation.PushAsync(item.PageFn());
                    }
                    ((ListView)sender).SelectedItem = null;
                }
            };
            // Because Content is assigned here rather than in the constructor, the page has no
            // content until its first appearance.
            Content = list;
        }
    }
}
