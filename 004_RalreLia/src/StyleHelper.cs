/*
 * Builds the app's reusable Xamarin.Forms visuals. Static factory methods return AppButton
 * instances with their text, colors, square corners and automation ids already set. Static
 * properties return Style objects for Label, Entry, SearchBar, AppLabel and Button. Each private
 * Common property assembles a root Style from three values: a text color from ColorResources, a
 * family from AppFont and a font size. Many public properties wrap one of these through BasedOn
 * and add setters that replace single values. Nothing is cached: each read builds a new Style, and
 * a derived property builds its parent again, so callers share no state; values a factory assigns
 * directly on a button take precedence over setters in any Style passed to it.
 */
using System;
using Xamarin.Forms;
using RalreLia.Config;
using RalreLia.CustomRenderers;

namespace RalreLia
{
    // This class is intended to centralize the consumption/creation of applicaitonal visual objects.
    public static class StyleHelper
    {
        // The colors within the mobile application for buttons vary within the application
        public static Color ButtonGreen => Color.FromHex(ColorResources.ActionItems);

        // Generic creation of an image button. The relevant platform information can then handle the display of the image button that is tappable.
        public static AppButton ImageButton(
            string imgSource,
            string styleId)
        {
            // Style is never assigned here, so the button's look comes only from these
            // initializers and AppButton's defaults. The image path string becomes an ImageSource
            // through Xamarin.Forms' implicit string conversion. The styleId argument fills both
            // AutomationId and StyleId. Xamarin.Forms allows a non-null AutomationId to be
            // assigned only once, so callers must not set it again on the returned button.
            return new AppButton()
            {
                CornerRadius = 0,
                ImageSource = imgSource,
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.Start,
                AutomationId = styleId,
                StyleId = styleId
            };
        }

        // Generic creation of a primary button
        public static AppButton GreenButton(string text, string styleId, double fontSize = 14)
        {
            // The fontSize parameter defaults to 14, so GreenButton("Pay", "payBtn") yields
            // 14-point white text in AppFont.Regular. Every visual here is a local value and no
            // Style is involved, so only later assignments by the caller can change them.
            // BackgroundColor reads ButtonGreen, which calls Color.FromHex on
            // ColorResources.ActionItems again on each read. Overload resolution picks this
            // version when the third argument is numeric or omitted.
            var greenButton = new AppButton
            {
                FontSize = fontSize,
                Text = text,
                FontFamily = AppFont.Regular,
                BackgroundColor = ButtonGreen,
                TextColor = Color.White,
                CornerRadius = 0,
                AutomationId = styleId,
                StyleId = styleId
            };
            return greenButton;
        }

        // Generic creation of a primary button
        public static AppButton GreenButton(string text, string styleId, Style style, string automationId = null)
        {
            // The passed style supplies the font and text color. BackgroundColor is assigned
            // locally, though, and a local value beats a style setter for the same property. For
            // example, passing ActionRedButtonLabel still yields a ButtonGreen button with that
            // style's white text. AutomationId falls back to styleId when automationId is null:
            // ("Next", "nextBtn", style) gives "nextBtn", while adding "next_auto" gives
            // "next_auto". StyleId is not assigned by this overload.
            return new AppButton
            {
                Text = text,
                Style = style,
                BackgroundColor = ButtonGreen,
                CornerRadius = 0,
                AutomationId = automationId ?? styleId,
            };
        }

        // Generic creation of a primary button
        public static AppButton CardManagementStyledButton(string text, string styleId, Style style = null)
        {
            // No colors or fonts are set locally, so beyond the text, the square corners and the
            // two ids, the button's appearance comes entirely from the style argument. A style
            // such as CardButtonLabel can therefore set the background through its setter without
            // being overridden.
            var cardManagementStyledButton = new AppButton
            {
                Text = text,
                CornerRadius = 0,
                AutomationId = styleId,
                StyleId = styleId
            };

            // When the argument is omitted or null, Style is left untouched rather than assigned,
            // so the button keeps whatever appearance it has without an explicit style.
            if (style != null)
            {
                cardManagementStyledButton.Style = style;
            }

            return cardManagementStyledButton;
        }

        // Generic creation of a style that allows for a view to act as a radio button
        // that is always unselected. Used in the Make a Payment flow for the Home Loan
        // Type Payment.
        public static AppButton TransparentButton(
            string text,
            string styleId,
            Style style
           )
        {
            // The local Transparent background overrides any background setter in the passed
            // style; the text color and font still come from that style. Unlike the second
            // GreenButton overload, both AutomationId and StyleId receive styleId.
            return new AppButton
            {
                Style = style,
                Text = text,
                BackgroundColor = Color.Transparent,
                CornerRadius = 0,
                AutomationId = styleId,
                StyleId = styleId
            };
        }

        // Generic creation of a primary button
        public static AppButton GreenButtonRoundedBorder(string text, string styleId, Style style, string automationId = null)
        {
            // Fill and border both use ButtonGreen with a width of 1, so the border matches the
            // fill, and CornerRadius 0 keeps the corners square. These local values replace the
            // matching setters of the passed style. With LoginButtonLabel, for example, its
            // background and border colors give way to ButtonGreen while its black Medium 14 text
            // remains. AutomationId falls back to styleId when automationId is null, and StyleId
            // is not set.
            return new AppButton
            {
                Text = text,
                BackgroundColor = ButtonGreen,
                BorderColor = ButtonGreen,
                Style = style,
                BorderWidth = 1,
                CornerRadius = 0,
                AutomationId = automationId ?? styleId
            };
        }

        /* HOME SCREEN STYLES */
        #region common
        private static Style CommonRMMicroDarkGrayStyle
        {
            // Every private Common property below follows this pattern. Each read builds a fresh
            // Style, mostly targeting Label, from three setters (text color, font family and font
            // size), and nothing is kept between reads. The three setters target distinct
            // properties, so their order in the Setters collection has no effect. The values here
            // are DarkGrayText, AppFont.Medium and size 10.
            get
            {
                var highlightSetter = new Setter()
                {
                    Property = Label.TextColorProperty,
                    Value = Color.FromHex(ColorResources.DarkGrayText),
                };

                var mediumSetter = new Setter()
                {
                    Property = Label.FontFamilyProperty,
                    Value = AppFont.Medium,
                };

                var fontSizeSetter = new Setter()
                {
                    Property = Label.FontSizeProperty,
                    Value = 10,
                };

                // The returned style has no BasedOn, so it is the root of any chain built on it
                // and holds exactly these three values.
                return new Style(typeof(Label))
                {
                    Setters =
                {
                    highlightSetter,
                    mediumSetter,
                    fontSizeSetter
                },
                };
            }
        }

        /// <summary>
        /// CellTexTColor, AppFont.Medium, size 14. HeadlineTableAccount uses it unchanged.
        /// ActionableLink, ActionableLinkGreenOnDarkText, ActionableLinkOnWhite and
        /// ActionableLinkWhite keep its font and size and replace only the color, so a size change
        /// here reaches all of them.
        /// </summary>
        private static Style CommonRMSmallCellTextStyle
        {
            get
            {
                var colorSetter = new Setter()
                {
                    Property = Label.TextColorProperty,
                    Value = Color.FromHex(ColorResources.CellTexTColor),
                };
                var fontFamilySetter = new Setter()
                {
                    Property = Label.FontFamilyProperty,
                    Value = AppFont.Medium,
                };
                var fontSizeSetter = new Setter()
                {
                    Property = Label.FontSizeProperty,
                    Value = 14
                };

                return new Style(typeof(Label))
                {
                    Setters =
                {
                    colorSetter,
                    fontFamilySetter,
                    fontSizeSetter
                },
                };
            }
        }

        /// <summary>
        /// CellTexTColor, AppFont.Medium, size 18. StatementListText wraps it with no changes, so
        /// editing these setters changes that text directly.
        /// </summary>
        private static Style CommonRMMeduimCellTextStyle
        {
            get
            {
                var colorSetter = new Setter()
                {
                    Property = Label.TextColorProperty,
                    Value = Color.FromHex(ColorResources.CellTexTColor),
                };
                var fontFamilySetter = new Setter()
                {
                    Property = Label.FontFamilyProperty,
                    Value = AppFont.Medium,
                };
                var fontSizeSetter = new Setter()
                {
                    Property = Label.FontSizeProperty,
                    Value = 18
                };

                return new Style(typeof(Label))
                {
                    Setters =
                {
                    colorSetter,
                    fontFamilySetter,
                    fontSizeSetter
                },
                };
            }
        }

        /// <summary>
        /// CellTexTColor, AppFont.Medium, size 10. ActionableLinkMicro, ActionableLinkMicroWhite
        /// and ActionableLinkMicroGreenOnDarkText derive from it, and each overrides only the text
        /// color.
        /// </summary>
        private static Style CommonRMMicroCellTextStyle
        {
            get
            {
                var colorSetter = new Setter()
                {
                    Property = Label.TextColorProperty,
                    Value = Color.FromHex(ColorResources.CellTexTColor),
                };
                var fontFamilySetter = new Setter()
                {
                    Property = Label.FontFamilyProperty,
                    Value = AppFont.Medium,
                };
                var fontSizeSetter = new Setter()
                {
                    Property = Label.FontSizeProperty,
                    Value = 10
                };

                return new Style(typeof(Label))
                {
                    Setters =
                {
                    colorSetter,
                    fontFamilySetter,
                    fontSizeSetter
                },
                };
            }
        }

        /// <summary>
        /// DarkGrayText, AppFont.Medium, size 14. These are the same values as
        /// CommonRMSmallDarkGrayStyle, but the two are separate properties, so changing one does
        /// not affect styles based on the other. TransactionDetailPrimaryItem,
        /// SelectionScreenPrimaryLabel and SelectionScreenPrimaryItem use this one.
        /// </summary>
        private static Style CommonRMSmallDarkGrayTextStyle
        {
            get
            {
                var darkGrayTextColorSetter = new Setter()
                {
                    Property = Label.TextColorProperty,
                    Value = Color.FromHex(ColorResources.DarkGrayText),
                };

                //Login Page Font
                var fontFamilySetter = new Setter()
                {
                    Property = Label.FontFamilyProperty,
                    Value = AppFont.Medium,
                };

                var fontSizeSetter = new Setter()
                {
                    Property = Label.FontSizeProperty,
                    Value = 14,
                };

                return new Style(typeof(Label))
                {
                    Setters =
                {
                    darkGrayTextColorSetter,
                    fontFamilySetter,
                    fontSizeSetter
                },
                };
            }
        }

        /// <summary>
        /// RejectedRed, AppFont.Medium, size 14. Parent of CardAccountMaskandAmountRedV2 and
        /// SelectionScreenPrimaryItemNegative.
        /// </summary>
        private static Style CommonRMSmallRejectedRedStyle
        {
            get
            {
                var rejectedRedTextColorSetter = new Setter()
                {
                    Property = Label.TextColorProperty,
                    Value = Color.FromHex(ColorResources.RejectedRed),
                };

                //Login Page Font
                var fontFamilySetter = new Setter()
                {
                    Property = Label.FontFamilyProperty,
                    Value = AppFont.Medium,
                };

                var fontSizeSetter = new Setter()
                {
                    Property = Label.FontSizeProperty,
                    Value = 14,
                };

                return new Style(typeof(Label))
                {
                    Setters =
                {
                    rejectedRedTextColorSetter,
                    fontFamilySetter,
                    fontSizeSetter
                },
                };
            }
        }

        /// <summary>
        /// RejectedRed, AppFont.Medium, size 18. It differs from CommonRMSmallRejectedRedStyle only
        /// in the 18-point size. CardAccountMaskandAmountRed wraps it.
        /// </summary>
        private static Style CommonRMMediumRejectedRedStyle
        {
            get
            {
                var rejectedredTextColorSetter = new Setter()
                {
                    Property = Label.TextColorProperty,
                    Value = Color.FromHex(ColorResources.RejectedRed),
                };

                //Login Page Font
                var fontFamilySetter = new Setter()
                {
                    Property = Label.FontFamilyProperty,
                    Value = AppFont.Medium,
                };

                var fontSizeSetter = new Setter()
                {
                    Property = Label.FontSizeProperty,
                    Value = 18,
                };

                return new Style(typeof(Label))
                {
                    Setters =
                {
                    rejectedredTextColorSetter,
                    fontFamilySetter,
                    fontSizeSetter
                },
                };
            }
        }

        /// <summary>
        /// DarkGrayText, AppFont.Medium, size 18. CardAccountMaskandAmount, CardLocationHeader and
        /// HeadlineTableDateandAmount use it unchanged. DebitCardAccountMask swaps the color to
        /// VeryLightGray and keeps the family and size.
        /// </summary>
        private static Style CommonRMMediumDarkGrayStyle
        {
            get
            {
                var darkGrayTextColorSetter = new Setter()
                {
                    Property = Label.TextColorProperty,
                    Value = Color.FromHex(ColorResources.DarkGrayText),
                };

                //Login Page Font
                var fontFamilySetter = new Setter()
                {
                    Property = Label.FontFamilyProperty,
                    Value = AppFont.Medium,
                };

                var fontSizeSetter = new Setter()
                {
                    Property = Label.FontSizeProperty,
                    Value = 18,
                };

                return new Style(typeof(Label))
                {
                    Setters =
                {
                    darkGrayTextColorSetter,
                    fontFamilySetter,
                    fontSizeSetter
                },
                };
            }
        }

