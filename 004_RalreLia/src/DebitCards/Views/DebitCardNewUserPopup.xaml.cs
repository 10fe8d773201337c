/*
 * Builds a first-time-user welcome dialog on the shared dialog page base: a green title holding a
 * header, a body of three bullet lines and a learn-more line ending in a tappable FAQ text, and
 * the base class's button area below. Tapping the FAQ text raises Accepted with "ShowFaq" as its
 * argument and then closes the dialog, so a handler of Accepted can tell that tap apart from the
 * Get Started button. The title and body are first assigned to TitleStack and BodyStack, and those
 * properties are then read back when the content tree is put together.
 */
using System.Collections.Generic;
using RalreLia.Controls;
using Xamarin.Forms;
using RalreLia.CustomRenderers;
using RalreLia.CustomRenderers.Labels;

namespace RalreLia.DebitCards.Views
{
    public class DebitCardNewUserPage : SytadorDialogPage
    {
        public DebitCardNewUserPage()
        {
            BuildBodyPage();
        }

        private void BuildBodyPage()
        {
            AcceptLabelButtonStyle = StyleHelper.WhiteLabelButtonBold;
            DefaultLabelButtons(DebitCardResources.GetStartedButtonText, "");

            URLLabel urlGetInfo = new URLLabel
            {
                Style = StyleHelper.ActionableLinkWhiteMedium,
                LinkHexColor = ColorResources.White
            };

            // A single range from 0 to the full length makes the whole FAQ sentence clickable; its
            // Link is that same text, not an address, because the click handler never reads it and
            // only signals ShowFaq.
            urlGetInfo.UrlContent = new UrlClickableContent
            {
                Content = DebitCardResources.FirstTimeUserCardManagementFAQText,
                Links = new List<UrlRange>
                {
                    new UrlRange
                    {
                        Link = DebitCardResources.FirstTimeUserCardManagementFAQText,
                        Start = 0,
                        Length = DebitCardResources.FirstTimeUserCardManagementFAQText.Length
                    }
                }
            };
            urlGetInfo.ClickedUrl += (sender, e) =>
            {

                // The ShowFaq signal goes out first and the dialog closes afterwards.
                OnAccepted(new SytadorDialogEventArgs("ShowFaq"));
                CloseUp();
            };


            var titleStackContainer = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Color.FromHex(ColorResources.ApplyForLoanBackgroundGreen),
                Padding = new Thickness(30, TopTitlePadding, 30, 0),
                Spacing = 0
            };
            {
                // The bare braces only group these additions; the block always runs.
                titleStackContainer.Children.Add(new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Padding = new Thickness(0, 20, 0, 20),
                    Children = {
                        new AppLabel {
                            Text = DebitCardResources.FirstTimeUserHeaderText,
                            HorizontalTextAlignment = TextAlignment.Center,
                            Style = StyleHelper.HomeLoanApplyTitle
                        }
                    }
                });
            }

            //Title Stack
            TitleStack = titleStackContainer;

            //Body Stack
            StackLayout bodyStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.Center,
                Padding = new Thickness(30, 0, 30, 20),
                Spacing = 20
            };
            {
                // Each bullet is its own label in the shared dialog text style, stacked with no
                // spacing between them.
                bodyStack.Children.Add(new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Padding = new Thickness(0, 0, 0, 0),
                    Spacing = 0,
                    Children = {
                        Bullet(DebitCardResources.FirstTimeUserBulletItem1, StyleHelper.DialogDarkGrayMeduimTextLabel),
                        Bullet(DebitCardResources.FirstTimeUserBulletItem2, StyleHelper.DialogDarkGrayMeduimTextLabel),
                        Bullet(DebitCardResources.FirstTimeUserBulletItem3, StyleHelper.DialogDarkGrayMeduimTextLabel)
                    }
                });

                bodyStack.Children.Add(new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Padding = new Thickness(0, 0, 0, 0),
                    Spacing = 0,
                    Children = {
                        new AppLabel {
                            Text = DebitCardResources.FirstTimeUserWantToLearnMoreText,
                            Style = StyleHelper.DialogDarkGrayMeduimTextLabel
                        },
                        urlGetInfo
                    }
                });
            }
            BodyStack = bodyStack;

            //Setting Content
            StackLayout pageContent = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Padding = new Thickness(BorderWidth, 0, BorderWidth, 0),
                Children = {
                    new StackLayout {
                        // TitleStack, BodyStack and ButtonContainerStack are read at this point,
                        // so the assignments above have to come first; BorderWidth on the outer
                        // stack insets the green panel on the left and right.
                        Orientation = StackOrientation.Vertical,
                        BackgroundColor = Color.FromHex(ColorResources.ApplyForLoanBackgroundGreen),
                        Spacing = 0,
                        Children = {
                            TitleStack,
                            BodyStack,
                            ButtonContainerStack
                        }
                    }
                }
            };

            Content = pageContent;
        }

        /// <summary>
        /// Puts a bullet character and a space in front of the local copy of the text and returns a
        /// top-aligned label in the given style.
        /// </summary>
        private AppLabel Bullet(string sText, Style style)
        {
            sText = "\u2022" + " " + sText;

            return new AppLabel
            {
                VerticalTextAlignment = TextAlignment.Start,
                Text = sText,
                Style = style
            };
        }
    }
}
