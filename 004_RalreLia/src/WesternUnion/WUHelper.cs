/*
 * Builds Xamarin.Forms views and a few display strings for transfer screens: signed amount text,
 * single-tap link labels, labelled entry rows, lookup rows with a trailing glyph, inline error
 * rows, selection markers, a two-link footer and a prompt-plus-entry block. The row builders take
 * binding paths rather than values. Each label's text, style or visibility is bound by property
 * name, so the caller must set a binding context that exposes those names before anything useful
 * shows. Several row builders accept an optional error row; when one is given, they wrap the main
 * row and the error row in a vertical stack that carries the 20-unit padding instead. The helpers
 * keep no state and create new container views on each call.
 */
using System.Collections;
using System.Collections.Generic;
using System;

using Xamarin.Forms;
using RalreLia.CustomRenderers;
using Xamarin.Essentials;
using System.Globalization;
using RalreLia.Helpers;

namespace RalreLia.WesternUnion
{
    /// <summary>
    /// Static helpers only, so there is no instance state to manage and every method can be called
    /// in any order.
    /// </summary>
    public static class WUHelper
    {
        /// <summary>
        /// Non-negative values get a "+ " prefix and negative values get two spaces, so the prefix
        /// is always two characters wide. For example, 5.00 yields "+ " followed by
        /// CurrencyFormatter's text for 5.00, and -3.00 yields two spaces followed by its text for
        /// -3.00. Zero counts as non-negative.
        /// </summary>
        public static string OptionalPlusSign(decimal value)
        {
            return (value >= 0.0M ? "+ " : "  ") + CurrencyFormatter.ToCurrency(value);
        }

        /// <summary>
        /// Uses the same two-character prefix rule as OptionalPlusSign, but with "- " for values of
        /// zero or more and two spaces for negative values.
        /// </summary>
        public static string OptionalMinusSign(decimal value)
        {
            return (value >= 0.0M ? "- " : "  ") + CurrencyFormatter.ToCurrency(value);
        }

        /// <summary>
        /// Wraps the line view from ScheduleTransferHelpers in a stack with iPadding units on the
        /// left and right and none above or below. The full iScreenWidth is passed to GetGreyLine
        /// unchanged; the padding is not subtracted first.
        /// </summary>
        public static StackLayout GreyLineStack(double iScreenWidth, int iPadding = 15)
        {
            var st = new StackLayout();

            st.Padding = new Thickness(iPadding, 0);
            st.Children.Add(ScheduleTransferHelpers.GetGreyLine(iScreenWidth));

            return st;
        }

        /// <summary>
        /// Returns a label that opens sNavigateURL through URLLabelHelper.ProcessUrl when tapped
        /// once. The URL is captured by the tap handler's closure, so each label keeps the URL it
        /// was created with.
        /// </summary>
        public static AppLabel CreateHyperLinkLabel(string sText, string sNavigateURL)
        {
            // Declared outside the initializer so the recognizer can be added to the label and
            // given its handler in the following statements.
            TapGestureRecognizer gesture;
            var label = new AppLabel
            {
                Text = sText,
                Style = StyleHelper.ActionableLinkGreenSmall
            };

            label.GestureRecognizers.Add(gesture = new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1,
            });

            // The handler is an async lambda, so the tap event returns while ProcessUrl is still
            // running.
            gesture.Tapped += async (sender, e) =>
            {
                await URLLabelHelper.ProcessUrl(sNavigateURL);
            };

            return label;
        }

        /// <summary>
        /// Creates a styled label whose Text follows the property named by sBinding. A null or
        /// blank sBinding leaves the label unbound and empty, which lets callers set Text
        /// themselves.
        /// </summary>
        public static AppLabel CreateLabel(string sBinding, Style style)
        {
            var label = new AppLabel { Style = style };

            if (!string.IsNullOrWhiteSpace(sBinding)) { label.SetBinding(Label.TextProperty, sBinding); }

            return label;
        }