        /// <summary>
        /// DefaultTypeLight, AppFont.Medium, size 18. The color setter is listed first in the
        /// collection though declared second; with distinct target properties this makes no
        /// difference.
        /// </summary>
        private static Style CommonRMMediumDefaultTypeLightStyle
        {
            get
            {
                //Login Page Font
                var fontFamilySetter = new Setter()
                {
                    Property = Label.FontFamilyProperty,
                    Value = AppFont.Medium,
                };
                var defaultTypeColorSetter = new Setter()
                {
                    Property = Label.TextColorProperty,
                    Value = Color.FromHex(ColorResources.DefaultTypeLight),
                };
                var fontSizeSetter = new Setter()
                {
                    Property = Label.FontSizeProperty,
                    Value = 18,
                };
                return new Style(typeof(Label))
                {
                    Setters =
                {
                    defaultTypeColorSetter,
                    fontFamilySetter,
                    fontSizeSetter
                },
                };
            }
        }

        /// <summary>
        /// VeryLightGray, AppFont.Medium, size 14. InputScreenHintText wraps it unchanged.
        /// </summary>
        private static Style CommonRMSmallVeryLightGrayStyle
        {
            get
            {
                //Login Page Font
                var fontFamilySetter = new Setter()
                {
                    Property = Label.FontFamilyProperty,
                    Value = AppFont.Medium,
                };

                // #CCCCCC
                var verylightColorSetter = new Setter()
                {
                    Property = Label.TextColorProperty,
                    Value = Color.FromHex(ColorResources.VeryLightGray),
                };

                var fontSizeSetter = new Setter()
                {
                    Property = Label.FontSizeProperty,
                    Value = 14,
                };

                return new Style(typeof(Label))
                {
                    Setters =
                {
                    verylightColorSetter,
                    fontFamilySetter,
                    fontSizeSetter
                },
                };
            }
        }

        /// <summary>
        /// GrayText, AppFont.Medium, size 14. TransactionDetailSubTextMedium wraps it; it is the
        /// Medium-family counterpart of TransactionDetailSubText, which is built on
        /// CommonRRSmallGrayTextStyle.
        /// </summary>
        private static Style CommonRMSmallGrayTextStyle
        {
            get
            {
                var grayTextColorSetter = new Setter()
                {
                    Property = Label.TextColorProperty,
                    Value = Color.FromHex(ColorResources.GrayText),
                };

                var fontFamilySetter = new Setter()
                {
                    Property = Label.FontFamilyProperty,
                    Value = AppFont.Medium,
                };

                var fontSizeSetter = new Setter()
                {
                    Property = Label.FontSizeProperty,
                    Value = 14,
                };

                return new Style(typeof(Label))
                {
                    Setters =
                {
                    grayTextColorSetter,
                    fontFamilySetter,
                    fontSizeSetter
                },
                };
            }
        }

        /// <summary>
        /// DarkGrayText, AppFont.Medium, size 14, with the size setter placed before the family
        /// setter. This is the most widely used Medium base in the class.
        /// CardAccountMaskandAmountV2, CardAccountNumber, TransactionTableDate and
        /// InputScreenInputText use it as is, while CardAccountStatusOn and CardAccountStatusOff
        /// recolor it.
        /// </summary>
        private static Style CommonRMSmallDarkGrayStyle
        {
            get
            {
                var darkGrayColorSetter = new Setter()
                {
                    Property = Label.TextColorProperty,
                    Value = Color.FromHex(ColorResources.DarkGrayText),
                };

                //Login Page Font
                var fontFamilySetter = new Setter()
                {
                    Property = Label.FontFamilyProperty,
                    Value = AppFont.Medium,
                };

                var fontSizeSetter = new Setter()
                {
                    Property = Label.FontSizeProperty,
                    Value = 14,
                };

                return new Style(typeof(Label))
                {
                    Setters =
                {
                    darkGrayColorSetter,
                    fontSizeSetter,
                    fontFamilySetter
                },
                };
            }
        }

        /// <summary>
        /// Color.FromHex(ColorResources.White) rather than Color.White, with AppFont.Medium at size
        /// 14. The label-as-button styles derive from it (ApplyLabelAsButtonWhiteText,
        /// ApplyLabelAsButtonBlackText, the DisabledLabelAsButton pair and
        /// WhiteLabelAsButtonLabel), and all but the first replace the text color.
        /// </summary>
        private static Style CommonRMSmallWhiteStyle
        {
            get
            {
                //Login Page Font
                var fontFamilySetter = new Setter()
                {
                    Property = Label.FontFamilyProperty,
                    Value = AppFont.Medium,
                };
                var whiteColorSetter = new Setter()
                {
                    Property = Label.TextColorProperty,
                    Value = Color.FromHex(ColorResources.White),
                };
                var fontSizeSetter = new Setter()
                {
                    Property = Label.FontSizeProperty,
                    Value = 14,
                };
                return new Style(typeof(Label))
                {
                    Setters =
                {
                    whiteColorSetter,
                    fontFamilySetter,
                    fontSizeSetter
                },
                };
            }
        }

        /// <summary>
        /// Targets Entry, so its setters use Entry's bindable properties: DarkGrayText,
        /// AppFont.Medium, size 18. InputScreenInput derives from it. Xamarin.Forms rejects a
        /// BasedOn whose target type is not assignable from the derived style's, so anything built
        /// on this must also target Entry or a subclass.
        /// </summary>
        private static Style CommonRMMeduimDarkGrayTextEntryStyle
        {
            get
            {
                return new Style(typeof(Entry))
                {
                    Setters =
                {
                    new Setter(){ Property = Entry.TextColorProperty, Value = Color.FromHex(ColorResources.DarkGrayText)},
                    new Setter(){ Property = Entry.FontFamilyProperty, Value = AppFont.Medium},
                    new Setter(){ Property = Entry.FontSizeProperty, Value = 18,}
                }
                };
            }
        }

        /// <summary>
        /// Entry style with DarkGrayText, AppFont.Medium and size 14, the 14-point sibling of the
        /// entry base above. InputScreenHintInputText, InputScreenOptionInput and
        /// InputScreenOptionInputDisabled derive from it. The disabled variant overrides
        /// Entry.TextColorProperty, the same property set here, so its color wins.
        /// </summary>
        private static Style CommonRMSmallDarkGrayTextEntryStyle
        {
            get
            {
                return new Style(typeof(Entry))
                {
                    Setters =
                {
                    new Setter(){ Property = Entry.TextColorProperty, Value = Color.FromHex(ColorResources.DarkGrayText)},
                    new Setter(){ Property = Entry.FontFamilyProperty, Value = AppFont.Medium},
                    new Setter(){ Property = Entry.FontSizeProperty, Value = 14,}
                }
                };
            }
        }
        #endregion
        #region regular

        /// <summary>
        /// First Regular-family base: CellTexTColor, AppFont.Regular, size 18.
        /// ActionableLinkWhiteMedium keeps the family and size and replaces the color with White.
        /// </summary>
        private static Style CommonRRMeduimCellTextStyle
        {
            get
            {
                //Label Text Color #444444
                var colorSetter = new Setter()
                {
                    Property = Label.TextColorProperty,
                    Value = Color.FromHex(ColorResources.CellTexTColor),
                };

                //Login Page Font
                var fontFamilySetter = new Setter()
                {
                    Property = Label.FontFamilyProperty,
                    Value = AppFont.Regular,
                };

                var fontSizeSetter = new Setter()
                {
                    Property = Label.FontSizeProperty,
                    Value = 18
                };

                return new Style(typeof(Label))
                {
                    Setters =
                {
                    colorSetter,
                    fontFamilySetter,
                    fontSizeSetter
                },
                };
            }
        }

        /// <summary>
        /// CellTexTColor, AppFont.Regular, size 10. ScheduleOfFeesText and ActionableLinkSmallMicro
        /// override the size to 12, and ActionableLinkMediumMicro overrides it to 14. None of the
        /// derived styles shows the 10 set here; they inherit only the color and family.
        /// </summary>
        private static Style CommonRRMicroCellTextStyle
        {
            get
            {
                var colorSetter = new Setter()
                {
                    Property = Label.TextColorProperty,
                    Value = Color.FromHex(ColorResources.CellTexTColor),
                };
                var fontFamilySetter = new Setter()
                {
                    Property = Label.FontFamilyProperty,
                    Value = AppFont.Regular,
                };
                var fontSizeSetter = new Setter()
                {
                    Property = Label.FontSizeProperty,
                    Value = 10
                };

                return new Style(typeof(Label))
                {
                    Setters =
                {
                    colorSetter,
                    fontFamilySetter,
                    fontSizeSetter
                },
                };
            }
        }

        /// <summary>
        /// RejectedRed, AppFont.Regular, size 10, with the size setter listed before the family.
        /// The similarly named CommonRRMicroRejectedRedStyle below is a separate property with size
        /// 12, and InlineError uses that one.
        /// </summary>
        private static Style CommonRRMicroRejectRedStyle
        {
            get
            {
                var rejectColorSetter = new Setter()
                {
                    Property = Label.TextColorProperty,
                    Value = Color.FromHex(ColorResources.RejectedRed),
                };

                var microSizeSetter = new Setter()
                {
                    Property = Label.FontSizeProperty,
                    Value = 10,
                };

                var fontFamilySetter = new Setter()
                {
                    Property = Label.FontFamilyProperty,
                    Value = AppFont.Regular,
                };
                return new Style(typeof(Label))
                {
                    Setters =
                {
                    rejectColorSetter,
                    microSizeSetter,
                    fontFamilySetter
                },
                };
            }
        }

        /// <summary>
        /// DarkGrayText, AppFont.Regular, size 10. ApplyForHomeLoanDisclaimer uses it unchanged.
        /// DebitCardRestrictionText and SelectListTextLabel override the size to 12 and keep the
        /// rest.
        /// </summary>
        private static Style CommonRRMicroDarkGrayStyle
        {
            get
            {

                var darkGrayColorSetter = new Setter()
                {
                    Property = Label.TextColorProperty,
                    Value = Color.FromHex(ColorResources.DarkGrayText),
                };

                //Login Page Font
                var fontFamilySetter = new Setter()
                {
                    Property = Label.FontFamilyProperty,
                    Value = AppFont.Regular,
                };

                var fontSizeSetter = new Setter()
                {
                    Property = Label.FontSizeProperty,
                    Value = 10,
                };

                return new Style(typeof(Label))
                {
                    Setters =
                {
                    darkGrayColorSetter,
                    fontFamilySetter,
                    fontSizeSetter
                },
                };
            }
        }

        /// <summary>
        /// LightGrayText, AppFont.Regular, size 10. HeadlineTableSubText, InformaitonalInlineError
        /// and InformationalMessage wrap it without adding setters, so all three render
        /// identically.
        /// </summary>
        private static Style CommonRRMicroLightGrayStyle
        {
            get
            {
                var lightGrayColorSetter = new Setter()
                {
                    Property = Label.TextColorProperty,
                    Value = Color.FromHex(ColorResources.LightGrayText),
                };

                //Login Page Font
                var fontFamilySetter = new Setter()
                {
                    Property = Label.FontFamilyProperty,
                    Value = AppFont.Regular,
                };

                var fontSizeSetter = new Setter()
                {
                    Property = Label.FontSizeProperty,
                    Value = 10,
                };

                return new Style(typeof(Label))
                {
                    Setters =
                {
                    lightGrayColorSetter,
                    fontFamilySetter,
                    fontSizeSetter
                },
                };
            }
        }

        /// <summary>
        /// Sets size 12, where the other Micro bases use 10, together with RejectedRed and
        /// AppFont.Regular. InlineError resolves to exactly these values.
        /// </summary>
        private static Style CommonRRMicroRejectedRedStyle
        {
            get
            {
                //Login Page Font
                var fontFamilySetter = new Setter()
                {
                    Property = Label.FontFamilyProperty,
                    Value = AppFont.Regular,
                };

                var rejectedredTextColorSetter = new Setter()
                {
                    Property = Label.TextColorProperty,
                    Value = Color.FromHex(ColorResources.RejectedRed),
                };
                var fontSizeSetter = new Setter()
                {
                    Property = Label.FontSizeProperty,
                    Value = 12,
                };

                return new Style(typeof(Label))
                {
                    Setters =
                {
                    rejectedredTextColorSetter,
                    fontFamilySetter,
                    fontSizeSetter
                },
                };
            }
        }

