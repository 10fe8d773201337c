/*
 * Builds a FAQ answer page that shows a question, an introductory answer, a numbered list and an
 * optional closing paragraph. The question stays fixed at the top. The answer, the list grid and
 * the trailer sit in questionAndAnswerLayout inside a ScrollView, so a long list scrolls beneath
 * the question. Each string in numberedList becomes one grid row, with a "n." label in the left
 * column and the text in the right column.
 */
using Xamarin.Forms;

using FFImageLoading.Svg.Forms;

using RalreLia.Helpers;
using RalreLia.CustomRenderers;

//  Faq Answer Display Page

namespace RalreLia.Pages.Faq
{
    public class FaqDisplayNumberedListPagePage : ContentPage
    {
        public FaqDisplayNumberedListPagePage(string header, string question, string answer, string answer_trailer, string[] numberedList, bool bSinglePageExit = false)
        {
            // This is necessary to enable the and set the Back button label for the PageHolder without a Title
            NavigationPage.SetBackButtonTitle(this, AppResources.StandardBackButtonText);

            ExitNavigationToolbarItem exitToolbarItem = new ExitNavigationToolbarItem(this, true);
            ToolbarItems.Add(exitToolbarItem);

            Title = header;

            AppLabel questionDisplay = new AppLabel { Text = question, Style = StyleHelper.FAQBoldTextLabel };

            AppLabel answerDisplay = new AppLabel { Text = answer, Style = StyleHelper.FAQRegularTextLabel };

            var questionLayout = new StackLayout()
            {
                BackgroundColor = Color.White,
                Padding = new Thickness(17, 17, 17, 10),
                Children = { questionDisplay }
            };

            var answerLayout = new StackLayout()
            {
                BackgroundColor = Color.White,
                Padding = new Thickness(17, 10, 17, 0),
                Children = { answerDisplay }
            };

            // Spacing 0 leaves the gaps to the paddings alone. The grid and the trailer are added
            // to this layout after the ScrollView already holds it.
            var questionAndAnswerLayout = new StackLayout()
            {
                BackgroundColor = Color.White,
                Spacing = 0,
                Children = { answerLayout }
            };

            var pageLayout = new StackLayout()
            {
                BackgroundColor = Color.White,
                Spacing = 0,
                Children = { questionLayout, new ScrollView{ Content = questionAndAnswerLayout} }
            };

            // index is the number shown and starts at 1; i is the zero-based grid row. Both
            // advance once per element, so index always equals i + 1.
            int index = 1;
            int i = 0;

            // The number column sizes to its label, and the step text takes the rest of the
            // width.
            Grid grid = new Grid
            {
                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) },
                },
                Padding = new Thickness(17, 2),
                RowSpacing = 10
            };
            // numberedList must not be null. Three strings give rows 0 to 2, labelled "1.", "2."
            // and "3.". An empty array adds no rows, but the empty grid is still added.
            foreach (string element in numberedList)
            {
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                // With the Auto column, WidthRequest 30 keeps the number column the same width for
                // every row, so the step texts line up.
                var labelInt = new AppLabel { Text = string.Format("{0}.", index++), WidthRequest = 30, Style = StyleHelper.FAQRegularTextLabel };
                grid.Children.Add(labelInt, 0, i);
                var labelValue = new AppLabel { Text = element, Style = StyleHelper.FAQRegularTextLabel };
                grid.Children.Add(labelValue, 1, i++);
            }

            questionAndAnswerLayout.Children.Add(grid);

            // The trailer block supplies the bottom padding of 17 that answerLayout leaves out,
            // and only when the trailer has non-blank text.
            if (!string.IsNullOrWhiteSpace(answer_trailer))
            {
                questionAndAnswerLayout.Children.Add(new StackLayout()
                {
                    BackgroundColor = Color.White,
                    Padding = new Thickness(17,0,17,17),
                    Children = { new AppLabel { Text = answer_trailer, Style = StyleHelper.FAQRegularTextLabel } }
                });

            }

            Content = pageLayout;

        }


    }
}