        /// <summary>
        /// Same as CreateLabel, then pushed to the end of its row and allowed to take spare space.
        /// A null automationId leaves the label's default AutomationId untouched.
        /// </summary>
        public static AppLabel CreateLabelLayoutEndAndExpand(string sBinding, Style style, string automationId = null)
        {
            var label = CreateLabel(sBinding, style);
            label.HorizontalOptions = LayoutOptions.EndAndExpand;

            if (automationId != null)
            {
                label.AutomationId = automationId;
            }

            return label;
        }

        /// <summary>
        /// Accepts only text that parses as a strictly positive amount under en-US number rules.
        /// The currency symbol, thousands separators, a leading or trailing sign and surrounding
        /// white space are allowed. For example, "$1,234.50" parses to 1234.50 and returns true.
        /// "0" parses but returns false, and so does "-5". "abc", "1.2.3" and null fail to parse
        /// and return false.
        /// </summary>
        public static bool ValidateMoney(string sMoney)
        {
            decimal outMoney = 0.00M;

            // A fixed culture means "," is always the thousands separator and "." is always the
            // decimal point, whatever the device's locale.
            IFormatProvider culture = new CultureInfo("en-US", true);

            var bMoneyParsed = decimal.TryParse(sMoney,
                                    NumberStyles.AllowCurrencySymbol |
                                    NumberStyles.AllowDecimalPoint |
                                    NumberStyles.AllowLeadingSign |
                                    NumberStyles.AllowLeadingWhite |
                                    NumberStyles.AllowThousands |
                                    NumberStyles.AllowTrailingSign |
                                    NumberStyles.AllowTrailingWhite,
                                    culture, out outMoney);

            // Both a failed parse and blank input fall through to false.
            if (bMoneyParsed && !string.IsNullOrWhiteSpace(sMoney))
            {
                if (outMoney <= 0.00M)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Stacks two glyph labels in the same cell, and each one's visibility is bound to its own
        /// property. The default paths are "IsCheckmarkVisible" and "IsSelectedCheckmarkVisible".
        /// The binding context decides which glyph shows. The IsVisible values in the initializers
        /// apply only until the bindings resolve.
        /// </summary>
        public static StackLayout CheckMarkSelectionStack(string sCheckmarkBinding = "IsCheckmarkVisible",
                                                          string sSelectedCheckmarkBinding = "IsSelectedCheckmarkVisible",
                                                          string automationId = null)
        {

            var checkmarkLabel = new FontAwesome5Label
            {
                Text = "\uf111",
                FontFamily = "FontAwesome5Regular",
                FontSize = 24,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.FromHex(ColorResources.VeryLightGrayLine),
                IsVisible = true,
            };
            // Binding to a property that does not exist leaves the initializer value in place.
            checkmarkLabel.SetBinding(Label.IsVisibleProperty, sCheckmarkBinding);

            var checkmarkSelectedLabel = new FontAwesome5Label
            {
                Text = "\uf058",
                FontSize = 24,
                TextColor = StyleHelper.ButtonGreen,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                IsVisible = false,
            };
            checkmarkSelectedLabel.SetBinding(Label.IsVisibleProperty, sSelectedCheckmarkBinding);

            var stack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.EndAndExpand,

                Children =
                {
                    checkmarkLabel,
                    checkmarkSelectedLabel,
                },
            };

            if (automationId != null)
            {
                stack.AutomationId = automationId;
            }

            return stack;

        }

        /// <summary>
        /// Builds a horizontal row with a red glyph and a message label. The message text and the
        /// whole row's visibility are bound to the given paths, so hiding the row hides both the
        /// glyph and the message. IsVisibleProperty is looked up through Label, but it is the
        /// inherited VisualElement property, so binding it on a StackLayout is valid.
        /// </summary>
        public static StackLayout InLineErrorStack(string sTextBinding, string sVisibilityBinding)
        {
            var errorLabel = new FontAwesome5Label
            {
                Text = "\uf06a",
                TextColor = Color.FromHex(ColorResources.RejectedRed),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 12,
            };

            var messageLabel = new AppLabel
            {
                Style = StyleHelper.InlineError,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                AutomationId = AutomationLabelResources.InLineErrorStack_Message
            };
            messageLabel.SetBinding(Label.TextProperty, sTextBinding);

            var stack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(0, 0),
                Children =
                {
                    errorLabel,
                    messageLabel,
                },
            };

            stack.SetBinding(Label.IsVisibleProperty, sVisibilityBinding);

            return stack;
        }