        /// <summary>
        /// VeryLightGray, AppFont.Regular, size 10. TransactionDetailDisclaimerText and
        /// InputScreenDisclaimerText both use it unchanged, so they always match each other.
        /// </summary>
        private static Style CommonRRMicroVeryLightGrayStyle
        {
            get
            {
                //Login Page Font
                var fontFamilySetter = new Setter()
                {
                    Property = Label.FontFamilyProperty,
                    Value = AppFont.Regular,
                };

                var verylightColorSetter = new Setter()
                {
                    Property = Label.TextColorProperty,
                    Value = Color.FromHex(ColorResources.VeryLightGray),
                };

                var fontSizeSetter = new Setter()
                {
                    Property = Label.FontSizeProperty,
                    Value = 10,
                };

                return new Style(typeof(Label))
                {
                    Setters =
                {
                    verylightColorSetter,
                    fontFamilySetter,
                    fontSizeSetter
                },
                };
            }
        }

        /// <summary>
        /// White from ColorResources, AppFont.Regular, size 10. FontAwesomeButtonText replaces the
        /// color with MenuDark and the size with 12. StatementsAccountTitle keeps the white and
        /// raises the size to 12.
        /// </summary>
        private static Style CommonRRMicroWhiteStyle
        {
            get
            {


                //Login Page Font
                var fontFamilySetter = new Setter()
                {
                    Property = Label.FontFamilyProperty,
                    Value = AppFont.Regular,
                };
                var whiteColorSetter = new Setter()
                {
                    Property = Label.TextColorProperty,
                    Value = Color.FromHex(ColorResources.White),
                };
                var fontSizeSetter = new Setter()
                {
                    Property = Label.FontSizeProperty,
                    Value = 10,
                };
                return new Style(typeof(Label))
                {
                    Setters =
                {
                    whiteColorSetter,
                    fontFamilySetter,
                    fontSizeSetter
                },
                };
            }
        }

        /// <summary>
        /// DarkGrayText, AppFont.Regular, size 14. Many content styles derive from it, including
        /// CardDetailsContent, CardSubHeader, TransactionTableSecondaryLine, the FAQ text labels
        /// and SMSPhoneNumber. Several of these switch the family to AppFont.Bold or the color to
        /// black, so an edit here reaches only the properties a derived style does not override.
        /// </summary>
        private static Style CommonRRSmallDarkGrayStyle
        {
            get
            {
                var darkGrayColorSetter = new Setter()
                {
                    Property = Label.TextColorProperty,
                    Value = Color.FromHex(ColorResources.DarkGrayText),
                };

                var fontSizeSetter = new Setter()
                {
                    Property = Label.FontSizeProperty,
                    Value = 14,
                };

                //Login Page Font
                var fontFamilySetter = new Setter()
                {
                    Property = Label.FontFamilyProperty,
                    Value = AppFont.Regular,
                };

                return new Style(typeof(Label))
                {
                    Setters =
                {
                    darkGrayColorSetter,
                    fontFamilySetter,
                    fontSizeSetter
                },
                };
            }
        }

        /// <summary>
        /// White, AppFont.Regular, size 14. Base of TransactionTableTitle and
        /// ApplyForLoanDisclaimerSmallWhite, which keep it unchanged, and of MoreMenuItemsSmall,
        /// which recolors it to LightGrayText.
        /// </summary>
        private static Style CommonRRSmallWhiteStyle
        {
            get
            {


                //Login Page Font
                var fontFamilySetter = new Setter()
                {
                    Property = Label.FontFamilyProperty,
                    Value = AppFont.Regular,
                };
                var whiteColorSetter = new Setter()
                {
                    Property = Label.TextColorProperty,
                    Value = Color.FromHex(ColorResources.White),
                };
                var fontSizeSetter = new Setter()
                {
                    Property = Label.FontSizeProperty,
                    Value = 14
                };
                return new Style(typeof(Label))
                {
                    Setters =
                {
                    whiteColorSetter,
                    fontFamilySetter,
                    fontSizeSetter
                },
                };
            }
        }

        /// <summary>
        /// White, AppFont.Regular, size 18. CardTitle, AdsTitle and the MoreMenuItems variants
        /// other than MoreMenuItemsSmall start here. Most of these replace the white color, some
        /// switch to AppFont.Bold, and AdsTitle lowers the size to 14.
        /// </summary>
        private static Style CommonRRMediumWhiteStyle
        {
            get
            {


                //Login Page Font
                var fontFamilySetter = new Setter()
                {
                    Property = Label.FontFamilyProperty,
                    Value = AppFont.Regular,
                };
                var whiteColorSetter = new Setter()
                {
                    Property = Label.TextColorProperty,
                    Value = Color.FromHex(ColorResources.White),
                };
                var fontSizeSetter = new Setter()
                {
                    Property = Label.FontSizeProperty,
                    Value = 18
                };

                return new Style(typeof(Label))
                {
                    Setters =
                {
                    whiteColorSetter,
                    fontFamilySetter,
                    fontSizeSetter
                },
                };
            }
        }

        /// <summary>
        /// LightGrayText, AppFont.Regular, size 14. It is the shared base of label-type text such
        /// as CardAccountNickname, CardDetailsLabel, HeadlineTableLabel,
        /// TransactionTableDatePending, TransactionDetailLabel, SelectionScreenSecondaryLabel and
        /// ContentScreenParagraph, none of which override anything.
        /// </summary>
        private static Style CommonRRSmallLightGrayStyle
        {
            get
            {
                var lightGrayTextColorSetter = new Setter()
                {
                    Property = Label.TextColorProperty,
                    Value = Color.FromHex(ColorResources.LightGrayText),
                };

                //Login Page Font
                var fontFamilySetter = new Setter()
                {
                    Property = Label.FontFamilyProperty,
                    Value = AppFont.Regular,
                };

                var fontSizeSetter = new Setter()
                {
                    Property = Label.FontSizeProperty,
                    Value = 14
                };

                return new Style(typeof(Label))
                {
                    Setters =
                {
                    lightGrayTextColorSetter,
                    fontFamilySetter,
                    fontSizeSetter
                },
                };
            }
        }

        /// <summary>
        /// VeryLightGray, AppFont.Regular, size 14. CardBalanceLabel, TransactionTableSubText,
        /// TransactionDetailDisclaimerTextSmall, InputScreenDisclaimerSmallText and
        /// LookupSelectionIndicator wrap it without changes.
        /// </summary>
        private static Style CommonRRSmallVeryLightGrayStyle
        {
            get
            {
                //Login Page Font
                var fontFamilySetter = new Setter()
                {
                    Property = Label.FontFamilyProperty,
                    Value = AppFont.Regular,
                };
                var colorSetter = new Setter()
                {
                    Property = Label.TextColorProperty,
                    Value = Color.FromHex(ColorResources.VeryLightGray),
                };
                var fontSizeSetter = new Setter()
                {
                    Property = Label.FontSizeProperty,
                    Value = 14
                };

                return new Style(typeof(Label))
                {
                    Setters =
                {
                    colorSetter,
                    fontFamilySetter,
                    fontSizeSetter
                },
                };
            }
        }

        /// <summary>
        /// RejectedRed, AppFont.Regular, size 14. CardBalanceLabelRed, TransactionTableSubTextError
        /// and TransactionDetailErrorText are plain wrappers of it.
        /// </summary>
        private static Style CommonRRSmallRejectedRedStyle
        {
            get
            {
                var rejectedRedTextColorSetter = new Setter()
                {
                    Property = Label.TextColorProperty,
                    Value = Color.FromHex(ColorResources.RejectedRed),
                };

                //Login Page Font
                var fontFamilySetter = new Setter()
                {
                    Property = Label.FontFamilyProperty,
                    Value = AppFont.Regular,
                };

                var fontSizeSetter = new Setter()
                {
                    Property = Label.FontSizeProperty,
                    Value = 14,
                };

                return new Style(typeof(Label))
                {
                    Setters =
                {
                    rejectedRedTextColorSetter,
                    fontFamilySetter,
                    fontSizeSetter
                },
                };
            }
        }

        /// <summary>
        /// Reads ColorResources.VeryLightGrayLine, a different resource from VeryLightGray, with
        /// AppFont.Regular at size 14.
        /// </summary>
        private static Style CommonRRSmallVeryLightGrayLineStyle
        {
            get
            {

                var fontFamilySetter = new Setter()
                {
                    Property = Label.FontFamilyProperty,
                    Value = AppFont.Regular,
                };
                var veryLightGrayLineColorSetter = new Setter()
                {
                    Property = Label.TextColorProperty,
                    Value = Color.FromHex(ColorResources.VeryLightGrayLine),
                };
                var fontSizeSetter = new Setter()
                {
                    Property = Label.FontSizeProperty,
                    Value = 14
                };

                return new Style(typeof(Label))
                {
                    Setters =
                {
                    veryLightGrayLineColorSetter,
                    fontFamilySetter,
                    fontSizeSetter
                },
                };
            }
        }

        /// <summary>
        /// DefaultTypeLight, AppFont.Regular and size 14, in a Style whose TargetType is Entry
        /// rather than Label.
        /// </summary>
        private static Style CommonInputRRSmallDefaultTypeLightStyle
        {
            get
            {
                var fontFamilySetter = new Setter()
                {
                    Property = Label.FontFamilyProperty,
                    Value = AppFont.Regular,
                };
                var defaultTypeColorSetter = new Setter()
                {
                    Property = Label.TextColorProperty,
                    Value = Color.FromHex(ColorResources.DefaultTypeLight),
                };
                var fontSizeSetter = new Setter()
                {
                    Property = Label.FontSizeProperty,
                    Value = 14,
                };

                return new Style(typeof(Entry))
                {
                    Setters =
                {
                    defaultTypeColorSetter,
                    fontFamilySetter,
                    fontSizeSetter,
                },
                };
            }
        }

        /// <summary>
        /// The Label version of these values: DefaultTypeLight, AppFont.Regular, size 14.
        /// TransactionTableAmount, TransactionTablePrimaryLine and InputScreenLabel resolve to
        /// these values unchanged.
        /// </summary>
        private static Style CommonRRSmallDefaultTypeLightStyle
        {
            get
            {
                var fontFamilySetter = new Setter()
                {
                    Property = Label.FontFamilyProperty,
                    Value = AppFont.Regular,
                };
                var defaultTypeColorSetter = new Setter()
                {
                    Property = Label.TextColorProperty,
                    Value = Color.FromHex(ColorResources.DefaultTypeLight),
                };
                var fontSizeSetter = new Setter()
                {
                    Property = Label.FontSizeProperty,
                    Value = 14,
                };

                return new Style(typeof(Label))
                {
                    Setters =
                {
                    defaultTypeColorSetter,
                    fontFamilySetter,
                    fontSizeSetter,
                },
                };
            }
        }

        /// <summary>
        /// GrayText, AppFont.Regular, size 14. CardAccountNameandAmount uses it as is, and
        /// ActionableLinkGreenSmall recolors it with ActionItems.
        /// </summary>
        private static Style CommonRRSmallGrayTextStyle
        {
            get
            {

                var grayTextColorSetter = new Setter()
                {
                    Property = Label.TextColorProperty,
                    Value = Color.FromHex(ColorResources.GrayText),
                };

                var fontFamilySetter = new Setter()
                {
                    Property = Label.FontFamilyProperty,
                    Value = AppFont.Regular,
                };

                var fontSizeSetter = new Setter()
                {
                    Property = Label.FontSizeProperty,
                    Value = 14,
                };

                return new Style(typeof(Label))
                {
                    Setters =
                {
                    grayTextColorSetter,
                    fontFamilySetter,
                    fontSizeSetter
                },
                };
            }
        }

        /// <summary>
        /// GrayText, AppFont.Regular, size 10, the 10-point sibling of the base above.
        /// CardAccountNameandAmountMicro wraps it.
        /// </summary>
        private static Style CommonRRMicroGrayTextStyle
        {
            get
            {

                var grayTextColorSetter = new Setter()
                {
                    Property = Label.TextColorProperty,
                    Value = Color.FromHex(ColorResources.GrayText),
                };

                var fontFamilySetter = new Setter()
                {
                    Property = Label.FontFamilyProperty,
                    Value = AppFont.Regular,
                };

                var fontSizeSetter = new Setter()
                {
                    Property = Label.FontSizeProperty,
                    Value = 10,
                };

                return new Style(typeof(Label))
                {
                    Setters =
                {
                    grayTextColorSetter,
                    fontFamilySetter,
                    fontSizeSetter
                },
                };
            }
        }

        /// <summary>
        /// DarkText, AppFont.Regular, size 18, with the color setter last. DarkText is a separate
        /// resource from DarkGrayText. ContentScreenHeadlineTitle derives from this base but
        /// overrides the color with DarkGrayText, while LoanSelectionLabelText and
        /// DialogDarkGrayMeduimTextLabel keep DarkText.
        /// </summary>
        private static Style CommonRRMediumDarkStyle
        {
            get
            {
                //Login Page Font
                var fontFamilySetter = new Setter()
                {
                    Property = Label.FontFamilyProperty,
                    Value = AppFont.Regular,
                };
                var fontSizeSetter = new Setter()
                {
                    Property = Label.FontSizeProperty,
                    Value = 18,
                };
                var darkTextColorSetter = new Setter()
                {
                    Property = Label.TextColorProperty,
                    Value = Color.FromHex(ColorResources.DarkText),
                };

                return new Style(typeof(Label))
                {
                    Setters =
                {
                    fontFamilySetter,
                    fontSizeSetter,
                    darkTextColorSetter
                },
                };
            }
        }

