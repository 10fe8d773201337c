/*
 * Builds the loan application screen in code: an intro label, two collapsible loan sections and a
 * trailer with tappable phone and web links, all inside a scroll view. The constructor installs a
 * LoanApplicationViewModel as BindingContext, and the first OnAppearing runs BuildPage once, which
 * stacks the output of the helper builders in display order. Each loan section pairs a tappable
 * header with a detail stack whose visibility and expand glyph are bound by property name to the
 * view model, and whose taps and most button clicks go to view model handlers, so the view model
 * must exist before the build runs. The Reli apply button instead shows a confirmation popup and
 * opens a browser only when it is accepted.
 */
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using RalreLia.Controls;
using RalreLia.CustomRenderers;
using RalreLia.CustomRenderers.Labels;
using RalreLia.Helpers;
using RalreLia.Loans.ViewModels;
using Xamarin.Forms;

namespace RalreLia.Loans.Views
{
    /// <summary>
    /// A page whose whole visual tree is created in code on first appearance rather than in the
    /// constructor; the finished tree is handed to the base page through SetContent.
    /// </summary>
    public class LoanApplicationPage : BaseMainPage
    {
        /// <summary>
        /// Guards BuildPage so the controls, bindings and event subscriptions are created only once
        /// for this page instance, however often it reappears.
        /// </summary>
        private bool bLoaded;

        /// <summary>
        /// Resolved on every access with an as-cast, so it is null whenever BindingContext is
        /// anything other than a LoanApplicationViewModel; the builders dereference it directly to
        /// subscribe handlers, so they depend on the constructor's assignment still being in place.
        /// </summary>
        private LoanApplicationViewModel _vm => BindingContext as LoanApplicationViewModel;

        /// <summary>
        /// Sets up navigation text, the title and the view model but builds no controls; that work
        /// waits for OnAppearing.
        /// </summary>
        public LoanApplicationPage()
        {
            //Set the title of the icon (when a forward nav) arrow, to be our app back.
            NavigationPage.SetBackButtonTitle(this, AppResources.StandardBackButtonText);

            //Set our VM
            BindingContext = new LoanApplicationViewModel(this.Navigation);

            //Sets the top center in nav bar.
            this.Title = AppResources.LoanApplicationTitle;
            // Starts unbuilt; the first OnAppearing flips this and builds the page.
            bLoaded = false;
        }

        /// <summary>
        /// OnAppearing fires each time the page comes back into view, for example after returning
        /// from a pushed page, so the build is gated on bLoaded to keep the existing controls and
        /// their bound state.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            //Only do the build on first load
            if (!bLoaded)
            {
                // Set before building, so if BuildPage throws, a later appearance does not retry
                // the build.
                bLoaded = true;
                // Runs after base.OnAppearing, by which time BindingContext already holds the view
                // model that the bindings and handler subscriptions below need.
                BuildPage();
            }
        }