        /// <summary>
        /// Builds a labelled entry row and returns the label, the entry and the outer container
        /// together. The same label and entry instances are children of the returned Stack, so
        /// callers can change them directly. The entry's Text is bound two-way to sTextBinding so
        /// typed input is written back to the source. The numeric keyboard is on by default.
        /// </summary>
        public static StackExtendEntryLayout StaticStack(string sLabel, string sTextBinding, bool bNumericKeyboard = true, StackLayout errorStack = null, string sPlaceHolderText = "",
                                                         string sLabelStyleBinding = "", string sEntryStyleBinding = "", string sPlaceHolderColorBinding = "", string automationId = null)
        {
            DoneEntry entry = null;

            var label = new AppLabel
            {
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                Text = sLabel
            };

            // A blank sLabelStyleBinding gives a fixed style; otherwise the style follows the
            // bound property.
            if (string.IsNullOrWhiteSpace(sLabelStyleBinding))
            {
                label.Style = StyleHelper.LookupSelectionLabelText;
            }
            else
            {
                label.SetBinding(VisualElement.StyleProperty, sLabelStyleBinding);
            }

            // The placeholder starts as the Required resource text and is replaced below only when
            // sPlaceHolderText is non-blank. The style set here is overridden if
            // sEntryStyleBinding is given.
            entry = new DoneEntry
            {
                Placeholder = WesternUnionResources.Required,
                PlaceholderColor = Color.FromHex(ColorResources.VeryLightGray),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                Style = StyleHelper.InputScreenOptionInput,
                ClearButtonVisibility = ClearButtonVisibility.Never,
            };

            if (automationId != null)
            {
                entry.AutomationId = automationId;
            }

            if (bNumericKeyboard)
                entry.Keyboard = Keyboard.Numeric;

            if (!string.IsNullOrWhiteSpace(sPlaceHolderText))
            {
                entry.Placeholder = sPlaceHolderText;
            }

            if (!string.IsNullOrWhiteSpace(sEntryStyleBinding)) { entry.SetBinding(VisualElement.StyleProperty, sEntryStyleBinding); }

            if (!string.IsNullOrWhiteSpace(sPlaceHolderColorBinding))
            {
                entry.SetBinding(Entry.PlaceholderColorProperty, sPlaceHolderColorBinding);
            }

            // TwoWay is spelled out here because the entry's edits must reach the source property.
            entry.SetBinding(Entry.TextProperty, new Binding(sTextBinding, BindingMode.TwoWay));


            var stackWithExtendEntry = new StackExtendEntryLayout
            {
                Label = label,
                Entry = entry,
            };

            var finalStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(0, 0),
                Children =
                {
                    label,
                    entry,
                }
            };

