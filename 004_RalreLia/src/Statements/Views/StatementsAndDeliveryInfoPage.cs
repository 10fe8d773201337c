/*
 * Builds a one-button informational dialog about statements and delivery on top of
 * SytadorDialogPage. The constructor picks a title style from the screen width, adds a single
 * close button and fills BodyStack from resource strings. It calls BuildPage only after
 * TitleStack, the button and BodyStack are all set. Paragraphs that open with bold text come from
 * GetFormatedMessageText, which styles them one way on iOS and another way on every other
 * platform.
 */
using RalreLia.Controls;
using RalreLia.CustomRenderers;
using Xamarin.Forms;

namespace RalreLia.Statements.Views
{
    public class StatementsAndDeliveryInfoPage : SytadorDialogPage
    {
        public StatementsAndDeliveryInfoPage()
        {
            // Screens narrower than 400 units get the dark gray 20pt title style with an extra
            // argument of 15. For example, a width of 375 takes this branch, while 414 uses the
            // default title.
            if (App.ScreenSize.Width < 400)
            {
                TitleStack = DefaultTitle(StatementsResources.StatementsAndDeliveryTitle, StyleHelper.DialogTitleDarkGray20ptLabel, 15);
            }
            else
            {
                TitleStack = DefaultTitle(StatementsResources.StatementsAndDeliveryTitle);
            }

            SingleDialogLabelButton(DebitCardResources.CloseText);

            BuildBodyPage();
            BuildPage();
        }


        private void BuildBodyPage()
        {
            var deliveryMsgText = new AppLabel()
            {
                Text = StatementsResources.StatementsAndDeliveryBodyText2c,
                Style = StyleHelper.LookupSelectionLabelText
            };

            // A white outer stack with 20 bottom padding wraps an inner stack padded 20
            // horizontally and 10 vertically. The first bold-led paragraph sits alone, while the
            // second bold-led paragraph and the plain delivery message are grouped with spacing
            // 10.
            StackLayout outlineContent = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Color.FromHex(ColorResources.White),
                Padding = new Thickness(0, 0, 0, 20),
                Spacing = 10,
                Children = {
                   new StackLayout {
                        Orientation = StackOrientation.Vertical,
                        BackgroundColor = Color.FromHex(ColorResources.White),
                        Padding = new Thickness(20, 10),
                        Spacing = 20,
                        Children = {
                            GetFormatedMessageText(StatementsResources.StatementsAndDeliveryBodyText1a, StatementsResources.StatementsAndDeliveryBodyText1b),
                            new StackLayout {
                                Orientation = StackOrientation.Vertical,
                                Padding = new Thickness(0),
                                Spacing = 10,
                                Children = {
                                    GetFormatedMessageText(StatementsResources.StatementsAndDeliveryBodyText2a, StatementsResources.StatementsAndDeliveryBodyText2b),
                                    deliveryMsgText
                                }
                            }
                        }
                   }
                }
            };

            BodyStack = outlineContent;
        }

        /// <summary>
        /// Returns a label whose FormattedText has two spans: sBoldText in bold, followed by sText
        /// in the label's own font.
        /// </summary>
        private AppLabel GetFormatedMessageText(string sBoldText, string sText)
        {
            // On iOS the label takes its look from a shared style, and the bold span sets the bold
            // font family and size 14 itself. Elsewhere the label sets size 14, dark text and the
            // regular family, and the bold span only adds FontAttributes.Bold.
            if (Device.RuntimePlatform == "iOS")
            {
                var iMsgText = new AppLabel()
                {
                    Style = StyleHelper.LookupSelectionLabelText,
                    VerticalTextAlignment = TextAlignment.End,
                    VerticalOptions = LayoutOptions.End,
                };

                var messageTextFormat = new FormattedString();
                messageTextFormat.Spans.Add(new Span() { Text = sBoldText, FontSize = 14, FontFamily = AppFont.Bold });
                // No space is inserted between the spans, so any separation has to be in the
                // resource strings already.
                messageTextFormat.Spans.Add(new Span() { Text = sText });
                iMsgText.FormattedText = messageTextFormat;

                return iMsgText;
            }
            else
            {
                var iMsgText = new AppLabel()
                {
                    VerticalTextAlignment = TextAlignment.End,
                    VerticalOptions = LayoutOptions.End,
                    FontSize = 14,
                    TextColor = Color.FromHex(ColorResources.DarkText),
                    FontFamily = AppFont.Regular
                };

                var messageTextFormat = new FormattedString();
                messageTextFormat.Spans.Add(new Span() { Text = sBoldText, FontAttributes = FontAttributes.Bold });
                messageTextFormat.Spans.Add(new Span() { Text = sText });
                iMsgText.FormattedText = messageTextFormat;

                return iMsgText;
            }
        }

    }
}
