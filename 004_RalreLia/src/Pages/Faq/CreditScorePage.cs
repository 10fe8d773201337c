/*
 * Shows a credit-score FAQ index as a list whose rows are either section subtitles or questions,
 * and opens a detail page for the tapped question. The list is built on the first OnAppearing
 * rather than in the constructor. It is kept in the categories field so that later appearances
 * reuse it. Each question row holds a factory lambda, so its detail page is created only when the
 * row is tapped: a FaqDisplayPage, or a FaqDisplayLinkPage for entries with phone or URL data. The
 * constructor's bSinglePageExit flag is forwarded to every detail page.
 */
using System.Collections.Generic;

using RalreLia.CustomRenderers;
using RalreLia.Helpers;

using System.Net.Http;
using Xamarin.Forms;
using RalreLia.Cells;
using Xamarin.Essentials;

namespace RalreLia.Pages.Faq
{
    public class CreditScorePage : ContentPage
    {
        /// <summary>
        /// Null until FillOutScreen first runs; OnAppearing treats that null as the only sign that
        /// the screen still needs building.
        /// </summary>
        List<MenuLinkItem> categories;

        /// <summary>
        /// Captured by every row lambda and handed to each detail page that the lambda creates.
        /// </summary>
        bool bSinglePageExit;

        public CreditScorePage(bool _bSinglePageExit = false)
        {
            bSinglePageExit = _bSinglePageExit;

            NavigationPage.SetBackButtonTitle(this, AppResources.StandardBackButtonText);

            ExitNavigationToolbarItem exitNavigationToolbarItem = new ExitNavigationToolbarItem(this);
            ToolbarItems.Add(exitNavigationToolbarItem);

            Title = FaqResources.CreditScore;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // OnAppearing fires again each time a pushed detail page is popped, so this check
            // keeps the list from being rebuilt and reassigned to Content on every return.
            if (categories == null)
            {
                FillOutScreen();
            }
        }