        /// <summary>
        /// DarkGrayText, AppFont.Regular, size 18. Base of FAQMenuSubTitleLabel,
        /// CountriesNotListedText, ActionableLinkGreenMedium, SendMoneyTextLabels and
        /// SendMoneyFooterTextLabels, which variously override the size (to 16 or 12), the family
        /// or the color.
        /// </summary>
        private static Style CommonRRMediumDarkGrayStyle
        {
            get
            {
                //Login Page Font
                var fontFamilySetter = new Setter()
                {
                    Property = Label.FontFamilyProperty,
                    Value = AppFont.Regular,
                };
                var fontSizeSetter = new Setter()
                {
                    Property = Label.FontSizeProperty,
                    Value = 18,
                };
                var darkGrayTextColorSetter = new Setter()
                {
                    Property = Label.TextColorProperty,
                    Value = Color.FromHex(ColorResources.DarkGrayText),
                };

                return new Style(typeof(Label))
                {
                    Setters =
                {
                    fontFamilySetter,
                    fontSizeSetter,
                    darkGrayTextColorSetter
                },
                };
            }
        }

        /// <summary>
        /// DefaultTypeLight, AppFont.Regular, size 18, the Regular-family twin of
        /// CommonRMMediumDefaultTypeLightStyle.
        /// </summary>
        private static Style CommonRRMediumDefaultTypeLightStyle
        {
            get
            {
                var defaultTypeColorSetter = new Setter()
                {
                    Property = Label.TextColorProperty,
                    Value = Color.FromHex(ColorResources.DefaultTypeLight),
                };

                //Login Page Font
                var fontFamilySetter = new Setter()
                {
                    Property = Label.FontFamilyProperty,
                    Value = AppFont.Regular,
                };

                var fontSizeSetter = new Setter()
                {
                    Property = Label.FontSizeProperty,
                    Value = 18,
                };

                return new Style(typeof(Label))
                {
                    Setters =
                {
                    defaultTypeColorSetter,
                    fontFamilySetter,
                    fontSizeSetter,
                },
                };
            }
        }

        /// <summary>
        /// White, AppFont.Regular, size 22. HeadlineTableTitleandAmount overrides the size down to
        /// 14 and HomeLoanApplyTitle up to 24, so the 22 set here is replaced in both derived
        /// styles.
        /// </summary>
        private static Style CommonRRLargeWhiteStyle
        {
            get
            {
                //Login Page Font
                var fontFamilySetter = new Setter()
                {
                    Property = Label.FontFamilyProperty,
                    Value = AppFont.Regular,
                };
                var fontSizeSetter = new Setter()
                {
                    Property = Label.FontSizeProperty,
                    Value = 22,
                };
                var whiteTextColorSetter = new Setter()
                {
                    Property = Label.TextColorProperty,
                    Value = Color.FromHex(ColorResources.White),
                };

                return new Style(typeof(Label))
                {
                    Setters =
                {
                    fontFamilySetter,
                    fontSizeSetter,
                    whiteTextColorSetter
                },
                };
            }
        }

        /// <summary>
        /// DarkGrayText, AppFont.Regular, size 22. AlertTitle keeps all three values.
        /// DialogTitleDarkGrayLabel overrides the size to 24 and DialogTitleDarkGray20ptLabel to
        /// 20.
        /// </summary>
        private static Style CommonRRLargeDarkGrayTextStyle
        {
            get
            {
                //Login Page Font
                var fontFamilySetter = new Setter()
                {
                    Property = Label.FontFamilyProperty,
                    Value = AppFont.Regular
                };
                var fontSizeSetter = new Setter()
                {
                    Property = Label.FontSizeProperty,
                    Value = 22,
                };
                var darkGrayTextColorSetter = new Setter()
                {
                    Property = Label.TextColorProperty,
                    Value = Color.FromHex(ColorResources.DarkGrayText),
                };

                return new Style(typeof(Label))
                {
                    Setters =
                {
                    fontFamilySetter,
                    fontSizeSetter,
                    darkGrayTextColorSetter
                },
                };
            }
        }

        /// <summary>
        /// White from ColorResources, AppFont.Medium, size 22; the Medium-family counterpart of
        /// CommonRRLargeWhiteStyle.
        /// </summary>
        private static Style CommonRMLargeWhiteStyle
        {
            get
            {
                //Login Page Font
                var fontFamilySetter = new Setter()
                {
                    Property = Label.FontFamilyProperty,
                    Value = AppFont.Medium,
                };
                var fontSizeSetter = new Setter()
                {
                    Property = Label.FontSizeProperty,
                    Value = 22,
                };
                var darkGrayTextColorSetter = new Setter()
                {
                    Property = Label.TextColorProperty,
                    Value = Color.FromHex(ColorResources.White),
                };

                return new Style(typeof(Label))
                {
                    Setters =
                {
                    fontFamilySetter,
                    fontSizeSetter,
                    darkGrayTextColorSetter
                },
                };
            }
        }

        /// <summary>
        /// GrayText at size 14 in AppFont.Italic. It is the only base in this class that uses the
        /// italic family.
        /// </summary>
        private static Style CommonRISmallGrayStyle
        {
            get
            {
                // Login Page - italic
                var fontFamilySetter = new Setter()
                {
                    Property = Label.FontFamilyProperty,
                    Value = AppFont.Italic,
                };
                var grayTextColorSetter = new Setter()
                {
                    Property = Label.TextColorProperty,
                    Value = Color.FromHex(ColorResources.GrayText),
                };
                var fontSizeSetter = new Setter()
                {
                    Property = Label.FontSizeProperty,
                    Value = 14
                };

                return new Style(typeof(Label))
                {
                    Setters =
                {
                    fontFamilySetter,
                    grayTextColorSetter,
                    fontSizeSetter
                },
                };
            }
        }
        #endregion

