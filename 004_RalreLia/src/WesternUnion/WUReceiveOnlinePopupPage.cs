/*
 * Builds a centred popup card telling the user how to receive money online. It has a title band,
 * an instruction line, two marked items (tracking number and expected amount), a two-part advisory
 * message and an OK button. Everything is assembled in the constructor and assigned to Content,
 * and the page keeps no state. The button pops the topmost popup off the Rg.Plugins.Popup
 * navigation stack, which closes this card while it is the one on top.
 */
using System;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using ResourcesWestern = RalreLia.WesternUnionResources;
using ResourcesColors = RalreLia.ColorResources;
using CustomRenderers = RalreLia.CustomRenderers;
using Rg.Plugins.Popup.Services;


namespace RalreLia.WesternUnion
{
    /// <summary>
    /// Deriving from PopupPage lets the page be pushed over the current screen through
    /// PopupNavigation rather than the normal page stack.
    /// </summary>
    public class WUReceiveOnlinePopupPage : PopupPage
    {
        /// <summary>
        /// The whole visual tree is created here, with the button and message label first so the
        /// nested layout below can place them by reference.
        /// </summary>
        public WUReceiveOnlinePopupPage()
        {
            // EndAndExpand plus the end-aligned wrapper stack at the bottom keep the button
            // against the right edge of the card.
            CustomRenderers.AppButton btnDone = new CustomRenderers.AppButton
            {
                Text = ResourcesWestern.OKButton,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                TextColor = Color.FromHex(ColorResources.DarkGrayText),
            };

            // The handler ignores both event arguments and needs no reference to the page, because
            // it only closes whatever popup is on top.
            btnDone.BlockingClicked += (a,b) =>
            {
                // The animation flag comes from the app-wide setting, so closing animates only
                // when App.IsAnimationEnabled is true.
                PopupNavigation.Instance.PopAsync(App.IsAnimationEnabled);
            };

            // The message is two spans in one label, so both parts wrap as a single paragraph.
            // Only the first span forces black text; the second keeps the colour set by the
            // label's style.
            CustomRenderers.AppLabel lblMessage = new CustomRenderers.AppLabel
            {
                Style = StyleHelper.HeadlineTableLabel,
                FormattedText = new FormattedString()
                {
                    Spans =
                    {
                        new Span{Text =ResourcesWestern.AdviseText, ForegroundColor = Color.Black},
                        new Span{Text =ResourcesWestern.AdviseReceiverText},
                    }
                }
            };

            // The card itself has zero padding and spacing, so every gap inside comes from the
            // padding of each section stack, and changing one section does not shift the others.
            StackLayout stack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Color.White,
                Padding = new Thickness(0),
                Spacing = 0,
                Children =
                {
                    new StackLayout
                    {
                        // The title band has a fixed height of 40. Its top padding of 10 plus the
                        // centred label set where the heading sits inside that height.
                        HeightRequest = 40,
                        HorizontalOptions = LayoutOptions.StartAndExpand,
                        BackgroundColor = Color.White,
                        Padding = new Thickness(20,10,20,0),
                        Children =
                        {
                            new CustomRenderers.AppLabel
                            {
                                // The heading uses a different style from the body labels below
                                // it, which all share HeadlineTableLabel.
                                Text = ResourcesWestern.ReceiveMoneyOnline,
                                Style =StyleHelper.HeadlineTableDateandAmount,
                                VerticalOptions = LayoutOptions.CenterAndExpand
                            },

                        }
                    },

                    new StackLayout
                    {
                        Orientation = StackOrientation.Vertical,
                        Padding = new Thickness(15,20),
                        Children =
                        {
                            new CustomRenderers.AppLabel
                            {
                                // The instruction line gets 20 points of vertical padding to
                                // separate it from the heading and the item rows.
                                Text = ResourcesWestern.ContactTheReceiver,
                                Style =StyleHelper.HeadlineTableLabel,
                            }
                        }
                    },
                    new StackLayout
                    {
                        Orientation = StackOrientation.Vertical,
                        Padding = new Thickness(15,0,15,5),
                        Spacing =0,
                        Children =
                        {
                            new StackLayout
                            {
                                // A horizontal row puts the coloured glyph directly to the left of
                                // the item text.
                                Orientation = StackOrientation.Horizontal,
                                Padding = new Thickness(0),
                                Children =
                                {
                                    new CustomRenderers.FontAwesome5Label
                                    {
                                        // The glyph only renders as intended if the
                                        // FontAwesome5Regular font family is available to the
                                        // custom label. The second item row repeats the same code,
                                        // size and colour.
                                        Text = "\uF111",
                                        FontFamily = "FontAwesome5Regular",
                                        FontSize = 10,
                                        TextColor = StyleHelper.ButtonGreen,
                                    },

                                    new CustomRenderers.AppLabel
                                     {
                                        Text = ResourcesWestern.TrackingNumber,
                                        Style =StyleHelper.HeadlineTableLabel,
                                    }
                                }
                            }
                        }
                    },
                    new StackLayout
                    {
                        Orientation = StackOrientation.Vertical,
                        Padding = new Thickness(15,5,15,0),
                        Spacing =0,
                        Children =
                        {
                            new StackLayout
                            {
                                // This row differs from the one above only in its padding (5 on
                                // top instead of 5 underneath) and its text, which together leave
                                // a 10-point gap between the two items.
                                Orientation = StackOrientation.Horizontal,
                                Padding = new Thickness(0),
                                Children =
                                {
                                    new CustomRenderers.FontAwesome5Label
                                    {
                                        Text = "\uF111",
                                        FontFamily = "FontAwesome5Regular",
                                        FontSize = 10,
                                        TextColor = StyleHelper.ButtonGreen,
                                    },

                                    new CustomRenderers.AppLabel
                                    {
                                        Text = ResourcesWestern.ExpectedAmountofTransfer,
                                        Style =StyleHelper.HeadlineTableLabel,
                                    }
                                }
                            }
                        }
                    },
                    new StackLayout
                    {
                        Orientation = StackOrientation.Vertical,
                        Padding = new Thickness(15,20,15,5),
                        Children =
                        {
                            lblMessage
                        }
                    },
                    new StackLayout
                    {
                        Orientation = StackOrientation.Vertical,
                        Padding = new Thickness(15,10),
                        HorizontalOptions = LayoutOptions.EndAndExpand,
                        Children =
                        {
                          btnDone
                        }
                    },
                }
            };

            // The outer stack centres the card both ways and leaves 20 points on every side, so
            // the white card is sized to its content instead of filling the popup.
            StackLayout builder = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Padding = new Thickness(20, 20, 20, 20),
                Children =
                {
                    stack
                }
            };
            // Setting Content once here is the only place the tree is attached to the page.
            Content = builder;
        }
    }
}