        private void FillOutScreen()
        {
            // Rows appear in list order. Entries with a null page function are subtitle rows, and
            // the selection handler below skips navigation for them. The sixteenth entry also
            // passes a URL text and a link to FaqDisplayLinkPage.
            categories = new List<MenuLinkItem>
            {
                new MenuLinkItem(FaqResources.CreditScore_01_subtitle, null),
                new MenuLinkItem(FaqResources.CreditScore_01_question, () => { return new FaqDisplayPage(FaqResources.CreditScore, FaqResources.CreditScore_01_question, FaqResources.CreditScore_01_answer, bSinglePageExit); }),
                new MenuLinkItem(FaqResources.CreditScore_02_question, () => { return new FaqDisplayPage(FaqResources.CreditScore, FaqResources.CreditScore_02_question, FaqResources.CreditScore_02_answer, bSinglePageExit); }),
                new MenuLinkItem(FaqResources.CreditScore_03_question, () => { return new FaqDisplayPage(FaqResources.CreditScore, FaqResources.CreditScore_03_question, FaqResources.CreditScore_03_answer, bSinglePageExit); }),
                new MenuLinkItem(FaqResources.CreditScore_04_question, () => { return new FaqDisplayPage(FaqResources.CreditScore, FaqResources.CreditScore_04_question, FaqResources.CreditScore_04_answer, bSinglePageExit); }),
                new MenuLinkItem(FaqResources.CreditScore_05_question, () => { return new FaqDisplayPage(FaqResources.CreditScore, FaqResources.CreditScore_05_question, FaqResources.CreditScore_05_answer, bSinglePageExit); }),
                new MenuLinkItem(FaqResources.CreditScore_06_question, () => { return new FaqDisplayPage(FaqResources.CreditScore, FaqResources.CreditScore_06_question, FaqResources.CreditScore_06_answer, bSinglePageExit); }),
                new MenuLinkItem(FaqResources.CreditScore_07_question, () => { return new FaqDisplayPage(FaqResources.CreditScore, FaqResources.CreditScore_07_question, FaqResources.CreditScore_07_answer, bSinglePageExit); }),
                new MenuLinkItem(FaqResources.CreditScore_08_subtitle, null),
                new MenuLinkItem(FaqResources.CreditScore_08_question, () => { return new FaqDisplayPage(FaqResources.CreditScore, FaqResources.CreditScore_08_question, FaqResources.CreditScore_08_answer, bSinglePageExit); }),
                new MenuLinkItem(FaqResources.CreditScore_09_subtitle, null),
                new MenuLinkItem(FaqResources.CreditScore_09_question, () => { return new FaqDisplayPage(FaqResources.CreditScore, FaqResources.CreditScore_09_question, FaqResources.CreditScore_09_answer, bSinglePageExit); }),
                new MenuLinkItem(FaqResources.CreditScore_10_question, () => { return new FaqDisplayLinkPage(FaqResources.CreditScore, FaqResources.CreditScore_10_question, FaqResources.CreditScore_10_answer, FaqResources.CreditScore_10_answer_Phone, FaqResources.CreditScore_10_answer_Phone, bSinglePageExit); }),
                new MenuLinkItem(FaqResources.CreditScore_11_question, () => { return new FaqDisplayLinkPage(FaqResources.CreditScore, FaqResources.CreditScore_11_question, FaqResources.CreditScore_11_answer, FaqResources.CreditScore_11_answer_Phone, FaqResources.CreditScore_11_answer_Phone, bSinglePageExit); }),
                new MenuLinkItem(FaqResources.CreditScore_12_question, () => { return new FaqDisplayPage(FaqResources.CreditScore, FaqResources.CreditScore_12_question, FaqResources.CreditScore_12_answer, bSinglePageExit); }),
                new MenuLinkItem(FaqResources.CreditScore_13_question, () => { return new FaqDisplayPage(FaqResources.CreditScore, FaqResources.CreditScore_13_question, FaqResources.CreditScore_13_answer, bSinglePageExit); }),
                new MenuLinkItem(FaqResources.CreditScore_14_question, () => { return new FaqDisplayPage(FaqResources.CreditScore, FaqResources.CreditScore_14_question, FaqResources.CreditScore_14_answer, bSinglePageExit); }),
                new MenuLinkItem(FaqResources.CreditScore_15_subtitle, null),
                new MenuLinkItem(FaqResources.CreditScore_15_question, () => { return new FaqDisplayPage(FaqResources.CreditScore, FaqResources.CreditScore_15_question, FaqResources.CreditScore_15_answer, bSinglePageExit); }),
                new MenuLinkItem(FaqResources.CreditScore_16_question, () => { return new FaqDisplayLinkPage(FaqResources.CreditScore, FaqResources.CreditScore_16_question, FaqResources.CreditScore_16_answer, FaqResources.CreditScore_16_answer_Phone, FaqResources.CreditScore_16_answer_Phone, bSinglePageExit, FaqResources.CreditScore_16_answer_URL, FaqResources.CreditScore_16_answer_URLLink); }),

            };

            // MenuCellDataTemplateSelector picks the cell template for each row. RowHeight fixes
            // every row at 85 units, because HasUnevenRows is left at its default.
            var listView = new ListView
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                BackgroundColor = Color.White,
                ItemsSource = categories,
                ItemTemplate = new MenuCellDataTemplateSelector(),
                SeparatorColor = Color.Gray,
                RowHeight = 85,
            };

            listView.ItemSelected += (sender, e) =>
            {
                // Clearing SelectedItem at the end raises ItemSelected again with a null item,
                // which this check ignores. Without the clear, tapping the same row twice in a row
                // would not fire the event.
                if (e.SelectedItem != null)
                {
                    var info = (MenuLinkItem)e.SelectedItem;

                    // Subtitle rows have no PageFn, so tapping one only clears the selection.
                    if (info.PageFn != null)
                    {
                        Navigation.PushAsync(info.PageFn());
                    }

                    ((ListView)sender).SelectedItem = null;
                }
            };

            // Content is set only here, so the page stays blank until its first OnAppearing.
            Content = listView;
        }
    }
}