            // The 20-unit padding goes on whichever stack is outermost. Without an error row, the
            // horizontal row is padded itself. With one, the row keeps zero padding and the
            // vertical wrapper is padded with Spacing 0, so the error row sits directly under the
            // entry row.
            if (errorStack == null)
            {
                finalStack.Padding = new Thickness(20, 20);

                stackWithExtendEntry.Stack = finalStack;
            }
            else
            {
                stackWithExtendEntry.Stack = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Padding = new Thickness(20, 20),
                    Spacing = 0,
                    Children =
                    {
                        finalStack,
                        errorStack,
                    }
                };
            }

            return stackWithExtendEntry;
        }

        /// <summary>
        /// Builds a lookup row with a caption on the left, a bound value label that expands to the
        /// right and a trailing glyph. The value label's text and style come from the given binding
        /// paths. The glyph's visibility is bound only when sIndicatorIsVisible is non-blank;
        /// otherwise it keeps the default IsVisible of true and is always shown. The automationId,
        /// if given, goes on the caption label rather than the row.
        /// </summary>
        public static StackLayout LookupLabelStack(string sLabel, string sLookupBinding, string sLookupStyleBinding, StackLayout errorStack = null,
                                                   string sIndicatorIsVisible = "", string automationId = null)
        {
            var label = new AppLabel
            {
                HorizontalOptions = LayoutOptions.Start,
                Style = StyleHelper.LookupSelectionLabelText,
                HorizontalTextAlignment = TextAlignment.Start,
                Text = sLabel,
            };

            if (automationId != null)
            {
                label.AutomationId = automationId;
            }

            var lookupLabel = new AppLabel
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.End
            };
            lookupLabel.SetBinding(Label.TextProperty, sLookupBinding, BindingMode.TwoWay);
            lookupLabel.SetBinding(VisualElement.StyleProperty, sLookupStyleBinding, BindingMode.OneWay);

            var chevronLabel = new FontAwesome5Label
            {
                Text = "\uf054",
                TextColor = Color.FromHex(ColorResources.VeryLightGray),
                FontSize = 14,
                HorizontalOptions = LayoutOptions.End
            };

            if (!string.IsNullOrWhiteSpace(sIndicatorIsVisible)) { chevronLabel.SetBinding(FontAwesome5Label.IsVisibleProperty, sIndicatorIsVisible); }

            // The error-row handling follows StaticStack: padding moves to the vertical wrapper
            // when an error row is present.
            if (errorStack == null)
            {
                return new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Padding = new Thickness(20, 20),

                    Children =
                    {
                        label,
                        lookupLabel,
                        chevronLabel,
                    }
                };
            }
            else
            {
                return new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Padding = new Thickness(20, 20),
                    Spacing = 0,
                    Children =
                    {
                        new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal,
                            Padding = new Thickness(0, 0),

                            Children =
                            {
                                label,
                                lookupLabel,
                                chevronLabel,
                            }
                        },

                        errorStack,
                    }
                };
            }
        }

        /// <summary>
        /// Treats blank text and the Required, RequiredEntry and Optional resource strings as
        /// empty. A field that still shows one of these placeholders therefore counts as unfilled.
        /// The comparisons use string.Equals, so they are ordinal and case-sensitive; "required" in
        /// different casing would not match.
        /// </summary>
        public static bool IsEmptyOrDefault(string sProperty)
        {
            if (string.IsNullOrWhiteSpace(sProperty) ||
                sProperty.Equals(WesternUnionResources.Required) ||
                sProperty.Equals(WesternUnionResources.RequiredEntry) ||
                sProperty.Equals(WesternUnionResources.Optional))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Builds a three-column row: a caption, a two-line street and city-state-zip block of
        /// fixed 200-unit width, and a glyph. The glyph's visibility is always bound to the fixed
        /// property name "IsAddressSelectionVisible", unlike LookupLabelStack, where the path is a
        /// parameter. Outer spacing is 0, so the columns touch and only their own alignment
        /// separates them.
        /// </summary>
        public static StackLayout LookupAddressStack(string sLabel, string sStreetBinding, string sCityStateZipBinding,
                                                     string sLookupStyleBinding = "", StackLayout errorStack = null,
                                                     string sLabelStyleBinding = "")
        {
            var label = new AppLabel
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Style = StyleHelper.LookupSelectionLabelText,
                HorizontalTextAlignment = TextAlignment.Start,
                Text = sLabel,
            };

            // The initializer has already set the fixed style, so a blank sLabelStyleBinding
            // leaves the style unchanged, while a non-blank one replaces it with a binding.
            if (string.IsNullOrWhiteSpace(sLabelStyleBinding))
            {
                label.Style = StyleHelper.LookupSelectionLabelText;
            }
            else
            {
                label.SetBinding(VisualElement.StyleProperty, sLabelStyleBinding, BindingMode.OneWay);
            }

            var streetLabel = new AppLabel
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Style = StyleHelper.LookupSelectionLabelText,
                HorizontalTextAlignment = TextAlignment.End,
            };
            streetLabel.SetBinding(Label.TextProperty, sStreetBinding, BindingMode.TwoWay);
            if (string.IsNullOrEmpty(sLookupStyleBinding))
            {
                streetLabel.Style = StyleHelper.LookupSelectionLabelText;
            }
            else
            {
                streetLabel.SetBinding(VisualElement.StyleProperty, sLookupStyleBinding, BindingMode.OneWay);
            }

            var cityStateZipLabel = new AppLabel
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
            };
            cityStateZipLabel.SetBinding(Label.TextProperty, sCityStateZipBinding, BindingMode.TwoWay);

            // The city-state-zip line follows sLabelStyleBinding, not sLookupStyleBinding, so it
            // is styled like the caption rather than like the street line.
            if (string.IsNullOrWhiteSpace(sLabelStyleBinding))
            {
                cityStateZipLabel.Style = StyleHelper.LookupSelectionLabelText;
            }
            else
            {
                cityStateZipLabel.SetBinding(VisualElement.StyleProperty, sLabelStyleBinding, BindingMode.OneWay);
            }

            var chevronLabel = new FontAwesome5Label
            {
                Text = "\uf054",
                TextColor = Color.FromHex(ColorResources.VeryLightGray),
                FontSize = 14,
                HorizontalOptions = LayoutOptions.End
            };
            chevronLabel.SetBinding(FontAwesome5Label.IsVisibleProperty, "IsAddressSelectionVisible");

            var labelStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Padding = new Thickness(0, 0),
                Children =
                {
                    label,
                }
            };

            var detailStack = new StackLayout
            {

                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                WidthRequest = 200,
                Padding = new Thickness(0, 0),
                Children =
                {
                    streetLabel,
                    cityStateZipLabel,
                }
            };


            var chevronStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.End,
                Padding = new Thickness(0, 0),
                Children =
                {
                    chevronLabel,
                }
            };

            // Without an error row, this three-column stack is returned directly with the 20-unit
            // padding. With one, it is nested unpadded inside a padded vertical stack above the
            // error row.
            if (errorStack == null)
            {

                return new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0,

                    Padding = new Thickness(20, 20),

                    Children =
                    {
                        labelStack,
                        detailStack,
                        chevronStack,
                    }
                };
            }
            else
            {
                return new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Padding = new Thickness(20, 20),
                    Spacing = 0,
                    Children =
                    {
                        new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal,
                            Padding = new Thickness(0, 0),

                            Children =
                            {
                                labelStack,
                                detailStack,
                                chevronStack,
                            }
                        },
                        errorStack,
                    }
                };
            }
        }

        /// <summary>
        /// Builds the account variant of the lookup row: a caption, a right-aligned block with the
        /// account text bound two-way and the balance bound one-way, and a glyph. By default the
        /// glyph is bound to "IsAccountSelectionVisible"; a blank sIndicatorBinding leaves it
        /// always visible. The account and balance lines share sLookupStyleBinding.
        /// </summary>
        public static StackLayout LookupAccountStack(string sLabel, string sAccount, string sAccountBalance, string sLookupStyleBinding = "",
                                                     StackLayout errorStack = null, string sIndicatorBinding = "IsAccountSelectionVisible",
                                                     string sLabelStyleBinding = "")
        {
            var label = new AppLabel
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Style = StyleHelper.LookupSelectionLabelText,
                HorizontalTextAlignment = TextAlignment.Start,
                Text = sLabel,
            };

            if (string.IsNullOrWhiteSpace(sLabelStyleBinding))
            {
                label.Style = StyleHelper.LookupSelectionLabelText;
            }
            else
            {
                label.SetBinding(VisualElement.StyleProperty, sLabelStyleBinding, BindingMode.OneWay);
            }

            var accountLabel = new AppLabel
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
            };
            accountLabel.SetBinding(Label.TextProperty, sAccount, BindingMode.TwoWay);
            if (string.IsNullOrEmpty(sLookupStyleBinding))
            {
                accountLabel.Style = StyleHelper.LookupSelectionLabelText;
            }
            else
            {
                accountLabel.SetBinding(VisualElement.StyleProperty, sLookupStyleBinding, BindingMode.OneWay);
            }

            var accountBalanceLabel = new AppLabel
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
            };
            accountBalanceLabel.SetBinding(Label.TextProperty, sAccountBalance, BindingMode.OneWay);

            if (string.IsNullOrEmpty(sLookupStyleBinding))
            {
                accountBalanceLabel.Style = StyleHelper.LookupSelectionLabelText;
            }
            else
            {
                accountBalanceLabel.SetBinding(VisualElement.StyleProperty, sLookupStyleBinding, BindingMode.OneWay);
            }

            var chevronLabel = new FontAwesome5Label
            {
                Text = "\uf054",
                TextColor = Color.FromHex(ColorResources.VeryLightGray),
                FontSize = 14,
                HorizontalOptions = LayoutOptions.End
            };

            if (!string.IsNullOrWhiteSpace(sIndicatorBinding)) { chevronLabel.SetBinding(FontAwesome5Label.IsVisibleProperty, sIndicatorBinding); }

            var labelStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Padding = new Thickness(0, 0),
                Children =
                {
                    label,
                }
            };

            var detailStack = new StackLayout
            {

                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Padding = new Thickness(0, 0),
                Children =
                {
                    accountLabel,
                    accountBalanceLabel,
                }
            };


            var chevronStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.End,
                Padding = new Thickness(0, 0),
                Children =
                {
                    chevronLabel,
                }
            };

            // With an error row, the inner row holds chevronLabel itself instead of chevronStack,
            // so the glyph is placed without its vertical wrapper in that layout.
            if (errorStack == null)
            {

                return new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0,

                    Padding = new Thickness(20, 20),

                    Children =
                    {
                        labelStack,
                        detailStack,
                        chevronStack,
                    }
                };
            }
            else
            {
                return new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Padding = new Thickness(20, 20),
                    Spacing = 0,
                    Children =
                    {
                        new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal,
                            Padding = new Thickness(0, 0),

                            Children =
                            {
                                labelStack,
                                detailStack,
                                chevronLabel,
                            }
                        },
                        errorStack,
                    }
                };
            }
        }

        /// <summary>
        /// Formats a nickname and a mask as "nickname (..mask)". Nicknames longer than iSize
        /// characters, 12 by default, are cut by StringHelper.Truncate first. For example,
        /// "Savings" and "9876" give "Savings (..9876)". A null nickname or null mask gives an
        /// empty string instead, while empty strings pass through; for example, "" and "1" give "
        /// (..1)".
        /// </summary>
        public static string GetAccountLabelwParens(string nickname, string mask, int iSize = 12)
        {
            if (nickname == null || mask == null)
            {
                return string.Empty;
            }

            nickname = nickname.Length > iSize ?
                       StringHelper.Truncate(nickname, iSize) :
                       nickname;

            return nickname + " (.." + mask + ")";
        }

        /// <summary>
        /// Builds a white vertical footer with two link rows, each made of a glyph and a hyperlink
        /// label from CreateHyperLinkLabel. Any blank text or URL argument falls back to its
        /// resource default, so calling with no arguments gives the standard privacy and terms
        /// links. Each text and URL falls back on its own, so a custom text can be paired with the
        /// default URL.
        /// </summary>
        public static StackLayout WUFooter(string sPrivateText = "", string sPrivateURL = "", string sTermsText = "", string sTermsURL = "")
        {
            sPrivateText = string.IsNullOrWhiteSpace(sPrivateText) ? WesternUnionResources.WUPrivacyStatementText : sPrivateText;
            sPrivateURL = string.IsNullOrWhiteSpace(sPrivateURL) ? WesternUnionResources.WUPrivacyStatementTextURL : sPrivateURL;

            sTermsText = string.IsNullOrWhiteSpace(sTermsText) ? WesternUnionResources.WUTermsAndConditionText : sTermsText;
            sTermsURL = string.IsNullOrWhiteSpace(sTermsURL) ? WesternUnionResources.WUTermsAndConditionTextURL : sTermsURL;

            var privateLabelStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,

                Children =
                {
                    new FontAwesome5Label()
                    {
                        Text = "\uf05a",
                        TextColor = Color.FromHex(ColorResources.ActionItems),
                        FontSize = 14
                    },
                    CreateHyperLinkLabel(sPrivateText, sPrivateURL),
                }
            };
            // The AutomationId is set on the row stack, not on the hyperlink label inside it.
            privateLabelStack.AutomationId = AutomationLabelResources.WesternUnion_Link_PrivacyStatement;

            var termsLabelStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,

                Children =
                {
                    new FontAwesome5Label
                    {
                        Text = "\uf05a",
                        TextColor = Color.FromHex(ColorResources.ActionItems),
                        FontSize = 14
                    },
                    CreateHyperLinkLabel(sTermsText, sTermsURL),
                }
            };
            termsLabelStack.AutomationId = AutomationLabelResources.WesternUnion_Link_TermsAndConditions;


            var stack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,

                Padding = new Thickness(0),
                Spacing = 15,
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.StartAndExpand,

                Children =
                {
                    privateLabelStack,
                    termsLabelStack,
                }
            };

            return stack;
        }

        /// <summary>
        /// Builds a vertical block: the prompt label, the caller's entry field, a row with the
        /// maximum-length caption and a bound remaining-count label, and an inline error row from
        /// InLineErrorStack. The maximum is used only to format the caption text; this method does
        /// not limit entryField's length. The entry is added as given, so the caller keeps its
        /// reference and its bindings.
        /// </summary>
        public static StackLayout QAStack(string sPrompt, ExtendedEntry entryField, int maxCharacters, string sRemainFieldTextBinding, string sRemainFieldVisibilityBinding, string sErrorTextBinding, string sErrorVisibilityBinding)
        {
            var headerLabel = new AppLabel
            {
                Text = string.Format(WesternUnionResources.MaxCharactersFormat, maxCharacters),
                Style = StyleHelper.TransactionDetailSubText,

                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.StartAndExpand,
            };

            var remainLabel = new AppLabel
            {
                Style = StyleHelper.TransactionDetailSubText,
                HorizontalTextAlignment = TextAlignment.End,
                HorizontalOptions = LayoutOptions.EndAndExpand,
            };
            // Both bindings on the remaining-count label are declared TwoWay.
            remainLabel.SetBinding(Label.TextProperty, sRemainFieldTextBinding, BindingMode.TwoWay);
            remainLabel.SetBinding(Label.IsVisibleProperty, sRemainFieldVisibilityBinding, BindingMode.TwoWay);

            // Built by the shared error-row helper, so this row also carries the shared message
            // AutomationId and its visibility is bound to sErrorVisibilityBinding.
            var errorStack = InLineErrorStack(sErrorTextBinding, sErrorVisibilityBinding);

            // The 5-unit top padding and 5-unit spacing separate the four parts. The error row is
            // last, so when it becomes visible it appears under the counter row.
            var mainStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(0, 5, 0, 0),
                Spacing = 5,
                Children =
                {
                    new AppLabel
                    {
                        Text = sPrompt,
                        Style = StyleHelper.TransactionDetailPrimaryItem,
                    },
                    entryField,

                    new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        Padding = new Thickness(0),
                        Children =
                        {
                            headerLabel,
                            remainLabel,
                        }
                    },

                    errorStack,
                }
            };

            return mainStack;
        }
    }
}
