/*
 * Builds the plain FAQ answer page, which GeneralInfoPage and PaymentsPage push: a bold question
 * label above a regular answer label, each in its own white padded StackLayout. The page and both
 * labels get AutomationIds from AutomationLabelResources, so UI tests can find them.
 */
using Xamarin.Forms;

using FFImageLoading.Svg.Forms;

using RalreLia.Helpers;
using RalreLia.CustomRenderers;

//  Faq Answer Display Page

namespace RalreLia.Pages.Faq
{
    public class FaqDisplayPage : ContentPage
    {
        public FaqDisplayPage(string header, string question, string answer, bool bSinglePageExit = false)
        {
            // This is necessary to enable the and set the Back button label for the PageHolder without a Title
            NavigationPage.SetBackButtonTitle(this, AppResources.StandardBackButtonText);

            ExitNavigationToolbarItem exitToolbarItem = new ExitNavigationToolbarItem(this,true);
            ToolbarItems.Add(exitToolbarItem);

            Title = header;
            AutomationId = AutomationLabelResources.Faq_DisplayPage;

            AppLabel questionDisplay = new AppLabel { Text = question, Style = StyleHelper.FAQBoldTextLabel, AutomationId = AutomationLabelResources.Faq_DisplayPage_Question };

            AppLabel answerDisplay = new AppLabel { Text = answer, Style = StyleHelper.FAQRegularTextLabel, AutomationId = AutomationLabelResources.Faq_DisplayPage_Answer };

            // The question uses 17 top and 10 bottom, and the answer the reverse, so the pair
            // reads as one block with equal outer margins.
            var questionLayout = new StackLayout()
            {
                BackgroundColor = Color.White,
                Padding = new Thickness(17, 17, 17, 10),
                Children = { questionDisplay }
            };

            var answerLayout = new StackLayout()
            {
                BackgroundColor = Color.White,
                Padding = new Thickness(17, 10, 17, 17),
                Children = { answerDisplay }
            };

            var questionAndAnswerLayout = new StackLayout()
            {
                BackgroundColor = Color.White,
                Children = { questionLayout, answerLayout }
            };

            Content = questionAndAnswerLayout;

        }
    }
}