        /* HOME SCREEN LABEL STYLES */
        #region labels
        // Card Account Name and Amount Style : RR14, #444444
        public static Style CardAccountNameandAmount
        {
            // Each public Label style below is a new Style whose BasedOn getter builds its parent
            // afresh, so one read constructs two Style objects. No setters are added here, so the
            // result is exactly GrayText, AppFont.Regular, size 14 from
            // CommonRRSmallGrayTextStyle.
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRRSmallGrayTextStyle,
                };
            }
        }

        /// <summary>
        /// Resolves to GrayText, AppFont.Regular, size 10, the 10-point version of
        /// CardAccountNameandAmount.
        /// </summary>
        public static Style CardAccountNameandAmountMicro
        {
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRRMicroGrayTextStyle,
                };
            }
        }

        // Card Account MaskG and Amount Style : RM18, #666666
        public static Style CardAccountMaskandAmount
        {
            // Resolves to DarkGrayText, AppFont.Medium, size 18, with nothing overridden.
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRMMediumDarkGrayStyle,
                };
            }
        }

        /// <summary>
        /// Resolves to RejectedRed, AppFont.Medium, size 14. It is the 14-point companion of
        /// CardAccountMaskandAmountRed, which uses 18.
        /// </summary>
        public static Style CardAccountMaskandAmountRedV2
        {
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRMSmallRejectedRedStyle,
                };
            }
        }

        /// <summary>
        /// Resolves to DarkGrayText, AppFont.Medium, size 14, the 14-point companion of
        /// CardAccountMaskandAmount.
        /// </summary>
        public static Style CardAccountMaskandAmountV2
        {
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRMSmallDarkGrayStyle,
                };
            }
        }

        // Card Status when Account is Turned Off : RM14 , #CCCCCC
        public static Style CardAccountStatusOff
        {
            // The added setter targets TextColorProperty, which the base also sets, and a derived
            // style's setter overrides the base's for the same property. Trace: the base gives
            // DarkGrayText/Medium/14 and the override turns the color into VeryLightGray, so the
            // result is VeryLightGray, AppFont.Medium, size 14.
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRMSmallDarkGrayStyle,
                    Setters =
                {
                    new Setter(){ Property = Label.TextColorProperty, Value = Color.FromHex(ColorResources.VeryLightGray)},
                }
                };
            }
        }

        // Card Status when Account is On : RM14 , #28A745
        public static Style CardAccountStatusOn
        {
            // Works like CardAccountStatusOff. The Medium family and size 14 come from
            // CommonRMSmallDarkGrayStyle, and the color is replaced with
            // ColorResources.ActionItems. ButtonGreen parses the same resource, so the On status
            // text matches the green buttons.
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRMSmallDarkGrayStyle,
                    Setters =
                {
                    new Setter(){ Property = Label.TextColorProperty, Value = Color.FromHex(ColorResources.ActionItems)},
                }
                };
            }
        }

        // Card Account MaskG and Amount Style : RM18, #666666
        public static Style CardAccountNumber
        {
            // Resolves to DarkGrayText, AppFont.Medium, size 14. Its values equal those of
            // CardAccountMaskandAmountV2 and TransactionTableDate, though each property yields its
            // own Style instance.
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRMSmallDarkGrayStyle,
                };
            }
        }

        // Card Account MaskG and Amount Style : RM18, #666666
        // Disabled
        public static Style DebitCardAccountMask
        {
            // Starts from the 18-point Medium dark-gray base and replaces only the color with
            // VeryLightGray, giving VeryLightGray, AppFont.Medium, size 18.
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRMMediumDarkGrayStyle,
                    Setters =
                    {
                        new Setter(){ Property = Label.TextColorProperty, Value = Color.FromHex(ColorResources.VeryLightGray)},
                    }
                };
            }
        }

        // Debit Store Card restriction text in Card management screen: RM12, #666666
        // Disabled
        public static Style DebitCardRestrictionText
        {
            // The base gives DarkGrayText, AppFont.Regular, size 10; the added setter overrides
            // the size to 12, so the text renders at 12 with the base's color and family.
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRRMicroDarkGrayStyle,
                    Setters =
                    {
                        new Setter(){ Property = Label.FontSizeProperty, Value = 12},
                    }
                };
            }
        }

        // Card Account MaskG and Amount Style : RM18, RedText
        public static Style CardAccountMaskandAmountRed
        {
            // Resolves to RejectedRed, AppFont.Medium, size 18.
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRMMediumRejectedRedStyle,
                };
            }
        }

        //Card Account Nickname Styl e: RR14 #B2B2B2
        public static Style CardAccountNickname
        {
            // Resolves to LightGrayText, AppFont.Regular, size 14, unchanged from
            // CommonRRSmallLightGrayStyle.
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRRSmallLightGrayStyle,
                };
            }
        }

        // Card Balance : RR14 #CCCCCC
        public static Style CardBalanceLabel
        {
            // Resolves to VeryLightGray, AppFont.Regular, size 14.
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRRSmallVeryLightGrayStyle,
                };
            }
        }

        // Card Balance Rejected Red: RR14 #D54C50
        public static Style CardBalanceLabelRed
        {
            // Resolves to RejectedRed, AppFont.Regular, size 14. It shares family and size with
            // CardBalanceLabel, so switching between the two changes only the color.
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRRSmallRejectedRedStyle,
                };
            }
        }

        // Card Details Content Style : RR14, #666666
        public static Style CardDetailsContent
        {
            // Resolves to DarkGrayText, AppFont.Regular, size 14.
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRRSmallDarkGrayStyle,
                };
            }
        }

        //Card Details Content style - Bold
        public static Style CardDetailsContentBold
        {
            // Both added setters override base values. The family becomes AppFont.Bold and the
            // color becomes Color.Black, a framework constant rather than a ColorResources entry,
            // so only the size 14 is still taken from CommonRRSmallDarkGrayStyle.
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRRSmallDarkGrayStyle,
                    Setters =
                    {
                        new Setter(){ Property = Label.FontFamilyProperty, Value = AppFont.Bold },
                        new Setter(){ Property = Label.TextColorProperty, Value = Color.Black },
                    }
                };
            }
        }

        // Card Details Label style : RR14, #B2B2B2
        public static Style CardDetailsLabel
        {
            // Resolves to LightGrayText, AppFont.Regular, size 14, the same values as
            // CardAccountNickname and HeadlineTableLabel.
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRRSmallLightGrayStyle,
                };
            }
        }

        // Card Details Header Style : RR14, #666666
        public static Style CardSubHeader
        {
            // Resolves to DarkGrayText, AppFont.Regular, size 14, the same values as
            // CardDetailsContent.
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRRSmallDarkGrayStyle,
                };
            }
        }

        // Card Title : RR18, White
        public static Style CardTitle
        {
            // Resolves to White from ColorResources, AppFont.Regular, size 18.
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRRMediumWhiteStyle,
                };
            }
        }

        // Card Location Header : RM18 #666666
        public static Style CardLocationHeader
        {
            // Resolves to DarkGrayText, AppFont.Medium, size 18.
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRMMediumDarkGrayStyle,
                };
            }
        }

        // Headline Header - Account : RM14 , #444444
        public static Style HeadlineTableAccount
        {
            // Resolves to CellTexTColor, AppFont.Medium, size 14.
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRMSmallCellTextStyle,
                };
            }
        }

        // Headline Header - Date and Amount : RM18 #666666
        public static Style HeadlineTableDateandAmount
        {
            // Resolves to DarkGrayText, AppFont.Medium, size 18, matching
            // CardAccountMaskandAmount.
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRMMediumDarkGrayStyle,
                };
            }
        }

        // Headline Table Title - RR14 , #B2B2B2
        public static Style HeadlineTableLabel
        {
            // Resolves to LightGrayText, AppFont.Regular, size 14.
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRRSmallLightGrayStyle,
                };
            }
        }

        /// <summary>
        /// Resolves to LightGrayText, AppFont.Regular, size 10, the smaller companion of
        /// HeadlineTableLabel.
        /// </summary>
        public static Style HeadlineTableSubText
        {
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRRMicroLightGrayStyle,
                };
            }
        }

        // Headline Table Title and Amount - RR22 , White
        public static Style HeadlineTableTitleandAmount
        {
            // Built on the 22-point white base, but the size setter overrides it: 22 becomes 14.
            // The result is White, AppFont.Regular, size 14, the same values TransactionTableTitle
            // reaches by another path.
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRRLargeWhiteStyle,
                    Setters =
                    {
                        new Setter(){ Property = Label.FontSizeProperty, Value = 14},
                    }
                };
            }
        }

        // Transaction Table Amount - RR14, #B2B2B2
        public static Style TransactionTableAmount
        {
            // Resolves to DefaultTypeLight, AppFont.Regular, size 14.
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRRSmallDefaultTypeLightStyle,
                };
            }
        }

        // Transaction Table Date - RM14, #6666666
        public static Style TransactionTableDate
        {
            // Resolves to DarkGrayText, AppFont.Medium, size 14.
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRMSmallDarkGrayStyle,
                };
            }
        }

        // Transaction Table Date in Pending - RR14, #B2B2B2
        public static Style TransactionTableDatePending
        {
            // Resolves to LightGrayText, AppFont.Regular, size 14. Compared with
            // TransactionTableDate, the family changes from Medium to Regular as well as the
            // color.
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRRSmallLightGrayStyle,
                };
            }
        }

        // Transaction Table Primary - RR14, #B2B2B2
        public static Style TransactionTablePrimaryLine
        {
            // Resolves to DefaultTypeLight, AppFont.Regular, size 14, the same values as
            // TransactionTableAmount.
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRRSmallDefaultTypeLightStyle,
                };
            }
        }

        // Transaction Table Secondary Line - RM14, #6666666
        public static Style TransactionTableSecondaryLine
        {
            // Resolves to DarkGrayText, AppFont.Regular, size 14; the base is the Regular one, not
            // the Medium one.
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRRSmallDarkGrayStyle,
                };
            }
        }

        // Transaction Table Subgtext - RR 14, #CCCCCC
        public static Style TransactionTableSubText
        {
            // Resolves to VeryLightGray, AppFont.Regular, size 14.
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRRSmallVeryLightGrayStyle,
                };
            }
        }

        // Transaction Table Subgtext Error - RR 14, #D54C50
        public static Style TransactionTableSubTextError
        {
            // Resolves to RejectedRed, AppFont.Regular, size 14, so it matches
            // TransactionTableSubText apart from the color.
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRRSmallRejectedRedStyle,
                };
            }
        }

        // Transaction Table Title RR14, White Text
        public static Style TransactionTableTitle
        {
            // Resolves to White, AppFont.Regular, size 14.
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRRSmallWhiteStyle,
                };
            }
        }

        // Transaction Detail Disclaimer Text Feature Style : RR10, #CCCCCC
        public static Style TransactionDetailDisclaimerText
        {
            // Resolves to VeryLightGray, AppFont.Regular, size 10.
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRRMicroVeryLightGrayStyle
                };
            }
        }

        //Disclaimer text used in transaction detail screen
        public static Style TransactionDetailDisclaimerTextSmall
        {
            // Resolves to VeryLightGray, AppFont.Regular, size 14, the 14-point alternative to
            // TransactionDetailDisclaimerText.
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRRSmallVeryLightGrayStyle,
                };
            }
        }

        //Transaction Detail Label - RR14 #B2B2B2
        public static Style TransactionDetailLabel
        {
            // Resolves to LightGrayText, AppFont.Regular, size 14.
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRRSmallLightGrayStyle,
                };
            }
        }

        // Transaction Detail Top Content - RM14 #444444
        public static Style TransactionDetailPrimaryItem
        {
            // Resolves to DarkGrayText, AppFont.Medium, size 14 through
            // CommonRMSmallDarkGrayTextStyle.
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRMSmallDarkGrayTextStyle,
                };
            }
        }

        // Transaction Detaisl Content Area - RR14, #8C8C8C
        public static Style TransactionDetailSubText
        {
            // Resolves to GrayText, AppFont.Regular, size 14.
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRRSmallGrayTextStyle,
                };
            }
        }

        // Transaction Detaisl Content Area - RR14, #8C8C8C
        public static Style TransactionDetailSubTextMedium
        {
            // Resolves to GrayText, AppFont.Medium, size 14. It differs from
            // TransactionDetailSubText only in font family.
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRMSmallGrayTextStyle,
                };
            }
        }

        // Transaction Detail Content Area - 14, #8C8C8C
        public static Style TransactionDetailInReview
        {
            // Has no BasedOn, so it sets only size 14 and GrayText. This style sets no font
            // family, and the label keeps whatever family it has without it.
            get
            {
                return new Style(typeof(Label))
                {
                    Setters =
                    {
                        new Setter(){ Property = Label.FontSizeProperty, Value = 14},
                        new Setter(){ Property = Label.TextColorProperty, Value = Color.FromHex(ColorResources.GrayText)},
                    }
                };
            }
        }

        // Transaction Detail Error Message - RR14, #D54C50
        public static Style TransactionDetailErrorText
        {
            // Resolves to RejectedRed, AppFont.Regular, size 14, the same values as
            // TransactionTableSubTextError.
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRRSmallRejectedRedStyle,
                };
            }
        }

        // Input screen label - Left label on input screen : RM14 #CCCCCC
        public static Style InputScreenLabel
        {
            // Resolves to DefaultTypeLight, AppFont.Regular, size 14.
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRRSmallDefaultTypeLightStyle,
                };
            }
        }

        // Input screen hint text : RR14 #CCCCCC
        public static Style InputScreenHintText
        {
            // Resolves to VeryLightGray, AppFont.Medium, size 14.
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRMSmallVeryLightGrayStyle,
                };
            }
        }

        // Input screen disclaimer text - long version : RM10 #CCCCCC
        public static Style InputScreenDisclaimerText
        {
            // Resolves to VeryLightGray, AppFont.Regular, size 10, the same values as
            // TransactionDetailDisclaimerText.
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRRMicroVeryLightGrayStyle,
                };
            }
        }

        // Input screen disclaimer text - small version : RR14 #CCCCCC
        public static Style InputScreenDisclaimerSmallText
        {
            // Resolves to VeryLightGray, AppFont.Regular, size 14.
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRRSmallVeryLightGrayStyle,
                };
            }
        }

        // Input screen input text : RM14 #444444
        public static Style InputScreenInputText
        {
            // A Label style, not an Entry style, resolving to DarkGrayText, AppFont.Medium, size
            // 14. The Entry styles with related values are InputScreenInput and
            // InputScreenOptionInput.
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRMSmallDarkGrayStyle,
                };
            }
        }

        // Selection screen primary Label style : RM14, #444444
        public static Style SelectionScreenPrimaryLabel
        {
            // Resolves to DarkGrayText, AppFont.Medium, size 14.
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRMSmallDarkGrayTextStyle,
                };
            }
        }

        // FAQ Menu subTitle Label Style
        public static Style FAQMenuSubTitleLabel
        {
            // Overrides two of the three base values: size 18 becomes 16 and the family becomes
            // AppFont.Bold. Only DarkGrayText still comes from CommonRRMediumDarkGrayStyle.
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRRMediumDarkGrayStyle,
                    Setters =
                    {
                        new Setter(){ Property = Label.FontSizeProperty, Value = 16},
                        new Setter(){ Property = Label.FontFamilyProperty, Value = AppFont.Bold },
                    }
                };
            }
        }
        // Selection screen primary Item style : RM14, #444444
        public static Style SelectionScreenPrimaryItem
        {
            // Same base and values as SelectionScreenPrimaryLabel: DarkGrayText, AppFont.Medium,
            // size 14.
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRMSmallDarkGrayTextStyle,
                };
            }
        }

        // Selection screen primary Item style for negative status: RM14, #77515A
        public static Style SelectionScreenPrimaryItemNegative
        {
            // Resolves to RejectedRed, AppFont.Medium, size 14. It keeps the family and size of
            // SelectionScreenPrimaryItem and changes only the color.
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRMSmallRejectedRedStyle,
                };
            }
        }

        // Selection screen secondary Label style : RR14, #B2B2B2
        public static Style SelectionScreenSecondaryLabel
        {
            // Resolves to LightGrayText, AppFont.Regular, size 14.
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRRSmallLightGrayStyle,
                };
            }
        }

        // Informaitonal Inline message : RR10, #B2B2B2
        public static Style InformaitonalInlineError
        {
            // Resolves to LightGrayText, AppFont.Regular, size 10, the same values as
            // InformationalMessage and HeadlineTableSubText.
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRRMicroLightGrayStyle,
                };
            }
        }

        // Error Inline message : RR10, #D54C50
        public static Style InlineError
        {
            // Resolves to RejectedRed, AppFont.Regular, size 12 through
            // CommonRRMicroRejectedRedStyle.
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRRMicroRejectedRedStyle,
                };
            }
        }

        /// <summary>
        /// Overrides the color and size of the white 10-point base, leaving only AppFont.Regular
        /// from it. The result is MenuDark, AppFont.Regular, size 12.
        /// </summary>
        public static Style FontAwesomeButtonText
        {
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRRMicroWhiteStyle,
                    Setters =
                    {
                        new Setter(){ Property = Label.TextColorProperty, Value = Color.FromHex(ColorResources.MenuDark)},
                        new Setter(){ Property = Label.FontSizeProperty, Value = 12}
                    }
                };
            }
        }

        /// <summary>
        /// Replaces the white color of the 18-point base with MenuDark, giving MenuDark,
        /// AppFont.Regular, size 18.
        /// </summary>
        public static Style MoreMenuItems
        {
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRRMediumWhiteStyle,
                    Setters =
                    {
                        new Setter(){ Property = Label.TextColorProperty, Value = Color.FromHex(ColorResources.MenuDark)}
                    }
                };
            }
        }

        /// <summary>
        /// The color becomes ApplyForLoanBackgroundGreen, a different resource from ActionItems, so
        /// it does not follow changes to ButtonGreen. The family stays Regular and the size 18.
        /// </summary>
        public static Style MoreMenuItemsGreen
        {
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRRMediumWhiteStyle,
                    Setters =
                    {
                        new Setter(){ Property = Label.TextColorProperty, Value = Color.FromHex(ColorResources.ApplyForLoanBackgroundGreen)}
                    }
                };
            }
        }

        /// <summary>
        /// MoreMenuItemsGreen with AppFont.Bold: ApplyForLoanBackgroundGreen, Bold, size 18.
        /// </summary>
        public static Style MoreMenuItemsGreenBold
        {
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRRMediumWhiteStyle,
                    Setters =
                    {
                        new Setter(){ Property = Label.FontFamilyProperty, Value = AppFont.Bold},
                        new Setter(){ Property = Label.TextColorProperty, Value = Color.FromHex(ColorResources.ApplyForLoanBackgroundGreen)}
                    }
                };
            }
        }

        /// <summary>
        /// MenuDark, AppFont.Bold, size 18; the bold version of MoreMenuItems.
        /// </summary>
        public static Style MoreMenuItemsBold
        {
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRRMediumWhiteStyle,
                    Setters =
                    {
                        new Setter(){ Property = Label.TextColorProperty, Value = Color.FromHex(ColorResources.MenuDark)},
                        new Setter(){ Property = Label.FontFamilyProperty, Value = AppFont.Bold}
                    }
                };
            }
        }

        /// <summary>
        /// Keeps the base's White color and size 18 and swaps only the family, to AppFont.Bold.
        /// </summary>
        public static Style MoreMenuItemsWhiteBold
        {
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRRMediumWhiteStyle,
                    Setters =
                    {
                        new Setter(){ Property = Label.FontFamilyProperty, Value = AppFont.Bold}
                    }
                };
            }
        }

        /// <summary>
        /// MenuBackgroundGray text in AppFont.Regular at size 18.
        /// </summary>
        public static Style MoreMenuItemsGray
        {
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRRMediumWhiteStyle,
                    Setters =
                    {
                        new Setter(){ Property = Label.TextColorProperty, Value = Color.FromHex(ColorResources.MenuBackgroundGray)}
                    }
                };
            }
        }

        /// <summary>
        /// Unlike the other MoreMenuItems styles, it starts from the 14-point white base. The color
        /// is replaced with LightGrayText, giving LightGrayText, AppFont.Regular, size 14.
        /// </summary>
        public static Style MoreMenuItemsSmall
        {
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRRSmallWhiteStyle,
                    Setters =
                    {
                        new Setter(){ Property = Label.TextColorProperty, Value = Color.FromHex(ColorResources.LightGrayText)}
                    }
                };
            }
        }

        /// <summary>
        /// Keeps Medium and size 14 from CommonRMSmallCellTextStyle and replaces the color with
        /// GreenOnDark.
        /// </summary>
        public static Style ActionableLink
        {
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRMSmallCellTextStyle,
                    Setters =
                    {
                        new Setter(){ Property = Label.TextColorProperty, Value = Color.FromHex(ColorResources.GreenOnDark)}
                    }
                };
            }
        }

        // Actionable link in green with dark text : RM14, #2BC253,#072934
        public static Style ActionableLinkGreenOnDarkText
        {
            // Same shape as ActionableLink, but colored with GreenOnDarkText, a separate resource
            // from GreenOnDark.
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRMSmallCellTextStyle,
                    Setters =
                    {
                        new Setter(){ Property = Label.TextColorProperty, Value = Color.FromHex(ColorResources.GreenOnDarkText)}
                    }
                };
            }
        }

        /// <summary>
        /// GreenOnDarkText, AppFont.Medium, size 10; the 10-point version of
        /// ActionableLinkGreenOnDarkText.
        /// </summary>
        public static Style ActionableLinkMicroGreenOnDarkText
        {
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRMMicroCellTextStyle,
                    Setters =
                    {
                        new Setter(){ Property = Label.TextColorProperty, Value = Color.FromHex(ColorResources.GreenOnDarkText)}
                    }
                };
            }
        }

        // Actionable link on white : RM14, #666666
        public static Style ActionableLinkOnWhite
        {
            // After the color override: DarkGrayText, AppFont.Medium, size 14.
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRMSmallCellTextStyle,
                    Setters =
                    {
                        new Setter(){ Property = Label.TextColorProperty, Value = Color.FromHex(ColorResources.DarkGrayText)}
                    }
                };
            }
        }

        // Actionable link in green : RM14, #FFFFFF
        public static Style ActionableLinkWhite
        {
            // After the color override: White, AppFont.Medium, size 14.
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRMSmallCellTextStyle,
                    Setters =
                    {
                        new Setter(){ Property = Label.TextColorProperty, Value = Color.FromHex(ColorResources.White)}
                    }
                };
            }
        }

        // Actionable link in white : RM14, #FFFFFF
        public static Style ActionableLinkWhiteMedium
        {
            // Result: White, AppFont.Regular, size 18. The family comes from
            // CommonRRMeduimCellTextStyle, which uses AppFont.Regular rather than AppFont.Medium.
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRRMeduimCellTextStyle,
                    Setters =
                    {
                        new Setter(){ Property = Label.TextColorProperty, Value = Color.FromHex(ColorResources.White)}
                    }
                };
            }
        }

        // Actionable link in green : RM10, #2BC253
        public static Style ActionableLinkMicro
        {
            // GreenOnDark, AppFont.Medium, size 10.
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRMMicroCellTextStyle,
                    Setters =
                    {
                        new Setter(){ Property = Label.TextColorProperty, Value = Color.FromHex(ColorResources.GreenOnDark)}
                    }
                };
            }
        }

        // Actionable link in white : RM10, #FFFFFF
        public static Style ActionableLinkMicroWhite
        {
            // White, AppFont.Medium, size 10.
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRMMicroCellTextStyle,
                    Setters =
                    {
                        new Setter(){ Property = Label.TextColorProperty, Value = Color.FromHex(ColorResources.White)}
                    }
                };
            }
        }

        // ScheduleOf Fees Text Style : RR12, #666666
        public static Style ScheduleOfFeesText
        {
            // The base size 10 is overridden to 12; CellTexTColor and AppFont.Regular remain.
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRRMicroCellTextStyle,
                    Setters =
                    {
                        new Setter(){ Property = Label.FontSizeProperty, Value = 12}
                    }
                };
            }
        }

        /// <summary>
        /// A Button style with no BasedOn that sets family Medium, size 14 and text color
        /// ActionItems. Background and border are left alone, so a button using it keeps its own or
        /// its locally set colors.
        /// </summary>
        public static Style ActionableLinkButton
        {
            get
            {
                return new Style(typeof(Button))
                {
                    Setters =
                   {
                    new Setter(){ Property = Button.FontFamilyProperty, Value = AppFont.Medium},
                    new Setter(){ Property = Button.FontSizeProperty, Value =  14,},
                    new Setter(){ Property = Button.TextColorProperty, Value =  Color.FromHex(ColorResources.ActionItems)}
                   },
                };
            }
        }

        /// <summary>
        /// Resolves to DarkGrayText, AppFont.Regular, size 22.
        /// </summary>
        public static Style AlertTitle
        {
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRRLargeDarkGrayTextStyle,
                };
            }
        }

        /// <summary>
        /// The override replaces the base's DarkText with DarkGrayText. The result is DarkGrayText,
        /// AppFont.Regular, size 18, the same values CommonRRMediumDarkGrayStyle gives directly.
        /// </summary>
        public static Style ContentScreenHeadlineTitle
        {
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRRMediumDarkStyle,
                    Setters =
                {
                    new Setter(){ Property = Label.TextColorProperty, Value = Color.FromHex(ColorResources.DarkGrayText) },
                }
                };
            }
        }

        /// <summary>
        /// Resolves to LightGrayText, AppFont.Regular, size 14.
        /// </summary>
        public static Style ContentScreenParagraph
        {
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRRSmallLightGrayStyle,
                };
            }
        }

        /// <summary>
        /// Resolves to LightGrayText, AppFont.Regular, size 10.
        /// </summary>
        public static Style InformationalMessage
        {
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRRMicroLightGrayStyle,
                };
            }
        }


        // Search Input - Search Screen Title : RR14
        public static Style SearchInputText
        {
            // Targets SearchBar and uses SearchBar's bindable properties: DefaultTypeLight text,
            // AppFont.Regular, size 14. It has no BasedOn; a Label or Entry base would not be
            // accepted for a SearchBar target.
            get
            {
                return new Style(typeof(SearchBar))
                {
                    Setters =
                   {
                       new Setter(){ Property = SearchBar.TextColorProperty, Value = Color.FromHex(ColorResources.DefaultTypeLight) },
                       new Setter(){ Property = SearchBar.FontFamilyProperty, Value = AppFont.Regular },
                       new Setter(){ Property = SearchBar.FontSizeProperty, Value = 14},
                   }
                };
            }
        }

        //Button label for generic button style
        public static Style ButtonLabel
        {
            // Button style with white text from ColorResources.White, AppFont.Medium and size 14.
            // It has no background setter, so the background comes from the button itself, for
            // example ButtonGreen from GreenButton.
            get
            {
                return new Style(typeof(Button))
                {
                    Setters =
                   {
                       new Setter(){ Property = Button.TextColorProperty, Value = Color.FromHex(ColorResources.White)},
                       new Setter(){ Property = Button.FontFamilyProperty, Value = AppFont.Medium},
                       new Setter(){ Property = Button.FontSizeProperty, Value =  14,}
                    }
                };
            }
        }

        /// <summary>
        /// Sets black text and a GreenOnDarkText background through
        /// VisualElement.BackgroundColorProperty. With a factory that assigns BackgroundColor
        /// locally, such as GreenButton, the local value takes precedence over this background
        /// setter.
        /// </summary>
        public static Style ButtonLabel2020
        {
            get
            {
                return new Style(typeof(Button))
                {
                    Setters =
                    {
                        new Setter(){ Property = Button.TextColorProperty, Value = Color.FromHex(ColorResources.Black)},
                        new Setter(){ Property = Button.FontFamilyProperty, Value = AppFont.Medium},
                        new Setter(){ Property = VisualElement.BackgroundColorProperty, Value=Color.FromHex(ColorResources.GreenOnDarkText)},
                        new Setter(){ Property = Button.FontSizeProperty, Value =  14,}
                    }
                };
            }
        }


        /// <summary>
        /// Fills the background and border with ActionItemsOnDark72AE56 and sets white Medium 14
        /// text. ActionRedButtonLabel and ActionGreyButtonLabel derive from it and override only
        /// the background and border colors, so text settings changed here reach all three.
        /// </summary>
        public static Style ActionGreenButtonLabel
        {
            get
            {
                return new Style(typeof(Button))
                {
                    Setters =
                    {
                        new Setter(){ Property = VisualElement.BackgroundColorProperty, Value =  Color.FromHex(ColorResources.ActionItemsOnDark72AE56)},
                        new Setter(){ Property = Button.BorderColorProperty, Value =  Color.FromHex(ColorResources.ActionItemsOnDark72AE56)},
                        new Setter(){ Property = Button.TextColorProperty, Value = Color.FromHex(ColorResources.White)},
                        new Setter(){ Property = Button.FontFamilyProperty, Value = AppFont.Medium},
                        new Setter(){ Property = Button.FontSizeProperty, Value =  14,}
                    }
                };
            }
        }

        /// <summary>
        /// A stand-alone Button style: White background, GreenOnDarkText text, AppFont.Bold, size
        /// 14. It does not derive from ActionGreenButtonLabel, so changes there do not reach it.
        /// </summary>
        public static Style ActionGreenButtonLabelBold
        {
            get
            {
                return new Style(typeof(Button))
                {
                    Setters =
                    {
                        new Setter(){ Property = VisualElement.BackgroundColorProperty, Value =  Color.FromHex(ColorResources.White)},
                        new Setter(){ Property = Button.TextColorProperty, Value = Color.FromHex(ColorResources.GreenOnDarkText)},
                        new Setter(){ Property = Button.FontFamilyProperty, Value = AppFont.Bold},
                        new Setter(){ Property = Button.FontSizeProperty, Value =  14,}
                    }
                };
            }
        }

        /// <summary>
        /// Inherits white Medium 14 text from ActionGreenButtonLabel and overrides both border and
        /// background with RejectedRed. Trace: the base background ActionItemsOnDark72AE56 is
        /// replaced, so the button renders red unless a factory sets BackgroundColor locally.
        /// </summary>
        public static Style ActionRedButtonLabel
        {
            get
            {
                return new Style(typeof(Button))
                {
                    BasedOn = ActionGreenButtonLabel,
                    Setters =
                    {
                         new Setter(){ Property = Button.BorderColorProperty, Value =  Color.FromHex(ColorResources.RejectedRed)},
                        new Setter(){ Property = VisualElement.BackgroundColorProperty, Value = Color.FromHex(ColorResources.RejectedRed) }
                    }
                };
            }
        }

        /// <summary>
        /// Same as ActionRedButtonLabel, except both colors become VeryLightGrayLine.
        /// </summary>
        public static Style ActionGreyButtonLabel
        {
            get
            {
                return new Style(typeof(Button))
                {
                    BasedOn = ActionGreenButtonLabel,
                    Setters =
                    {
                         new Setter(){ Property = Button.BorderColorProperty, Value =  Color.FromHex(ColorResources.VeryLightGrayLine)},
                        new Setter(){ Property = VisualElement.BackgroundColorProperty, Value = Color.FromHex(ColorResources.VeryLightGrayLine) }
                    }
                };
            }
        }

        //Login Button label for implementation only
        public static Style LoginButtonLabel
        {
            // Black Medium 14 text on a GreenOnDarkText background and border. It has the same
            // text and background values as ButtonLabel2020, plus the border color.
            get
            {
                return new Style(typeof(Button))
                {
                    Setters =
                   {
                       new Setter(){ Property = Button.TextColorProperty, Value = Color.FromHex(ColorResources.Black)},
                       new Setter(){ Property = Button.FontFamilyProperty, Value = AppFont.Medium},
                       new Setter(){ Property = VisualElement.BackgroundColorProperty, Value=Color.FromHex(ColorResources.GreenOnDarkText)},
                        new Setter(){ Property = Button.BorderColorProperty, Value= Color.FromHex(ColorResources.GreenOnDarkText)},
                       new Setter(){ Property = Button.FontSizeProperty, Value =  14,}
                   }
                };
            }
        }

        // Input screen input text : RM14 #444444
        public static Style InputScreenInput
        {
            // Entry style resolving to DarkGrayText, AppFont.Medium, size 18.
            get
            {
                return new Style(typeof(Entry))
                {
                    BasedOn = CommonRMMeduimDarkGrayTextEntryStyle,
                };
            }
        }

        // Input screen hint text input : RR14 #CCCCCC
        public static Style InputScreenHintInputText
        {
            // Entry style resolving to DarkGrayText, AppFont.Medium, size 14.
            get
            {
                return new Style(typeof(Entry))
                {
                    BasedOn = CommonRMSmallDarkGrayTextEntryStyle,
                };
            }
        }

        /// <summary>
        /// DarkText, AppFont.Regular, size 14, declared among the public styles rather than in the
        /// common region. LookupSelectionText and LookupSelectionLabelText derive from it.
        /// </summary>
        private static Style CommonRRSmallDarkStyle
        {
            get
            {
                var darkColorSetter = new Setter()
                {
                    Property = Label.TextColorProperty,
                    Value = Color.FromHex(ColorResources.DarkText),
                };

                //Login Page Font
                var fontFamilySetter = new Setter()
                {
                    Property = Label.FontFamilyProperty,
                    Value = AppFont.Regular,
                };

                var fontSizeSetter = new Setter()
                {
                    Property = Label.FontSizeProperty,
                    Value = 14,
                };

                return new Style(typeof(Label))
                {
                    Setters =
                {
                    fontFamilySetter,
                    fontSizeSetter,
                    darkColorSetter
                },
                };
            }
        }

        /// <summary>
        /// GrayText is replaced by ActionItems, leaving AppFont.Regular and size 14, so this link
        /// text shares ButtonGreen's color resource.
        /// </summary>
        public static Style ActionableLinkGreenSmall
        {
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRRSmallGrayTextStyle,
                    Setters =
                    {
                        new Setter(){ Property = Label.TextColorProperty, Value = Color.FromHex(ColorResources.ActionItems)}
                    }
                };
            }
        }

        // Input screen label - Left label on input screen : RR14 #444444
        public static Style LookupSelectionText
        {
            // The base's DarkText is overridden with VeryLightGray, giving VeryLightGray,
            // AppFont.Regular, size 14.
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRRSmallDarkStyle,
                    Setters =
                    {
                        new Setter(){ Property = Label.TextColorProperty, Value = Color.FromHex(ColorResources.VeryLightGray)}
                    }
                };
            }
        }

        // Input screen indicator - RR14 #444444
        public static Style LookupSelectionLabelText
        {
            // Resolves to DarkText, AppFont.Regular, size 14.
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRRSmallDarkStyle
                };
            }
        }

        // Input screen indicator - RR14 #CCCCCC
        public static Style LookupSelectionIndicator
        {
            // Resolves to VeryLightGray, AppFont.Regular, size 14, the same values
            // LookupSelectionText reaches through its override.
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRRSmallVeryLightGrayStyle
                };
            }
        }

        // Input screen label - Left label on input screen : RR18 #444444
        public static Style CountriesNotListedText
        {
            // Resolves to DarkGrayText, AppFont.Regular, size 18.
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRRMediumDarkGrayStyle
                };
            }
        }

        // Input screen option input text : RM14 #444444
        public static Style InputScreenOptionInput
        {
            // Entry style with the same values as InputScreenHintInputText: DarkGrayText,
            // AppFont.Medium, size 14.
            get
            {
                return new Style(typeof(Entry))
                {
                    BasedOn = CommonRMSmallDarkGrayTextEntryStyle,
                };
            }
        }

        // Input screen option input text disabled : RM14 #CCCCCC
        public static Style InputScreenOptionInputDisabled
        {
            // Overrides Entry.TextColorProperty, the property the base sets, so the color becomes
            // LightGrayText while family Medium and size 14 remain. The style changes only
            // appearance; it does not set IsEnabled.
            get
            {
                return new Style(typeof(Entry))
                {
                    BasedOn = CommonRMSmallDarkGrayTextEntryStyle,
                    Setters =
                {
                    new Setter(){ Property = Entry.TextColorProperty, Value = Color.FromHex(ColorResources.LightGrayText)},
                },
                };
            }
        }

        // Disabled Button label for implementation only
        public static Style DisabledButtonLabel
        {
            // Button style with VeryLightGrayLine text, AppFont.Medium and size 14, and no
            // background setter; it changes appearance only.
            get
            {
                return new Style(typeof(Button))
                {
                    Setters =
                   {
                       new Setter(){ Property = Button.TextColorProperty, Value = Color.FromHex(ColorResources.VeryLightGrayLine)},
                       new Setter(){ Property = Button.FontFamilyProperty, Value = AppFont.Medium},
                       new Setter(){ Property = Button.FontSizeProperty, Value =  14},
                   }
                };
            }
        }

        /// <summary>
        /// Creates a button with a VeryLightGray background set locally, which overrides any
        /// background setter in the passed style; the text color and font come from that style, for
        /// example DisabledButtonLabel. Only visuals are set here. IsEnabled keeps its default, so
        /// whether taps are ignored depends on the caller. The styleId argument fills both
        /// AutomationId and StyleId.
        /// </summary>
        public static AppButton DisabledButton(string text, string styleId, Style style)
        {
            return new AppButton
            {
                Text = text,
                Style = style,
                BackgroundColor = Color.FromHex(ColorResources.VeryLightGray),
                CornerRadius = 0,
                AutomationId = styleId,
                StyleId = styleId
            };
        }

        // Input screen label - Left label on input screen : RR14 #444444 - Font Medium 
        public static Style GreenButtonLabel
        {
            // Green text (ButtonGreen, parsed from ColorResources.ActionItems) in AppFont.Medium
            // at 14, with no background setter. GreenButtonLabelWhiteText derives from it and
            // overrides the text color to white.
            get
            {
                return new Style(typeof(Button))
                {
                    Setters =
                   {
                       new Setter(){ Property = Button.TextColorProperty, Value = ButtonGreen },
                       new Setter(){ Property = Button.FontFamilyProperty, Value = AppFont.Medium },
                       new Setter(){ Property = Button.FontSizeProperty, Value =  14},
                   }
                };
            }
        }

        // Input screen label - Left label on input screen : RR14 #444444 - Font Medium 
        public static AppButton WhiteButtonRoundedBorder(string text, string styleId, Style style)
        {
            // The white fill, the ButtonGreen border one unit wide and the square corners are all
            // set locally, so they override the passed style's matching setters. Text color and
            // font must come from the style, for instance GreenButtonLabel for green text. Only
            // AutomationId is assigned, and StyleId keeps its default.
            return new AppButton
            {
                Text = text,
                BackgroundColor = Color.White,
                BorderColor = ButtonGreen,
                Style = style,
                BorderWidth = 1,
                CornerRadius = 0,
                AutomationId = styleId
            };
        }

        // Input screen label - Left label on input screen : RR14 #444444 - Font Medium 
        public static AppButton WhiteButton(string text, string styleId, Style style)
        {
            // Unlike WhiteButtonRoundedBorder, BorderWidth is not assigned here, so the width
            // comes from the style or AppButton. TopButtonsStyle, for example, supplies width 2;
            // its own border color is replaced by the local ButtonGreen. Both ids receive styleId.
            return new AppButton
            {
                Text = text,
                BackgroundColor = Color.White,
                BorderColor = ButtonGreen,
                Style = style,
                CornerRadius = 0,
                AutomationId = styleId,
                StyleId = styleId
            };
        }

        // FAQ Bold Text Label RR14 #666666 Font Bold 
        public static Style FAQBoldTextLabel
        {
            // Keeps DarkGrayText and size 14 from the base and switches the family to
            // AppFont.Bold.
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRRSmallDarkGrayStyle,
                    Setters =
                    {
                        new Setter(){ Property = Label.FontFamilyProperty, Value = AppFont.Bold},
                    }
                };
            }
        }

        // FAQ Regular Text Label RR14 #666666  
        public static Style FAQRegularTextLabel
        {
            // Resolves to DarkGrayText, AppFont.Regular, size 14, the non-bold partner of
            // FAQBoldTextLabel.
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRRSmallDarkGrayStyle,
                };
            }
        }

        // Actionable link on white : RM14, #2BC253
        public static Style ActionableLinkGreenMedium
        {
            // Starts from the 18-point Regular dark-gray base and recolors it, giving ActionItems,
            // AppFont.Regular, size 18.
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRRMediumDarkGrayStyle,
                    Setters =
                    {
                        new Setter(){ Property = Label.TextColorProperty, Value = Color.FromHex(ColorResources.ActionItems)}
                    }
                };
            }
        }

        //Apply For Loan Disclaimer Small : RR14, #FFFFFF
        public static Style ApplyForLoanDisclaimerSmallWhite
        {
            // Resolves to White, AppFont.Regular, size 14.
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRRSmallWhiteStyle,
                };
            }
        }

        // Apply for home loan disclaimer text feature Feature Style : RR10, #666666
        public static Style ApplyForHomeLoanDisclaimer
        {
            // Resolves to DarkGrayText, AppFont.Regular, size 10.
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRRMicroDarkGrayStyle,

                };
            }
        }

        // Apply for home loan disclaimer text feature Feature Style : RR14, #666666
        public static Style ApplyForHomeLoanDisclaimerSmall
        {
            // Resolves to DarkGrayText, AppFont.Regular, size 14.
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRRSmallDarkGrayStyle,

                };
            }
        }

        // Home Loan Apply title Style : RR24, #FFFFFF
        public static Style HomeLoanApplyTitle
        {
            // The 22-point white base is raised to 24: White, AppFont.Regular, size 24.
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRRLargeWhiteStyle,
                    Setters =
                    {
                        new Setter(){ Property = Label.FontSizeProperty, Value = 24},
                    }
                };
            }
        }

        // Loan Selection Option Label with no padding on left and right : RR18, #666666
        public static Style LoanSelectionLabelText
        {
            // Resolves to DarkText, AppFont.Regular, size 18.
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRRMediumDarkStyle,
                };
            }
        }

        /// <summary>
        /// Same as LoanSelectionLabelText with the size lowered from 18 to 16. SMSOfferTitle builds
        /// on this property, so edits here also change that title.
        /// </summary>
        public static Style LoanSelectionLabelText16
        {
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRRMediumDarkStyle,
                    Setters =
                    {
                        new Setter(){ Property = Label.FontSizeProperty, Value = 16},
                    }
                };
            }
        }

        /// <summary>
        /// White Medium 14 text over a DisabledGray background set by the style. A factory that
        /// assigns BackgroundColor locally overrides that background.
        /// </summary>
        public static Style CardDisabledButtonLabel
        {
            get
            {
                return new Style(typeof(Button))
                {
                    Setters =
                {
                    new Setter(){ Property = Button.TextColorProperty, Value =  Color.FromHex(ColorResources.White)},
                    new Setter(){ Property = Button.FontFamilyProperty, Value = AppFont.Medium},
                    new Setter(){ Property = VisualElement.BackgroundColorProperty, Value = Color.FromHex(ColorResources.DisabledGray)},
                    new Setter(){ Property = Button.FontSizeProperty, Value =  14},
                }
                };
            }
        }

        /// <summary>
        /// White Medium 14 text over a ButtonGreen background set by the style. A button created
        /// without a local background, such as one from CardManagementStyledButton, therefore turns
        /// green through this style.
        /// </summary>
        public static Style CardButtonLabel
        {
            get
            {
                return new Style(typeof(Button))
                {
                    Setters =
                    {
                    new Setter(){ Property = Button.TextColorProperty, Value =  Color.FromHex(ColorResources.White)},
                    new Setter(){ Property = Button.FontFamilyProperty, Value = AppFont.Medium},
                    new Setter(){ Property = VisualElement.BackgroundColorProperty, Value = ButtonGreen},
                    new Setter(){ Property = Button.FontSizeProperty, Value =  14},
                    }
                };
            }
        }

        // Input screen label - Left label on input screen : RR14 #D54C50 - Font Regular
        public static Style CardRedButtonLabel
        {
            // White Medium 14 text over a RejectedRed background; the red counterpart of
            // CardButtonLabel, with identical text settings.
            get
            {
                return new Style(typeof(Button))
                {
                    Setters =
                   {
                       new Setter(){ Property = Button.TextColorProperty, Value =  Color.FromHex(ColorResources.White)},
                       new Setter(){ Property = Button.FontFamilyProperty, Value = AppFont.Medium},
                       new Setter(){ Property = VisualElement.BackgroundColorProperty, Value=Color.FromHex(ColorResources.RejectedRed) },
                       new Setter(){ Property = Button.FontSizeProperty, Value =  14},
                   }
                };
            }
        }

        // Dialog - RR18 #444444
        public static Style DialogDarkGrayMeduimTextLabel
        {
            // Resolves to DarkText, AppFont.Regular, size 18, the same values as
            // LoanSelectionLabelText.
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRRMediumDarkStyle,
                };
            }
        }

        // Dialog Title RR24 #444444
        public static Style DialogTitleDarkGrayLabel
        {
            // The 22-point dark-gray base is raised to 24: DarkGrayText, AppFont.Regular, size 24.
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRRLargeDarkGrayTextStyle,
                    Setters =
                    {
                        new Setter(){ Property = Label.FontSizeProperty, Value = 24},
                    }
                };
            }
        }

        // Dialog Title RR20 #444444
        public static Style DialogTitleDarkGray20ptLabel
        {
            // The same base with size 20: DarkGrayText, AppFont.Regular, size 20.
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRRLargeDarkGrayTextStyle,
                    Setters =
                    {
                        new Setter(){ Property = Label.FontSizeProperty, Value = 20},
                    }
                };
            }
        }

        /// <summary>
        /// Derives from GreenButtonLabel, so family Medium and size 14 carry over, while
        /// Color.White overrides the green text. Both styles target Button, as BasedOn requires
        /// compatible target types.
        /// </summary>
        public static Style GreenButtonLabelWhiteText
        {
            get
            {
                return new Style(typeof(Button))
                {
                    BasedOn = GreenButtonLabel,
                    Setters =
                    {
                        new Setter(){ Property = Button.TextColorProperty, Value= Color.White},
                    }
                };
            }
        }

        //Apply for loan label as button text label style - white text
        public static Style ApplyLabelAsButtonWhiteText
        {
            // Resolves to White, AppFont.Medium, size 14, with no additions.
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRMSmallWhiteStyle,
                };
            }
        }

        //Apply for loan label as button text label style - as needed based on design implementation on COVID reliefe text on move money button - black text
        public static Style ApplyLabelAsButtonBlackText
        {
            // Overrides the white base color with Color.Black, giving Black, AppFont.Medium, size
            // 14.
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRMSmallWhiteStyle,
                    Setters =
                    {
                        new Setter(){ Property = Label.TextColorProperty, Value= Color.Black},
                    }
                };
            }
        }

        //Apply for loan label as button text label for disabled state
        public static Style DisabledLabelAsButtonLabel
        {
            // The text color becomes VeryLightGrayLine; AppFont.Medium and size 14 come from the
            // base.
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRMSmallWhiteStyle,
                    Setters =
                    {
                        new Setter(){ Property = Label.TextColorProperty, Value = Color.FromHex(ColorResources.VeryLightGrayLine) },
                    }
                };
            }
        }

        //Apply for loan label as button text label for disabled state - very light gray
        public static Style DisabledLabelAsButtonVeryLightGrayTextLabel
        {
            // The text color becomes VeryLightGray; otherwise identical to
            // DisabledLabelAsButtonLabel.
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRMSmallWhiteStyle,
                    Setters =
                    {
                        new Setter(){ Property = Label.TextColorProperty, Value = Color.FromHex(ColorResources.VeryLightGray) },
                    }
                };
            }
        }

        //Apply for loan label as button text label style
        public static Style WhiteLabelAsButtonLabel
        {
            // Besides replacing the text color with DarkGrayText, it sets a White background
            // through VisualElement.BackgroundColorProperty, which Label inherits, so the label
            // fills its own bounds in white.
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRMSmallWhiteStyle,
                    Setters =
                    {
                        new Setter(){ Property = Label.TextColorProperty, Value = Color.FromHex(ColorResources.DarkGrayText) },
                        new Setter(){ Property = VisualElement.BackgroundColorProperty, Value = Color.FromHex(ColorResources.White) },
                    }
                };
            }
        }


        // Input screen label - Left label on input screen : RR14 #2BC253 - Font Medium
        public static Style WhiteButtonGreenTextLabel
        {
            // Has no BasedOn and lists all four values itself: ButtonGreen text on a White
            // background in AppFont.Medium at size 14. ButtonGreen is read each time the getter
            // runs, so the text follows ColorResources.ActionItems.
            get
            {
                return new Style(typeof(Label))
                {
                    Setters =
                   {
                       new Setter(){ Property = Label.TextColorProperty, Value = ButtonGreen },
                       new Setter(){ Property = VisualElement.BackgroundColorProperty, Value=Color.FromHex(ColorResources.White) },
                       new Setter(){ Property = Label.FontFamilyProperty, Value = AppFont.Medium },
                       new Setter(){ Property = Label.FontSizeProperty, Value =  14},
                   }
                };
            }
        }

        // Input screen label - Left label on input screen : RR14 #000000 - Font Medium
        public static Style WhiteLabelButtonBold
        {
            // Black text on a ButtonGreen background, using AppFont.Black (a family distinct from
            // AppFont.Bold) at size 14.
            get
            {
                return new Style(typeof(Label))
                {
                    Setters =
                   {
                       new Setter(){ Property = Label.TextColorProperty, Value = Color.Black },
                       new Setter(){ Property = VisualElement.BackgroundColorProperty, Value = ButtonGreen },
                       new Setter(){ Property = Label.FontFamilyProperty, Value = AppFont.Black },
                       new Setter(){ Property = Label.FontSizeProperty, Value =  14},
                   }
                };
            }
        }

        /// <summary>
        /// Button style with DarkGrayText text on a White background, AppFont.Medium, size 14. A
        /// local BackgroundColor on the button overrides the background setter; WhiteButton and
        /// WhiteButtonRoundedBorder assign White locally.
        /// </summary>
        public static Style WhiteButtonLabel
        {
            get
            {
                return new Style(typeof(Button))
                {
                    Setters =
                   {
                       new Setter(){ Property = Button.TextColorProperty, Value =  Color.FromHex(ColorResources.DarkGrayText)},
                       new Setter(){ Property = VisualElement.BackgroundColorProperty, Value=Color.FromHex(ColorResources.White) },
                       new Setter(){ Property = Button.FontFamilyProperty, Value = AppFont.Medium },
                       new Setter(){ Property = Button.FontSizeProperty, Value =  14},
                   }
                };
            }
        }

        // In List screen label - selection screen label : RM12 #444444 - Font Medium
        public static Style SelectListTextLabel
        {
            // The base size 10 is raised to 12, keeping DarkGrayText and AppFont.Regular; the same
            // values as DebitCardRestrictionText.
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRRMicroDarkGrayStyle,
                    Setters =
                    {
                        new Setter(){ Property = Label.FontSizeProperty, Value = 12},
                    }
                };
            }
        }



        // Input screen label - Left label on input screen : RR14 #444444 - Font Medium
        public static Style WhiteButtonLabelMicro
        {
            // DarkGrayText on White, AppFont.Regular, size 10.
            get
            {
                return new Style(typeof(Button))
                {
                    Setters =
                   {
                       new Setter(){ Property = Button.TextColorProperty, Value =  Color.FromHex(ColorResources.DarkGrayText)},
                       new Setter(){ Property = VisualElement.BackgroundColorProperty, Value=Color.FromHex(ColorResources.White) },
                       new Setter(){ Property = Button.FontFamilyProperty, Value = AppFont.Regular },
                       new Setter(){ Property = Button.FontSizeProperty, Value =  10},
                   }
                };
            }
        }

        // Input screen label - Left label on input screen : RM10 #D3D3D3 - Font Medium
        public static Style WhiteButtonLabelMicroDisabled
        {
            // Same as WhiteButtonLabelMicro except that the text color is LightGrayText. It
            // changes appearance only and does not disable the button.
            get
            {
                return new Style(typeof(Button))
                {
                    Setters =
                   {
                       new Setter(){ Property = Button.TextColorProperty, Value =  Color.FromHex(ColorResources.LightGrayText)},
                       new Setter(){ Property = VisualElement.BackgroundColorProperty, Value=Color.FromHex(ColorResources.White) },
                       new Setter(){ Property = Button.FontFamilyProperty, Value = AppFont.Regular },
                       new Setter(){ Property = Button.FontSizeProperty, Value =  10},
                   }
                };
            }
        }

        /// <summary>
        /// The white 10-point base with the size raised to 12: White, AppFont.Regular, size 12.
        /// </summary>
        public static Style StatementsAccountTitle
        {
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRRMicroWhiteStyle,
                    Setters =
                    {
                        new Setter(){ Property = Label.FontSizeProperty, Value = 12},
                    }
                };
            }
        }

        /// <summary>
        /// From the 18-point white base, the size becomes 14 and a bold family setter is added; the
        /// White color comes from the base.
        /// </summary>
        public static Style AdsTitle
        {
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRRMediumWhiteStyle,
                    Setters =
                    {
                        new Setter(){ Property = Button.FontFamilyProperty, Value = AppFont.Bold},
                        new Setter(){ Property = Label.FontSizeProperty, Value = 14},
                    }
                };
            }
        }

        // Input screen label - Left label on input screen : RM10 #D3D3D3 - Font Medium
        public static Style ButtonLabelMicro
        {
            // White Regular 10-point text for buttons, with no background setter.
            get
            {
                return new Style(typeof(Button))
                {
                    Setters =
                   {
                       new Setter(){ Property = Button.TextColorProperty, Value =  Color.FromHex(ColorResources.White)},
                       new Setter(){ Property = Button.FontFamilyProperty, Value = AppFont.Regular },
                       new Setter(){ Property = Button.FontSizeProperty, Value =  10},
                   }
                };
            }
        }

        // Input screen label - Left label on input screen : RM10 #D3D3D3 - Font Regular Text to be Underlined
        public static Style ActionableLinkSmallMicro
        {
            // Recolors the 10-point cell-text base with ActionItems and raises the size to 12; the
            // family stays AppFont.Regular.
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRRMicroCellTextStyle,
                    Setters =
                    {
                        new Setter(){ Property = Label.TextColorProperty, Value = Color.FromHex(ColorResources.ActionItems)},
                        new Setter(){ Property = Label.FontSizeProperty, Value = 12},

                    }
                };
            }
        }

        // Input screen label - Left label on input screen : RM10 #D3D3D3 - Font Regular Text to be Underlined
        public static Style ActionableLinkMediumMicro
        {
            // Same as ActionableLinkSmallMicro, but the size override is 14: ActionItems,
            // AppFont.Regular, size 14.
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRRMicroCellTextStyle,
                    Setters =
                    {
                        new Setter(){ Property = Label.TextColorProperty, Value = Color.FromHex(ColorResources.ActionItems)},
                        new Setter(){ Property = Label.FontSizeProperty, Value = 14},

                    }
                };
            }
        }

        // Input screen label - Left label on input screen : RM10 #D3D3D3 - Font Regular 
        public static Style StatementListText
        {
            // Resolves to CellTexTColor, AppFont.Medium, size 18.
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRMMeduimCellTextStyle,
                };
            }
        }

        // Input screen label - Left label on input screen : RM10 #D3D3D3 - Font Regular 
        public static Style TopButtonsStyle
        {
            // Sets no text font or color and only shapes the button: CornerRadius 0, BorderWidth 2
            // and a border color from Constants.VeryLightGrayLine rather than ColorResources.
            // Local values set by a factory override these, for example WhiteButton's BorderColor.
            get
            {
                return new Style(typeof(Button))
                {
                    Setters =
                    {
                        new Setter(){ Property = Button.CornerRadiusProperty, Value = 0},
                        new Setter(){ Property = Button.BorderWidthProperty, Value=2 },
                        new Setter(){ Property = Button.BorderColorProperty, Value=Constants.VeryLightGrayLine },
                    }
                };
            }
        }

        //Sms phone number (Ex: PayPal in SMS notification screen)
        public static Style SMSPhoneNumber
        {
            // Overrides the size to 12, the family to AppFont.Bold and the color to Color.Black,
            // so every value set by CommonRRSmallDarkGrayStyle is replaced.
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRRSmallDarkGrayStyle,
                    Setters =
                    {
                        new Setter(){ Property = Label.FontSizeProperty, Value = 12},
                        new Setter(){ Property = Label.FontFamilyProperty, Value = AppFont.Bold},
                        new Setter(){ Property = Label.TextColorProperty, Value = Color.Black}

                    }
                };
            }
        }

        //SMS Offer Screen Title
        public static Style SMSOfferTitle
        {
            // Targets AppLabel while its base targets Label. Xamarin.Forms accepts a BasedOn only
            // when its target type is assignable from the derived one, so this requires AppLabel
            // to derive from Label. Trace: DarkText and Regular come from CommonRRMediumDarkStyle,
            // size 16 from LoanSelectionLabelText16, and the family is overridden to AppFont.Bold.
            // One read builds three Style objects.
            get
            {
                return new Style(typeof(AppLabel))
                {
                    BasedOn = LoanSelectionLabelText16,
                    Setters =
                    {
                        new Setter(){ Property = Label.FontFamilyProperty, Value = AppFont.Bold}
                    }
                };
            }
        }

        //Send Money to Friend Text Labels
        public static Style SendMoneyTextLabels
        {
            // Lowers the 18-point base to 16: DarkGrayText, AppFont.Regular, size 16.
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRRMediumDarkGrayStyle,
                    Setters =
                    {
                        new Setter(){ Property = Label.FontSizeProperty, Value = 16}
                    }
                };
            }
        }

        //Footer TExt
        public static Style SendMoneyFooterTextLabels
        {
            // Overrides the size to 12 and the color to VeryLightGray, so only AppFont.Regular
            // remains from the base.
            get
            {
                return new Style(typeof(Label))
                {
                    BasedOn = CommonRRMediumDarkGrayStyle,
                    Setters =
                    {
                        new Setter(){ Property = Label.FontSizeProperty, Value = 12},
                        new Setter(){ Property = Label.TextColorProperty, Value = Color.FromHex(ColorResources.VeryLightGray)}
                    }
                };
            }
        }

        //LoginPageLabels
        public static Style LoginPageLabels
        {
            // No BasedOn and a single setter: only the family is set, to AppFont.Bold, and the
            // label keeps its own size and color.
            get
            {
                return new Style(typeof(Label))
                {
                    Setters =
                    {
                        new Setter(){ Property = Label.FontFamilyProperty, Value = AppFont.Bold}
                    }
                };
            }
        }
        #endregion
    }
}
