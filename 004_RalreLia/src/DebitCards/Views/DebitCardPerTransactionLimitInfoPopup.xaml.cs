/*
 * Shows an information dialog about the per-transaction limit, with a title sized to the screen
 * width, a single Close button, and a body of two text blocks around a disclaimer whose link
 * phrase opens the card management terms in a popup web page. The constructor sets the title, the
 * button and the body, and calls BuildPage last, after all three are set.
 */
using System;
using System.Collections.Generic;
using RalreLia.Controls;
using Xamarin.Forms;
using RalreLia.CustomRenderers;
using RalreLia.CustomRenderers.Labels;
using Rg.Plugins.Popup.Pages;
using RalreLia.Helpers;

namespace RalreLia.DebitCards.Views
{
    public class DebitCardPerTransactionLimitInfoPage : SytadorDialogPage
    {
        public DebitCardPerTransactionLimitInfoPage()
        {
            // Screens narrower than 400 get the compact title variant with the 20pt style and the
            // 15 argument; a width of 375 takes this branch, while 414 does not.
            if (App.ScreenSize.Width < 400)
            {
                TitleStack = DefaultTitle(DebitCardResources.PerTransactionLimitInfoTitle, StyleHelper.DialogTitleDarkGray20ptLabel, 15);
            }
            else
            {
                TitleStack = DefaultTitle(DebitCardResources.PerTransactionLimitInfoTitle);
            }

            SingleDialogLabelButton(DebitCardResources.CloseText);

            BuildBodyPage();
            BuildPage();
        }

        private void BuildBodyPage()
        {

            URLLabel urlGetInfo = new URLLabel
            {
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Style = StyleHelper.HeadlineTableLabel,
                AutomationId = AutomationLabelResources.ManageDebitCard_PerTransactionLimitDialog_TermsAndConditionsUrl
            };

            urlGetInfo.UrlContent = new UrlClickableContent
            {
                Content = DebitCardResources.PerTransactionDisclaimerText,
                Links = new List<UrlRange>
                {
                    new UrlRange
                    {
                        Link = Constants.CardManagementTerms,
                        Start = DebitCardResources.PerTransactionDisclaimerText.IndexOf(DebitCardResources.PerTransactionDisclaimerLinkText, StringComparison.CurrentCulture),
                        Length = DebitCardResources.PerTransactionDisclaimerLinkText.Length
                    }
                }
            };

            // The Link of the tapped range opens in a popup web page titled with the debit card
            // management name, pushed over this dialog.
            urlGetInfo.ClickedUrl += async (sender, e) => await PushPopupSYMEREX.PushPopupAsyncSYMEREX(new SytadorPopupWebPage(AppResources.DebitCardManagement, e.ClickedUrl.Link, false)); 

            // The outer white stack adds 20 of padding below; the inner one indents the three
            // texts by 20 at the sides and spaces them 20 apart.
            StackLayout bodyStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Color.FromHex(ColorResources.White),
                Padding = new Thickness(0, 0, 0, 20),
                Spacing = 10,
                Children = {
                    new StackLayout {
                        Orientation = StackOrientation.Vertical,
                        BackgroundColor = Color.FromHex(ColorResources.White),
                        Padding = new Thickness(20, 10, 20, 10),
                        Spacing = 20,
                        Children = {
                            new AppLabel
                            {
                                Text = DebitCardResources.PerTransactionMessageTextTop,
                                Style = StyleHelper.LookupSelectionLabelText
                            },
                            urlGetInfo,
                            new AppLabel
                            {
                                Text = DebitCardResources.PerTransactionMessageTextBottom,
                                Style = StyleHelper.LookupSelectionLabelText
                            }
                        }
                    }
                }
            };

            BodyStack = bodyStack;
        }
    }
}