        /// <summary>
        /// Composes the page top to bottom: intro, the two loan sections, then the trailer. The
        /// trailer label is built first only because it is referenced later as a child.
        /// </summary>
        private void BuildPage()
        {
            // Top Image Text
            var urlLable = new URLLabel()
            {
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Style = StyleHelper.HeadlineTableLabel
            };

            // Each UrlRange marks a clickable span of Content by Start and Length. Start comes
            // from a culture-sensitive IndexOf of the search text within the trailer text. For
            // example, if Content were "Visit us today" and the search text "us", Start would be 6
            // and Length 2. IndexOf returns -1 when the search text is absent, and that value is
            // stored as Start unchanged.
            urlLable.UrlContent = new UrlClickableContent()
            {
                Content = LoansResources.TrailerText,
                Links = new List<UrlRange>()
                {
                    new UrlRange
                    {
                        // The phone range uses the same string as link target and search text. The
                        // web range, below, links to TrailerTextURL but locates and measures
                        // TrailerTextURLSearch, so the highlighted words can differ from the
                        // address that is opened.
                        Link = LoansResources.TrailerTextPhone,
                        Start = LoansResources.TrailerText.IndexOf(LoansResources.TrailerTextPhone, StringComparison.CurrentCulture),
                        Length = LoansResources.TrailerTextPhone.Length
                    },
                    new UrlRange
                    {
                        Link = LoansResources.TrailerTextURL,
                        Start = LoansResources.TrailerText.IndexOf(LoansResources.TrailerTextURLSearch, StringComparison.CurrentCulture),
                        Length = LoansResources.TrailerTextURLSearch.Length
                    }
                }
            };
            // Taps on either link range go to the shared static handler in URLLabelHelper, the
            // same one the Reli disclaimer label uses.
            urlLable.ClickedUrl += URLLabelHelper.GlobalURLLabel_ClickedUrl;
            // Thickness with two arguments sets 20 on left and right and 20 on top and bottom.
            var trailerTextStack = new StackLayout()
            {
                BackgroundColor = Color.FromHex(ColorResources.MenuBackgroundGray),
                Padding = new Thickness(20, 20),
                Children =
                {
                    urlLable
                }
            };
            // Spacing 0 keeps each expanding detail stack flush under its header. Each detail
            // stack sits directly after its own header, so revealing it pushes the following
            // header down rather than appearing elsewhere.
            var shortTrailingTextStack = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Color.FromHex(ColorResources.White),
                Spacing=0,
                Children =
                {
                    // Long Button Rendering
                    BuildHomeImprovementLoanStack(),
                    BuildExpandingHomeImprovementLoan(),
                    BuildReliLoanStack(),
                    BuildExpandingReliLoan()
                }
            };
            // The outer stack fixes the vertical order of intro, loan sections and trailer;
            // Spacing 0 removes gaps between those blocks.
            var introWrappedStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing=0,
                Children =
                {
                    new StackLayout
                    {
                        // Gray padded band matching the trailer band at the bottom of the page.
                        BackgroundColor = Color.FromHex(ColorResources.MenuBackgroundGray),
                        Padding = new Thickness(20, 20),
                        Children =
                        {
                            new AppLabel
                            {
                                // The intro text fills the width and is centred vertically inside
                                // its padded band.
                                Text = LoansResources.IntroText,
                                Style = StyleHelper.LookupSelectionLabelText,
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                VerticalOptions = LayoutOptions.Center
                            }
                        }
                    },
                    shortTrailingTextStack,
                    trailerTextStack
                }
            };

            //Loan selection
            var scrollView = new ScrollView()
            {
                BackgroundColor = Color.FromHex(ColorResources.MenuBackgroundGray),
                Content = introWrappedStack
            };
            //Finalize
            SetContent(scrollView); //This is the base way to set page Content, in this case the scroll view.
        }

        /// <summary>
        /// Builds the Home Improvement header row: image, non-wrapping title and an expand glyph
        /// pushed to the right edge by EndAndExpand. The whole row, not just the glyph, is
        /// tappable.
        /// </summary>
        private StackLayout BuildHomeImprovementLoanStack()
        {
            // A FontAwesome5Label whose text is bound below, so the glyph shown comes from the
            // view model property rather than from this code.
            var expandImage = new FontAwesome5Label
            {
                FontSize = 22,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Center,
                TextColor = StyleHelper.ButtonGreen
            };
            //Bind the toggle to this display text
            expandImage.SetBinding(Label.TextProperty, "HomeLoanExpandText");

            // Home Equity
            var homeEquityLookupSelectionStack = new StackLayout
            {
                StyleId="HomeImprovement",
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(20, 20, 15, 20),
                Spacing = 5,
                Children =
                {
                    new Image
                    {
                         // Start alignment keeps the image at its natural width on the left of the
                         // horizontal row.
                         HorizontalOptions = LayoutOptions.Start,
                        Source = Constants.HomeImprovementImage //Here is the top image
                    },
                    new AppLabel
                    {
                        Text = LoansResources.HomeImprovementLoan,
                        Style = StyleHelper.LoanSelectionLabelText,
                        LineBreakMode = LineBreakMode.NoWrap,
                        HorizontalOptions = LayoutOptions.Start,
                        VerticalOptions = LayoutOptions.Center
                    },
                    expandImage
                }
            };
            // One recognizer per header row; it is attached to the StackLayout itself, so taps
            // anywhere in the row count.
            var homeImprovementLoanTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            // Both header rows subscribe the same view model handler. The rows differ only in
            // StyleId and contents, which is what the shared handler receives through its sender.
            homeImprovementLoanTap.Tapped += _vm.ToggleEpandingLoanStacksTap_Tapped;
            // Added after the row is fully built, so the recognizer covers the finished row.
            homeEquityLookupSelectionStack.GestureRecognizers.Add(homeImprovementLoanTap);
            // Returned to BuildPage, where it is placed immediately before its expanding details.
            return homeEquityLookupSelectionStack;
        }
        /// <summary>
        /// Builds the collapsible Home Improvement details: a formatted header, the apply and call
        /// block, then a gray block of four disclaimers. Visibility of the whole stack follows the
        /// bound view model property.
        /// </summary>
        private StackLayout BuildExpandingHomeImprovementLoan()
        {
            // This outer stack is the one whose IsVisible is bound, so hiding it hides every child
            // added below.
            var lookupSelectionDisplayStack = new StackLayout
            {
                BackgroundColor = Color.FromHex(ColorResources.DarkGrayText),
                Orientation = StackOrientation.Vertical,
                Spacing = 0
            };
            //Re-Show
            lookupSelectionDisplayStack.SetBinding(VisualElement.IsVisibleProperty, "IsHomeLoanStackVisible");

            // Home Equity
            var equityTitle = new AppLabel
            {
                Style = StyleHelper.TransactionTableTitle 
            };
            // Spans are added in reading order. Only the first sets FontSize 16; the rest take the
            // label style's size. Embedded \n characters break lines inside one label.
            FormattedString formattedString = new FormattedString();
            // Plain first header line, followed by the ⁽¹⁾ marker span and a line break.
            formattedString.Spans.Add(new Span {
                Text = LoansResources.HomeImprovementLoanHeader1,
                FontSize=16}
                );
            // Superscript markers ⁽¹⁾ to ⁽³⁾ appear in this header and ⁽⁴⁾ in the action stack,
            // matching the order of the four bottom disclaimer labels.
            formattedString.Spans.Add(new Span
            {
                Text = "⁽¹⁾\n",
                ForegroundColor = Color.FromHex(ColorResources.ActionItemsOnDark)
            }
                );
            // Coloured text continues the line opened after the ⁽¹⁾ break.
            formattedString.Spans.Add(new Span {
                Text = LoansResources.HomeImprovementLoanHeader2,
                ForegroundColor = Color.FromHex(ColorResources.ActionItemsOnDark)
            }
                );
            // Uncoloured text, then the ⁽²⁾ marker, which ends that line.
            formattedString.Spans.Add(new Span
            {
                Text = LoansResources.HomeImprovementLoanHeader3
            }
                );
            // Second marker, which also ends its line with a break.
            formattedString.Spans.Add(new Span
            {
                Text = "⁽²⁾\n",
                ForegroundColor = Color.FromHex(ColorResources.ActionItemsOnDark)
            }
                );

            // The last line mixes plain and coloured text before the final marker.
            formattedString.Spans.Add(new Span
            {
                Text = LoansResources.HomeImprovementLoanHeader4
            }
                );
            // Coloured continuation of the last line.
            formattedString.Spans.Add(new Span
            {
                Text = LoansResources.HomeImprovementLoanHeader5,
                ForegroundColor = Color.FromHex(ColorResources.ActionItemsOnDark)

            }
                );
            // Final header marker; it carries no trailing newline because nothing follows in this
            // label.
            formattedString.Spans.Add(new Span
            {
                Text = "⁽³⁾",
                ForegroundColor = Color.FromHex(ColorResources.ActionItemsOnDark)
            }
                );
                // Assigned after every span is added, so the label receives the complete formatted
                // string at once.
                equityTitle.FormattedText = formattedString;

            // Top padding 30 and bottom padding 10 place the header close to the white action
            // block that follows.
            var detailStack = new StackLayout()
            {
                Padding = new Thickness(30, 30, 30, 10),
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Color.FromHex(ColorResources.DarkGrayText),
                Children =
                {
                    equityTitle
                }
            };
            // Children are added in display order: header, then action block, then disclaimers.
            lookupSelectionDisplayStack.Children.Add(detailStack);
            // The action block comes from its own builder so its button handler is subscribed
            // there.
            lookupSelectionDisplayStack.Children.Add(BuildHomeImprovementActionStack());

            // Each disclaimer gets its own padded stack with 10 above and below; only the fourth
            // adds 30 at the bottom to close the section.
            var disclaimerStack = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(30, 10),
                Children =
                {
                    new AppLabel()
                    {
                        // Small white disclaimer style, intended to sit on the gray background of
                        // the wrapper added below.
                        Text = LoansResources.HomeImprovementLoanBottomDisclaimer1,
                        Style = StyleHelper.ApplyForLoanDisclaimerSmallWhite,
                        VerticalOptions = LayoutOptions.StartAndExpand
                    }
                }
            };
            // Same layout as the first disclaimer stack, holding the second text.
            var disclaimerStack2 = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(30, 10),
                Children =
                {
                    new AppLabel()
                    {
                        // Second disclaimer text, same style.
                        Text = LoansResources.HomeImprovementLoanBottomDisclaimer2,
                        Style = StyleHelper.ApplyForLoanDisclaimerSmallWhite,
                        VerticalOptions = LayoutOptions.StartAndExpand
                    }
                }
            };
            // Third disclaimer stack, identical padding.
            var disclaimerStack3 = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(30, 10),
                Children =
                {
                    new AppLabel()
                    {
                        // Third disclaimer text.
                        Text = LoansResources.HomeImprovementLoanBottomDisclaimer3,
                        Style = StyleHelper.ApplyForLoanDisclaimerSmallWhite,
                        VerticalOptions = LayoutOptions.StartAndExpand
                    }
                }
            };
            // Bottom padding 30 applies only here, giving space below the last disclaimer.
            var disclaimerStack4 = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(30, 10, 30, 30),
                Children =
                {
                    new AppLabel()
                    {
                        // Fourth disclaimer text.
                        Text = LoansResources.HomeImprovementLoanBottomDisclaimer4,
                        Style = StyleHelper.ApplyForLoanDisclaimerSmallWhite,
                        VerticalOptions = LayoutOptions.StartAndExpand
                    }
                }
            };

            // A gray wrapper with Spacing 0 holds the four disclaimer stacks, so their own padding
            // alone controls the gaps between them.
            lookupSelectionDisplayStack.Children.Add(new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Color.FromHex(ColorResources.ApplyForLoanBackgroundGray),
                Spacing=0,
                Children =
                {
                    disclaimerStack,
                    disclaimerStack2,
                    disclaimerStack3,
                    disclaimerStack4
                }
            }
                );
            // The returned stack starts out with whatever visibility the bound property reports
            // when the binding resolves.
            return lookupSelectionDisplayStack;
        }
        /// <summary>
        /// Builds a white row holding a three-line call caption and a fixed-width green Apply
        /// button on a dark band.
        /// </summary>
        private StackLayout BuildHomeImprovementActionStack()
        {
            // The second argument appears to identify the button; it differs from the Reli
            // button's value.
            AppButton applyButton = StyleHelper.GreenButton(LoansResources.ApplyText, "HomeLoanApply", StyleHelper.ButtonLabel);
            applyButton.HorizontalOptions = LayoutOptions.CenterAndExpand;
            applyButton.VerticalOptions = LayoutOptions.CenterAndExpand;
            // A fixed width of 100 keeps the button the same size in both loan sections.
            applyButton.WidthRequest = 100;
            // BlockingClicked is an event of AppButton, and the Home Improvement apply action is
            // handled entirely by the view model.
            applyButton.BlockingClicked += _vm.HomeImprovementActionButton_BlockingClicked;

            // Appends the ⁽⁴⁾ footnote marker to the phone line.
            string sPhoneNumber = LoansResources.HomeImprovementLoanApplyText2 + "⁽⁴⁾";
            // Produces three lines, intro text, phone line with marker and closing text, joined by
            // \n.
            string sCaption = string.Format("{0}\n{1}\n{2}", LoansResources.HomeImprovementLoanApplyText1, sPhoneNumber, LoansResources.HomeImprovementLoanApplyText3);
            // Centred both ways so the multi-line caption lines up against the button in the
            // horizontal row.
            AppLabel callLabel = new AppLabel
            {
                Text = sCaption,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Style = StyleHelper.LookupSelectionLabelText,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };

            //Layout
            StackLayout actionDetailStack = new StackLayout
            {
                BackgroundColor = Color.FromHex(ColorResources.DarkGrayText),
                Padding = new Thickness(30, 5, 30, 10),
                Children =
                {
                    new StackLayout
                    {
                        // Thickness(30) pads all four sides of the white card.
                        Padding = new Thickness(30),
                        Orientation = StackOrientation.Horizontal,
                        BackgroundColor = Color.FromHex(ColorResources.White),
                        Children=
                        {
                            callLabel,
                            applyButton
                        }
                    }
                }
            };

            // Returned to the expanding stack, which places it between the header and the
            // disclaimers.
            return actionDetailStack;
        }

        /// <summary>
        /// Reli counterpart of the Home Improvement header row, with its own image, title, bound
        /// glyph property and StyleId.
        /// </summary>
        private StackLayout BuildReliLoanStack()
        {
            // Same glyph styling as the other header; only the bound property name differs.
            var expandImage = new FontAwesome5Label
            {
                FontSize = 22,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Center,
                TextColor = StyleHelper.ButtonGreen
            };
            //Bind the toggle to this display text
            expandImage.SetBinding(Label.TextProperty, "ReliLoanExpandText");

            // StyleId "ReliLoan" is the only identifying value on this row that the shared tap
            // handler can distinguish.
            var reLiLoanLookupSelectionStack = new StackLayout
            {
                StyleId = "ReliLoan",
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(20, 20, 15, 20),
                Spacing = 5,
                Children =
                {
                    new Image
                    {
                         // Image held at its natural width on the left.
                         HorizontalOptions = LayoutOptions.Start,
                        Source = Constants.ReliImage //Here is the top image
                    },
                    new AppLabel
                    {
                        Text = LoansResources.ReliLoan,
                        Style = StyleHelper.LoanSelectionLabelText,
                        LineBreakMode = LineBreakMode.NoWrap,
                        HorizontalOptions = LayoutOptions.Start,
                        VerticalOptions = LayoutOptions.Center
                    },
                    expandImage
                }
            };
            // Single-tap recognizer for the Reli header row.
            var reLiLoanTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            // The same handler as the Home Improvement row, so one view model method serves both
            // toggles.
            reLiLoanTap.Tapped += _vm.ToggleEpandingLoanStacksTap_Tapped;
            // Attached to the whole row.
            reLiLoanLookupSelectionStack.GestureRecognizers.Add(reLiLoanTap);
            // Placed by BuildPage directly above the Reli details.
            return reLiLoanLookupSelectionStack;
        }
        /// <summary>
        /// Builds the collapsible Reli details: an unsecured block with apply action, a secured
        /// block with call action, then a gray footer of disclaimers ending in a tappable phone
        /// link.
        /// </summary>
        private StackLayout BuildExpandingReliLoan()
        {
            // IsVisible of this outer stack is bound, so it shows or hides every block added
            // below.
            var reLiLoanLookupSelectionDisplayStack = new StackLayout
            {
                BackgroundColor = Color.FromHex(ColorResources.DarkGrayText),
                Orientation = StackOrientation.Vertical,
                Spacing = 0
            };
            //Re-Show
            reLiLoanLookupSelectionDisplayStack.SetBinding(VisualElement.IsVisibleProperty, "IsReliLoanStackVisible");

            // Unsecured
            string sUnsecuredCaption = LoansResources.ReliUnsecuredTexta+"⁽¹⁾"+ LoansResources.ReliUnsecuredTextb;
            // Card title for the unsecured offer; the caption above joins its two text parts
            // around the ⁽¹⁾ marker.
            var form1UnsecuredTitle = new AppLabel
            {
                Style = StyleHelper.CardTitle,
                Text = LoansResources.ReliUnsecured
            };
            // Plain text label, unlike the Home Improvement header, which uses formatted spans.
            var form1UnsecuredText = new AppLabel
            {
                Style = StyleHelper.TransactionTableTitle,
                Text = sUnsecuredCaption
            };

            // Spacing 0 keeps the title and caption tight; the padding mirrors the Home
            // Improvement header block.
            var form1UnsecuredStack = new StackLayout()
            {
                Padding = new Thickness(30, 30, 30, 10),
                Spacing = 0,
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Color.FromHex(ColorResources.DarkGrayText),
                Children =
                {
                    form1UnsecuredTitle,
                    form1UnsecuredText
                }
            };
            // Unsecured text first, then its apply block.
            reLiLoanLookupSelectionDisplayStack.Children.Add(form1UnsecuredStack);
            // The apply block carries the popup and browser flow built in BuildReliActionStack.
            reLiLoanLookupSelectionDisplayStack.Children.Add(BuildReliActionStack());
            // Secured
            string sSecuredCaption = LoansResources.ReliSecuredTexta+"⁽²⁾"+LoansResources.ReliSecuredTextb;
            // Secured card title; its caption uses the ⁽²⁾ marker in the same way.
            var form1SecuredTitle = new AppLabel
            {
                Style = StyleHelper.CardTitle,
                Text = LoansResources.ReliSecured
            };

            // Secured caption label.
            var form1SecuredText = new AppLabel
            {
                Style = StyleHelper.TransactionTableTitle,
                Text = sSecuredCaption
            };
            // Same padding and spacing as the unsecured block so the two cards match.
            var form1SecuredStack = new StackLayout()
            {
                Padding = new Thickness(30, 30, 30, 10),
                Orientation = StackOrientation.Vertical,
                Spacing = 0,
                BackgroundColor = Color.FromHex(ColorResources.DarkGrayText),
                Children =
                {
                    form1SecuredTitle,
                    form1SecuredText
                }
            };
            // Secured text is followed by a call block instead of an apply block.
            reLiLoanLookupSelectionDisplayStack.Children.Add(form1SecuredStack);
            // The call block's click goes to the view model.
            reLiLoanLookupSelectionDisplayStack.Children.Add(BuildReliCallStack());

            //Bottom Disclaimer
            var callDisclaimerLabel = new URLLabel()
            {
                Style=StyleHelper.ApplyForLoanDisclaimerSmallWhite,
                LinkHexColor=ColorResources.ActionItemsOnDark,
                UrlContent=new UrlClickableContent()
                {
                Content = LoansResources.ReliLoanBottomDisclaimer4,
                    Links = new List<UrlRange>()
                    {
                        new UrlRange()
                        {
                            // Link and search text are the same phone string, so the clickable
                            // span covers exactly that text where IndexOf finds it, and Start is
                            // -1 where it does not.
                            Link = LoansResources.ReliLoanBottomPhone,
                            Start = LoansResources.ReliLoanBottomDisclaimer4.IndexOf(LoansResources.ReliLoanBottomPhone,StringComparison.CurrentCulture),
                            Length=LoansResources.ReliLoanBottomPhone.Length
                        }
                    }
                }
            };
            // Shares the global URL handler with the trailer label.
            callDisclaimerLabel.ClickedUrl += URLLabelHelper.GlobalURLLabel_ClickedUrl;
            // Spacing 20 separates the four footer entries; the URL label comes last.
            var footerStack = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(30, 20),
                Spacing = 20,
                Children =
                {
                    new AppLabel
                    {
                        // Disclaimer labels one to three are plain text; only the fourth has a
                        // link.
                        Text = LoansResources.ReliLoanBottomDisclaimer1,
                        Style = StyleHelper.ApplyForLoanDisclaimerSmallWhite,
                        VerticalOptions = LayoutOptions.StartAndExpand
                    },
                    new AppLabel
                    {
                        Text = LoansResources.ReliLoanBottomDisclaimer2,
                        Style = StyleHelper.ApplyForLoanDisclaimerSmallWhite,
                        VerticalOptions = LayoutOptions.StartAndExpand
                    },
                    new AppLabel
                    {
                        Text = LoansResources.ReliLoanBottomDisclaimer3,
                        Style = StyleHelper.ApplyForLoanDisclaimerSmallWhite,
                        VerticalOptions = LayoutOptions.StartAndExpand
                    },
                    callDisclaimerLabel
                }
            };
            // A gray wrapper gives the footer the same background as the Home Improvement
            // disclaimers.
            reLiLoanLookupSelectionDisplayStack.Children.Add(new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Color.FromHex(ColorResources.ApplyForLoanBackgroundGray),
                Spacing = 0,
                Children =
                {
                    footerStack
                }
            }
                );
            // Return
            return reLiLoanLookupSelectionDisplayStack;
        }

        /// <summary>
        /// Builds the Reli apply row. Unlike the Home Improvement button, its click is handled here
        /// rather than in the view model.
        /// </summary>
        private StackLayout BuildReliActionStack()
        {
            // Applybutton
            AppButton applyButton = StyleHelper.GreenButton(LoansResources.ApplyText, "ReliLoanApply", StyleHelper.ButtonLabel);
            // Same sizing as the Home Improvement apply button.
            applyButton.HorizontalOptions = LayoutOptions.CenterAndExpand;
            applyButton.VerticalOptions = LayoutOptions.CenterAndExpand;
            // Fixed 100 width, matching the other action buttons.
            applyButton.WidthRequest = 100;
            // An async lambda, so the click returns once the popup push is awaited, while the
            // browser opens later from the Accepted event.
            applyButton.BlockingClicked += async (object a, EventArgs c) =>
            {
                // The dialog's confirm caption is the shared OK text upper-cased with the current
                // culture's rules.
                var okToLoanOut = new SytadorDialogPage(LoansResources.LoanSpeedBumpTitle, LoansResources.LoanSpeedBump,AppResources.OK.ToUpper());
                // The browser opens on the unsecured loan address only when the dialog raises
                // Accepted; no handler is attached for any other outcome.
                okToLoanOut.Accepted += delegate { OpenWebBrowser.OpenBrowser(LoansResources.ReLiUnSecuredURL); };
                // The subscription above is made before the push so an acceptance is never missed.
                await PushPopupSYMEREX.PushPopupAsyncSYMEREX(okToLoanOut);
            };
            // Reuses the Home Improvement caption texts one and three, leaving out the phone line
            // and its ⁽⁴⁾ marker, so this caption has two lines.
            string sCaption = string.Format("{0}\n{1}", LoansResources.HomeImprovementLoanApplyText1, LoansResources.HomeImprovementLoanApplyText3);
            // Centred caption, laid out the same way as in the Home Improvement row.
            AppLabel callLabel = new AppLabel
            {
                Text = sCaption,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Style = StyleHelper.LookupSelectionLabelText,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            // Same card structure as the Home Improvement action stack.
            StackLayout actionDetailStack = new StackLayout
            {
                BackgroundColor = Color.FromHex(ColorResources.DarkGrayText),
                Padding = new Thickness(30, 5, 30, 10),
                Children =
                {
                    new StackLayout
                    {
                        // Uniform 30 padding inside the white card.
                        Padding = new Thickness(30),
                        Orientation = StackOrientation.Horizontal,
                        BackgroundColor = Color.FromHex(ColorResources.White),
                        Children=
                        {
                            callLabel,
                            applyButton
                        }
                    }
                }
            };
            // Placed after the unsecured text block.
            return actionDetailStack;
        }
        /// <summary>
        /// Builds the secured block's call row: a caption and a green Call button whose click the
        /// view model handles.
        /// </summary>
        private StackLayout BuildReliCallStack()
        {
            // Call button
            AppButton callButton = StyleHelper.GreenButton(LoansResources.CallText, "ReliLoanCall", StyleHelper.ButtonLabel);
            // Same sizing as the apply buttons so the rows align.
            callButton.HorizontalOptions = LayoutOptions.CenterAndExpand;
            callButton.VerticalOptions = LayoutOptions.CenterAndExpand;
            callButton.WidthRequest = 100;
            // The call action is delegated to the view model.
            callButton.BlockingClicked += _vm.ReLiCallButton_BlockingClicked;
            // A single resource string is used as the caption, with no footnote marker.
            AppLabel callLabel = new AppLabel
            {
                Text = LoansResources.ReliSecuredCallText,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Style = StyleHelper.LookupSelectionLabelText,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            // Bottom padding is 20 here rather than 10, giving more space before the gray footer
            // that follows.
            StackLayout actionDetailStack = new StackLayout
            {
                BackgroundColor = Color.FromHex(ColorResources.DarkGrayText),
                Padding = new Thickness(30, 5, 30, 20),
                Children =
                {
                    new StackLayout
                    {
                        // White card padded 30 on all sides.
                        Padding = new Thickness(30),
                        Orientation = StackOrientation.Horizontal,
                        BackgroundColor = Color.FromHex(ColorResources.White),
                        Children=
                        {
                            callLabel,
                            callButton
                        }
                    }
                }
            };
            // Returned to BuildExpandingReliLoan, which adds it after the secured text.
            return actionDetailStack;
        }
    }
}
