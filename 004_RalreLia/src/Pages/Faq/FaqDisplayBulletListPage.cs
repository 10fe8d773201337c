/*
 * Shows one FAQ answer as a fixed question heading over a scrollable body. The body holds an intro
 * paragraph, one row per bullet string and an optional closing paragraph. The constructor builds
 * the nested StackLayouts first, then appends the bullet rows and the trailer to answerFrame, so
 * they follow the intro in that order. Only answerFrame sits inside the ScrollView, so the
 * question stays in place while the answer scrolls.
 */
using RalreLia.CustomRenderers;

using System.Net.Http;
using Xamarin.Forms;

using Xamarin.Essentials;
using RalreLia.Helpers;

namespace RalreLia.Pages.Faq
{
    public class FaqDisplayBulletListPage : ContentPage
    {

        /// <summary>
        /// bulletList must not be null, because the foreach below enumerates it directly; an empty
        /// array just yields no bullets.
        /// </summary>
        public FaqDisplayBulletListPage(string header, string question, string answer, string answer_trailer, string[] bulletList, bool bSinglePageExit = false)
        {
            NavigationPage.SetBackButtonTitle(this, AppResources.StandardBackButtonText);

            ExitNavigationToolbarItem exitNavigationToolbarItem = new ExitNavigationToolbarItem(this);
            ToolbarItems.Add(exitNavigationToolbarItem);


            Title = header;

            // make controls
            AppLabel appQuestionLabel = new AppLabel() { Text = question, Style = StyleHelper.FAQBoldTextLabel };
            AppLabel appAnswerLabel = new AppLabel() { Text = answer, Style = StyleHelper.FAQRegularTextLabel };

            // Padding of 17,17,17,10 here, plus the answer stack's top padding of 10, gives a
            // 20-unit gap between question and answer, since both frames use Spacing 0.
            StackLayout questionStack = new StackLayout()
            {
                BackgroundColor = Color.White,
                Padding = new Thickness(17, 17, 17, 10),
                Children =
                {
                    appQuestionLabel
                }
            };

            StackLayout answerStack = new StackLayout()
            {
                BackgroundColor = Color.White,
                Padding = new Thickness(17, 10, 17, 0),
                Children =
                {
                    appAnswerLabel
                }
            };

            // With Spacing 0, vertical gaps between the intro, the bullets and the trailer come
            // only from each child's own padding. For example, 2 units above and 2 below each
            // bullet give 4 units between bullets.
            StackLayout answerFrame = new StackLayout()
            {
                BackgroundColor = Color.White,
                Spacing = 0,
                Children =
                {
                    answerStack
                }
            };

            StackLayout questionFrame = new StackLayout()
            {
                BackgroundColor = Color.White,
                Spacing = 0,
                Children =
                {
                    questionStack,

                    new ScrollView
                    {
                        Content = answerFrame
                    }
                }
            };

            foreach (string s in bulletList)
            {
                answerFrame.Children.Add(Bullet(s, StyleHelper.FAQRegularTextLabel));
            }

            // A null, empty or whitespace-only trailer adds nothing. Otherwise the trailer goes
            // last, with no top padding and 17 units at the bottom.
            if (!string.IsNullOrWhiteSpace(answer_trailer))
            {
                answerFrame.Children.Add(
                    new StackLayout()
                    {
                        BackgroundColor = Color.White,
                        Padding = new Thickness(17, 0, 17, 17),
                        Children =
                        {
                            new AppLabel() { Text = answer_trailer, Style = StyleHelper.FAQRegularTextLabel }
                        }
                    }
                    );
            }

            // fill the page
            Content = questionFrame;
        }


        // bullet stack
        private StackLayout Bullet (string sText, Style style)
        {
            // Builds one horizontal row: a fixed 50-unit glyph column, a 10-unit gap, then the
            // text column, which takes the rest of the width.
            return new StackLayout()
            {
                BackgroundColor = Color.White,
                Padding = new Thickness(17, 2, 17, 2),
                Orientation = StackOrientation.Horizontal,
                Spacing = 10,
                Children =
                {
                    {
                        new StackLayout()
                        {
                            // The 5-unit top padding moves the size-8 glyph down toward the first
                            // line of the text beside it.
                            Padding = new Thickness(0,5,0,0),
                            Children =
                            {
                                new FontAwesome5Label()
                                {
                                    // Glyph code point in the FontAwesome5Regular font; the label
                                    // centres it within its 50-unit width.
                                    Text = "\uF111",
                                    FontFamily = "FontAwesome5Regular",
                                    FontSize = 8,
                                    HorizontalTextAlignment = TextAlignment.Center,
                                    WidthRequest = 50
                                },
                            }
                        }
                    },
                    {
                        new StackLayout()
                        {
                            // StartAndExpand, together with Start text alignment, keeps multi-line
                            // bullet text top-aligned next to the glyph.
                            VerticalOptions = LayoutOptions.StartAndExpand,
                            Children =
                            {
                                new AppLabel()
                                {
                                    VerticalTextAlignment = TextAlignment.Start,
                                    Text = sText,
                                    Style = style
                                },
                              }
                        }
                    }
                }
            };
        }

    }
}
