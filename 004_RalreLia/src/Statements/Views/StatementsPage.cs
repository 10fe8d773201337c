/*
 * Shows a bank's account statement settings screen: it loads an e-statement summary, then builds
 * one card per account that allows statements, with Mail Paper and Paperless buttons and a View
 * Statements link. Each time the page appears it shows a loading page, asks the client for the
 * summary, and the callback stores the user's enrollment flags and rebuilds the whole content in
 * BuildPage. Tapping the delivery choice that differs from the account's current one opens a
 * confirmation popup; accepting it sends an update request, and the update callback sets an inline
 * toast message and reloads the page through OnAppearing. The flags _bBlocking and _bBypass decide
 * whether returning from a pushed page triggers that reload. PDF links share a pair of flags so
 * that only one viewer request runs at a time.
 */
using Bank.Online.Accounts;
using Bank.Online.Accounts.Statements;
using Rg.Plugins.Popup.Pages;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RalreLia.Controls;
using RalreLia.CustomRenderers;
using RalreLia.CustomRenderers.Labels;
using RalreLia.Helpers;
using RalreLia.Interfaces;
using RalreLia.Services;
using Xamarin.Forms;

namespace RalreLia.Statements.Views
{
    public class StatementsPage : BaseMainPage, IApiGeneralError<Bank.Online.OnlineSummaryResponse>, ILoadingSpinner
    {
        readonly EStatementsClient _client;
        /// <summary>
        /// Usable width for the account rows: full screen width less 60. Buttons take a third of it
        /// and the no-access label two thirds; for a 375-wide screen that is 315, so 105 per button
        /// and 210 for the label.
        /// </summary>
        private readonly double _dScreenWidth = App.ScreenSize.Width - 60;
        /// <summary>
        /// Set just before pushing a child page (statement list, PDF, web page) so that the next
        /// OnAppearing skips the reload once and clears the flag, keeping the page as it was.
        /// </summary>
        bool _bBlocking;
        /// <summary>
        /// Set when the statement list page reports "Close"; while true, OnAppearing neither
        /// reloads nor clears _bBlocking, and nothing shown here sets it back to false.
        /// </summary>
        bool _bBypass;
        /// <summary>
        /// True while a PDF request is in progress; it guards ShowPDFFile so repeated taps don't
        /// open several viewers.
        /// </summary>
        bool _bShowPdfActive;
        bool _bWaitingOnPdf;
        /// <summary>
        /// True only when the user is allowed e-statements but not enrolled (see
        /// GetEnrollmentSummaryStatus); it shows the enrollment card and forces every account's
        /// status to eNone.
        /// </summary>
        bool _isUserNotEnrolled;
        /// <summary>
        /// Copied from the summary profile; when false every account's delivery status becomes
        /// eNone.
        /// </summary>
        bool _isUserAllowed;
        /// <summary>
        /// Read by BuildPage to set the toast bar's visibility, so a change takes effect only on
        /// the next rebuild.
        /// </summary>
        bool _inlineToastIsVisible;
        /// <summary>
        /// Created once in BuildPage and reused on every rebuild, so text set by the update or
        /// terms callbacks survives the reload.
        /// </summary>
        AppLabel _inlineToastMessageLabel;
        /// <summary>
        /// Guards the info popup so repeated taps on the info icon can't stack several copies.
        /// </summary>
        bool bStatementsAndDeliveryInfoPage;

        public StatementsPage()
        {
            NavigationPage.SetBackButtonTitle(this, AppResources.StandardBackButtonText);
            Title = AppResources.StatementsMenuAndTitle;

            // The client gets the page itself; every summary and update call goes through this
            // single instance.
            _client = new EStatementsClient(this);
            _bBlocking = false;

            _inlineToastIsVisible = false;
            bStatementsAndDeliveryInfoPage = false;
            _bShowPdfActive = false;
            _bWaitingOnPdf = false;
        }

        /// <summary>
        /// Reload entry point, also called directly after an update or when the toast is closed.
        /// With neither flag set it shows the loading page and requests the summary, whose callback
        /// rebuilds the content. With _bBlocking set it only clears the flag, so coming back from a
        /// child page keeps the current layout.
        /// </summary>
        protected async override void OnAppearing()
        {
            base.OnAppearing();

            if (!_bBypass)
            {
                if (!_bBlocking)
                {
                    // The loading page is hidden again in BuildPage on success or in
                    // OnApiGeneralError on a general API error.
                    DependencyService.Get<ILoadingPageService>().ShowLoadingPage();

                    // Query EStatements data distribution and pass it to the callback.
                    await _client.GetEStatementsSummary(new ApiCallback<EStatementSummaryResponse>(GetEnrollmentSummaryStatus), false);
                }
                else
                {
                    // Consumes the one-shot skip so the next appearance reloads normally.
                    _bBlocking = false;
                }
            }
        }

        /// <summary>
        /// Handles a tap on either delivery button. eStatus is the account's status captured when
        /// its card was built, so a dialog opens only when the tapped button differs from it:
        /// paperless to paper, or paper to paperless. Tapping the current choice, or any button
        /// when the status is eNone, does nothing, and the method always returns true.
        /// </summary>
        private async Task<bool> MailPaperButton_BlockingClicked(eStatmentStatus eStatus, BankAccount account, eButtonClicked buttonClicked)
        {
            string sMask = string.Format(AccountResources.AccountMaskOverview, account.Mask);
            string accountLabel = account.Nickname + " " + sMask;

            StackLayout container = DialogBody(StatementsResources.MailPaperStatementText, accountLabel);

            // Switching from paperless to paper; this popup is the only one that also re-opens
            // itself on exit.
            if (eStatus == eStatmentStatus.ePaperless && (buttonClicked == eButtonClicked.bPaper))
            {
                SytadorDialogPage popup = new SytadorDialogPage(BuildTitle(StatementsResources.MailPaperTitleText, StatementsResources.StatementsTextTitle), container, StatementsResources.UpdateButton, DebitCardResources.CancelText);
                popup.Accepted += async (o, ex) =>
                {
                    // Accepting flips the account's paperless setting through ChangeStatementType;
                    // the result arrives in StatementTypeUpdated.
                    await ChangeStatementType(account);
                };
                popup.Canceled += (o, e) =>
                {
                };
                popup.BorderWidth = 20;
                popup.Exited += async (o, e) =>
                {
                    // An exit with a blank message re-opens the same dialog by calling this method
                    // again with the same arguments, so only a non-blank exit message lets the
                    // user leave it.
                    if (string.IsNullOrWhiteSpace(e.Message))
                    {
                        await MailPaperButton_BlockingClicked(eStatus, account, buttonClicked);
                    }
                };

                await PushPopupSYMEREX.PushPopupAsyncSYMEREX(popup);
            }
            else if (eStatus == eStatmentStatus.ePaper && (buttonClicked == eButtonClicked.bPaperless))
            {
                // Switching from paper to paperless uses the paperless title and text, with accept
                // wired the same way.
                SytadorDialogPage popup = new SytadorDialogPage(BuildTitle(StatementsResources.PaperlessTitleText, StatementsResources.StatementsTextTitle), DialogBody(StatementsResources.PaperlessStatementText, accountLabel), StatementsResources.UpdateButton, DebitCardResources.CancelText);
                popup.Accepted += async (o, ex) =>
                {
                    await ChangeStatementType(account);
                };
                await PushPopupSYMEREX.PushPopupAsyncSYMEREX(popup);
            }

            return true;
        }

        /// <summary>
        /// Builds an update request that inverts the account's current Paperless value, so the same
        /// call serves both directions. The account's reference and nonce go with it, and the
        /// result is handled by StatementTypeUpdated.
        /// </summary>
        private async Task<bool> ChangeStatementType(BankAccount account)
        {
            // we need to reverse the current setting for Paperless.
            EStatementUpdateRequest r = new EStatementUpdateRequest
            {
                Account = account.Reference,
                Nonce = account.Nonce,
                Paperless = !account.Statements.Paperless
            };

            // Send the EStatements update and pass the result to the callback.
            await _client.UpdateAccountEStatementType(new ApiCallback<Bank.Online.Accounts.Statements.EStatementUpdateResponse>(StatementTypeUpdated), r, true);

            return true;
        }

        /// <summary>
        /// Update callback: writes a confirmation into the toast label, marks the toast visible and
        /// reloads through OnAppearing so the cards show the new delivery choice.
        /// </summary>
        private void StatementTypeUpdated(Services.Api<Bank.Online.Accounts.Statements.EStatementUpdateResponse> message, Bank.Online.Accounts.Statements.EStatementUpdateResponse response)
        {
            // Label falls back from nickname to category name to product name; with a blank
            // nickname and a category "Checking", the label is "Checking" plus the formatted mask.
            string accountNickname = string.IsNullOrWhiteSpace(response.Account.Nickname) ? response.Account.Category.Name : response.Account.Nickname;
            accountNickname = string.IsNullOrWhiteSpace(accountNickname) ? response.Account.Product.Name : accountNickname;
            string sMask = string.Format(AccountResources.AccountMaskOverview, response.Account.Mask);
            string accountLabel = accountNickname + " " + sMask;

            // The message follows the state the response reports, not the state that was
            // requested.
            if (response.Account.Statements.Paperless)
            {
                _inlineToastMessageLabel.Text = string.Format(StatementsResources.StatementsPaperlessToastText, accountLabel);
            }
            else
            {
                _inlineToastMessageLabel.Text = string.Format(StatementsResources.StatementsPaperToastText, accountLabel);
            }

            _inlineToastIsVisible = true;
            // A direct call to OnAppearing re-fetches the summary and rebuilds, as long as
            // _bBypass and _bBlocking are both false.
            this.OnAppearing();
        }

        /// <summary>
        /// Builds one account card: a dark header with the name and available balance, then a row
        /// with the two delivery buttons (or a no-access label) and a View Statements link. The
        /// delivery status it computes here decides button colors, visibility and what the taps do.
        /// </summary>
        private StackLayout BuildAccountElement(BankAccount account)
        {
            string accountId = account.Mask;
            string accountNickname = string.IsNullOrWhiteSpace(account.Nickname) ? account.Category.Name : account.Nickname;
            accountNickname = string.IsNullOrWhiteSpace(accountNickname) ? account.Product.Name : accountNickname;
            string sMask = string.Format(AccountResources.AccountMaskOverview, accountId);
            string accountLabel = accountNickname + " " + sMask;
            // The balance text is the resource prefix followed by the account's preformatted
            // balance string.
            string availBalance = StatementsResources.AvailBalance + " " + account.FormattedBalance;

            AppLabel lbl1 = new AppLabel()
            {
                Text = accountLabel,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                Style = StyleHelper.StatementsAccountTitle,
                AutomationId = AutomationLabelResources.Statements_Label_Account
            };
            AppLabel lbl2 = new AppLabel()
            {
                Text = availBalance,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                Style = StyleHelper.StatementsAccountTitle,
                AutomationId = AutomationLabelResources.Statements_Label_AvailableBalance
            };

            StackLayout sl1 = new StackLayout
            {
                BackgroundColor = Color.FromHex(ColorResources.DarkText),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(15, 10),
                Children = { lbl1, lbl2 }
            };

            // eStatus starts as eNone and stays there unless the checks below keep a delivery
            // state.
            eStatmentStatus eStatus = eStatmentStatus.eNone;
            if (account.Statements != null || account.Permissions == null)
            {
                // The status starts as the current delivery mode and any failed condition turns it
                // into eNone: no e-statement permission, not paperless-eligible, or user not
                // allowed. Example: a paperless account with permission and eligibility, for a
                // user who is allowed and enrolled, stays ePaperless.
                eStatus = (eStatmentStatus)(account.Statements.Paperless ? eStatmentStatus.ePaperless : eStatmentStatus.ePaper);
                eStatus = (eStatmentStatus)(account.Permissions.EStatements ? eStatus : eStatmentStatus.eNone);
                eStatus = (eStatmentStatus)(account.Statements.PaperlessEligible ? eStatus : eStatmentStatus.eNone);
                eStatus = (eStatmentStatus)(_isUserAllowed ? eStatus : eStatmentStatus.eNone);
                // An allowed but unenrolled user sees every permitted account as eNone, so the
                // buttons hide and enrollment goes through the top card instead.
                eStatus = (_isUserNotEnrolled && _isUserAllowed && account.Permissions.EStatements) ? eStatmentStatus.eNone : eStatus;
            }

            // The button matching the current mode is green; the other is white, with a
            // disabled-looking label style when the status is eNone.
            AppButton paperButton = (eStatus == eStatmentStatus.ePaper) ?
                StyleHelper.GreenButtonRoundedBorder(StatementsResources.MailPaperText, "MailPaperApplicationButton", StyleHelper.ButtonLabelMicro) :
                StyleHelper.WhiteButtonRoundedBorder(StatementsResources.MailPaperText, "MailPaperApplicationButton", (eStatus == eStatmentStatus.eNone) ? StyleHelper.WhiteButtonLabelMicroDisabled : StyleHelper.WhiteButtonLabelMicro);
            // Button height is 30 on iOS and 35 on other platforms.
            paperButton.HeightRequest = (Device.RuntimePlatform == Device.iOS) ? 30 : 35;
            paperButton.WidthRequest = (_dScreenWidth / 3);
            paperButton.HorizontalOptions = LayoutOptions.StartAndExpand;

            AppButton paperlessButton = (eStatus == eStatmentStatus.ePaperless) ?
                StyleHelper.GreenButtonRoundedBorder(StatementsResources.PaperlessText, "PaperlessApplicationButton", StyleHelper.ButtonLabelMicro) :
                StyleHelper.WhiteButtonRoundedBorder(StatementsResources.PaperlessText, "PaperlessApplicationButton", (eStatus == eStatmentStatus.eNone) ? StyleHelper.WhiteButtonLabelMicroDisabled : StyleHelper.WhiteButtonLabelMicro);
            paperlessButton.HeightRequest = (Device.RuntimePlatform == Device.iOS) ? 30 : 35;
            paperlessButton.WidthRequest = (_dScreenWidth / 3);
            paperlessButton.HorizontalOptions = LayoutOptions.StartAndExpand;

            // Each handler captures this card's eStatus and account, so a tap uses the values from
            // the last build until the page is rebuilt.
            paperButton.BlockingClicked += async (a, c) =>
            {
                await MailPaperButton_BlockingClicked(eStatus, account, eButtonClicked.bPaper);
            };
            // Both buttons hide when the status is eNone; buttonInfo shows in their place.
            paperButton.IsVisible = (eStatus != eStatmentStatus.eNone);

            paperlessButton.BlockingClicked += async (a, c) =>
            {
                await MailPaperButton_BlockingClicked(eStatus, account, eButtonClicked.bPaperless);
            };
            paperlessButton.IsVisible = (eStatus != eStatmentStatus.eNone);

            // View Statements
            AppLabel view1 = new AppLabel()
            {
                Style = StyleHelper.ActionableLinkSmallMicro,
                Text = StatementsResources.ViewStatementsText,
                HorizontalTextAlignment = TextAlignment.Center,
                AutomationId = AutomationLabelResources.Statements_ViewStatements
            };
            StackLayout lay1 = new StackLayout
            {
                Padding = new Thickness(7, 10),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Children = { view1 }
            };
            TapGestureRecognizer tap1 = new TapGestureRecognizer()
            {
                NumberOfTapsRequired = 1
            };
            // Opens the statement list for this account. The page raises ViewStatementsInfo, and a
            // "Close" message sets _bBypass and pops back to the navigation root.
            tap1.Tapped += async (a, c) =>
            {
                // get the estatements.
                ViewStatementsPage vsp = new ViewStatementsPage(account.Reference);
                vsp.ViewStatementsInfo += async (sender, arg) =>
                {
                    if (arg.Message.Equals("Close"))
                    {
                        _bBypass = true;
                        await Navigation.PopToRootAsync(App.IsAnimationEnabled);
                    }
                };

                await Navigation.PushAsyncSingle(vsp, true);
                // Set after the push so that returning from the statement list skips one reload.
                _bBlocking = true;
            };
            lay1.GestureRecognizers.Add(tap1);

            // Shown only for eNone, telling the user e-statements aren't available; it shares the
            // row with the hidden buttons.
            AppLabel buttonInfo = new AppLabel()
            {
                Text = StatementsResources.NoEStatementAccessText,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = (_dScreenWidth / 1.5),
                Style = StyleHelper.SelectListTextLabel,
                IsVisible = eStatus == eStatmentStatus.eNone
            };

            // The negative spacing makes the two buttons' borders overlap by one unit, so they
            // read as a single segmented control.
            StackLayout inner = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = -1,
                Padding = new Thickness(0),
                Children = { paperButton, paperlessButton }
            };

            // Used only on non-iOS platforms; the shadow appears only when the buttons are shown.
            Frame boundaryFrame = new Frame
            {
                Padding = new Thickness(0),
                HasShadow = (eStatus != eStatmentStatus.eNone),
                BorderColor = Color.FromHex(ColorResources.White)
            };

            StackLayout InfoStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 0,
                Padding = new Thickness(15, 20),
                BackgroundColor = Color.FromHex(ColorResources.White)
            };

            // On iOS the button row goes straight into the card; on other platforms it is wrapped
            // in the frame first.
            if (Device.RuntimePlatform == Device.iOS)
            {
                inner.Children.Add(buttonInfo);
                InfoStack.Children.Add(inner);
                InfoStack.Children.Add(lay1);
            }
            else
            {
                // Without buttons the frame gets vertical padding so the no-access text isn't
                // flush with its edges.
                if (eStatus == eStatmentStatus.eNone)
                {
                    boundaryFrame.Padding = new Thickness(0, 10);
                }
                inner.Children.Add(buttonInfo);
                boundaryFrame.Content = inner;
                InfoStack.Children.Add(boundaryFrame);
                InfoStack.Children.Add(lay1);
            }

            // Final card: header strip on top, button or info row below.
            var layout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 0,
                Children = {
                sl1,
                InfoStack
                }
            };

            return layout;
        }

        /// <summary>
        /// Dialog body: sFormat must contain a {0} placeholder, which receives the account label,
        /// e.g. the nickname followed by the formatted mask.
        /// </summary>
        private StackLayout DialogBody(string sFormat, string accountLabel)
        {
            string sLbl = string.Format(sFormat, accountLabel);

            StackLayout box = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.Center,
                BackgroundColor = Color.FromHex(ColorResources.White),
                Padding = new Thickness(30, 0, 30, 40),
                Spacing = 20,
                Children =
                {
                    new StackLayout
                    {
                        Spacing = 0,
                        Orientation = StackOrientation.Vertical,
                        Padding = new Thickness(0),
                        Children =
                        {
                            new AppLabel()
                            {
                                Text = sLbl,
                                Style = StyleHelper.HeadlineTableLabel
                            }
                        }
                    }
                }
            };

            return box;
        }

        /// <summary>
        /// Popup header of two centered lines: sTitle1 above sTitle2, in the same style.
        /// </summary>
        public StackLayout BuildTitle(string sTitle1, string sTitle2)
        {
            StackLayout tl = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Color.FromHex(ColorResources.White),
                Padding = new Thickness(20, 30, 20, 10),
                Spacing = 0,
                Children =
                {
                    new AppLabel()
                    {
                        Text = sTitle1,
                        HorizontalTextAlignment = TextAlignment.Center,
                        Style = StyleHelper.DialogTitleDarkGrayLabel
                    },
                    new AppLabel()
                    {
                        Text = sTitle2,
                        HorizontalTextAlignment = TextAlignment.Center,
                        Style = StyleHelper.DialogTitleDarkGrayLabel
                    }
                }
            };

            return tl;
        }

        /// <summary>
        /// Starts enrollment from the Go Paperless button. A popup explains the program; if it
        /// closes with the Continue text, the terms page opens modally. A "eStatement Terms"
        /// message with true shows the enrolled toast. The method returns true without waiting for
        /// any of this.
        /// </summary>
        private async Task<bool> NewUser_Terms()
        {
            StatementsNewUserPage popup = new StatementsNewUserPage();
            popup.Accepted += async (o, e) =>
            {
                // Only the Continue button's text as the message proceeds; any other acceptance
                // message does nothing.
                if (e.Message.Equals(StatementsResources.ContinueButton))
                {
                    // The terms page gets the e-statements URI from the cached user profile and
                    // the nonce from the cached e-statements profile, so both caches must be
                    // filled before this runs.
                    StatementsTermsPage stp = new StatementsTermsPage(SessionCache.UserProfile.EStatements.Uri) { Nonce = SessionCache.EStatementsProfile.Nonce };
                    // The handler unsubscribes itself on the first message, so each pass through
                    // the terms flow reacts at most once.
                    MessagingCenter.Subscribe<Object, bool>(this, "eStatement Terms", (sender, arg) =>
                    {
                        MessagingCenter.Unsubscribe<Object, bool>(this, "eStatement Terms");

                        // The toast label already exists because BuildPage created it before the
                        // button could be tapped; the bar itself shows on the next rebuild.
                        if (arg == true)
                        {
                            _inlineToastIsVisible = true;
                            _inlineToastMessageLabel.Text = StatementsResources.StatementsEnrolledToastText;
                        }
                    });
                    // The terms page is wrapped in its own navigation page so it has a navigation
                    // bar while modal.
                    await Navigation.PushModalAsyncSingle(new NavigationPage(stp), true);
                }
            };
            await PushPopupSYMEREX.PushPopupAsyncSYMEREX(popup);

            return true;
        }

        /// <summary>
        /// Builds a tappable link label. URLs ending in ".pdf", checked case-insensitively, open in
        /// the PDF viewer; anything else opens in a web page titled with the link text.
        /// </summary>
        private StackLayout ViewPDFFile(string sText, string sURL, string sPDFTitle = "", string automationId = null)
        {
            AppLabel view1 = new AppLabel()
            {
                Style = StyleHelper.ActionableLinkSmallMicro,
                Text = sText,
                AutomationId = automationId
            };
            StackLayout lay1 = new StackLayout
            {
                Padding = new Thickness(0),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Children = { view1 }
            };
            TapGestureRecognizer tap1 = new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1
            };
            tap1.Tapped += async (a, c) =>
            {
                // Set before navigating so that returning to this page doesn't trigger a reload.
                _bBlocking = true;
                if (sURL.EndsWith(".pdf", StringComparison.CurrentCultureIgnoreCase))
                {
                    await ShowPDFFile(sURL, sPDFTitle);
                }
                else
                {
                    await Navigation.PushAsync(new SytadorWebPage(sText, sURL, false));
                }
            };
            lay1.GestureRecognizers.Add(tap1);

            return lay1;
        }

        /// <summary>
        /// Opens a PDF at most once at a time. When ProcessUrl succeeds, the flags stay set until a
        /// "PdfViewerDialogPage" message arrives. When it fails and no viewer is pending, the
        /// active flag is cleared so the user can retry. The method always returns true.
        /// </summary>
        private async Task<bool> ShowPDFFile(string sURL, string sTitle)
        {
            // A second tap while a request or viewer is active is ignored.
            if (!_bShowPdfActive)
            {
                _bShowPdfActive = true;

                if (await URLLabelHelper.ProcessUrl(sURL, sTitle, true, true, false))
                {
                    _bWaitingOnPdf = true;
                    // The viewer's message clears both flags and unsubscribes, so the next tap can
                    // open a PDF again.
                    MessagingCenter.Subscribe<Object, string>(this, "PdfViewerDialogPage", (sender, arg) =>
                    {
                        MessagingCenter.Unsubscribe<Object, string>(this, "PdfViewerDialogPage");
                        _bShowPdfActive = false;
                        _bWaitingOnPdf = false;
                    });
                }
                else if (!_bWaitingOnPdf)
                {
                    // A failed attempt releases the guard only when no earlier viewer is still
                    // waiting for its close message.
                    _bShowPdfActive = false;
                }
            }

            return true;
        }

        /// <summary>
        /// General API errors only hide the loading page; the current content stays as it is.
        /// </summary>
        public void OnApiGeneralError(Services.Api<Bank.Online.OnlineSummaryResponse> message, Bank.Online.OnlineSummaryResponse response)
        {
            StopLoading();
        }

        /// <summary>
        /// Hides the loading page shown by OnAppearing.
        /// </summary>
        public void StopLoading()
        {
            DependencyService.Get<ILoadingPageService>().HideLoadingPage();
        }

        /// <summary>
        /// Summary callback: stores the enrollment flags, then rebuilds the page from the returned
        /// accounts. The flags must be set first because BuildPage and BuildAccountElement read
        /// them.
        /// </summary>
        internal void GetEnrollmentSummaryStatus(Services.Api<EStatementSummaryResponse> message, EStatementSummaryResponse response)
        {
            _isUserNotEnrolled = !response.EStatementsProfile.IsEnrolled;
            _isUserAllowed = response.EStatementsProfile.IsAllowed;
            // Not-enrolled counts only for allowed users. IsEnrolled false with IsAllowed false
            // gives false, so the enrollment card stays hidden; IsEnrolled false with IsAllowed
            // true gives true.
            _isUserNotEnrolled &= _isUserAllowed;

            BuildPage(response.Accounts);
        }

        /// <summary>
        /// Rebuilds the whole content from the accounts. From top to bottom it adds the enrollment
        /// card, the toast bar, the title with its info icon, and a scroll view of account cards
        /// followed by a footer with terms, sample statement and fees. Every call creates new
        /// controls, except the toast label, which is reused.
        /// </summary>
        private void BuildPage(BankAccountCollection accounts)
        {
            // Hiding the loading page here ends the one shown in OnAppearing.
            DependencyService.Get<ILoadingPageService>().HideLoadingPage();

            FontAwesome5Label infoIcon = new FontAwesome5Label
            {
                Text = "\uF05A",
                TextColor = StyleHelper.ButtonGreen,
                VerticalOptions = LayoutOptions.Center
            };
            TapGestureRecognizer infoGestureReconizer = new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1
            };
            // The flag is cleared by the popup's Exited event, which allows it to be opened again.
            infoGestureReconizer.Tapped += async (a, c) =>
            {
                if (!bStatementsAndDeliveryInfoPage)
                {
                    bStatementsAndDeliveryInfoPage = true;
                    StatementsAndDeliveryInfoPage page = new StatementsAndDeliveryInfoPage();
                    page.Exited += (e, f) =>
                    {
                        bStatementsAndDeliveryInfoPage = false;
                    };

                    await PushPopupSYMEREX.PushPopupAsyncSYMEREX(page);
                }
            };
            infoIcon.GestureRecognizers.Add(infoGestureReconizer);

            // Button
            AppButton enrollInEStatement = StyleHelper.GreenButtonRoundedBorder(StatementsResources.GoPaperLessButton, "GoPaperlessApplicationButton", StyleHelper.ButtonLabel);
            enrollInEStatement.HeightRequest = 50;
            enrollInEStatement.WidthRequest = App.ScreenSize.Width - 32;
            enrollInEStatement.HorizontalOptions = LayoutOptions.CenterAndExpand;
            // Starts the enrollment flow in NewUser_Terms.
            enrollInEStatement.BlockingClicked += async (a, c) =>
            {
                await NewUser_Terms();
            };

            // The clickable range starts where the link text first occurs in the sentence,
            // compared case-insensitively. If it doesn't occur, IndexOf gives -1 as the start.
            URLLabel enrollInEStatementLabel = new URLLabel
            {
                Style = StyleHelper.MoreMenuItemsSmall,
                UrlContent = new UrlClickableContent
                {
                    Content = StatementsResources.GoPaperLessText,
                    Links = new List<UrlRange> { new UrlRange() { Link = Constants.SampleStatement, Start = StatementsResources.GoPaperLessText.IndexOf(StatementsResources.GoPaperLessLinkText, StringComparison.CurrentCultureIgnoreCase), Length = StatementsResources.GoPaperLessLinkText.Length } }
                }
            };
            // The sample link goes through ShowPDFFile, so it shares the single-viewer guard with
            // the footer links.
            enrollInEStatementLabel.ClickedUrl += async (object sender, UrlClickEventArgs e) => await ShowPDFFile(e.ClickedUrl.Link, StatementsResources.SampleText);

            // Close
            FontAwesome5Label closeNoticeImage = new FontAwesome5Label
            {
                Text = "\uF057",
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                FontSize = 20,
                WidthRequest = 20,
                TextColor = Color.White
            };
            TapGestureRecognizer tapCloseOnNotice = new TapGestureRecognizer()
            {
                NumberOfTapsRequired = 1
            };
            // Closing the toast clears its flag and _bBlocking, then reloads so the bar is rebuilt
            // hidden.
            tapCloseOnNotice.Tapped += (sender, e) =>
            {
                _inlineToastIsVisible = false;

                _bBlocking = false;
                OnAppearing();
            };
            StackLayout closeOnNotice = new StackLayout
            {
                Padding = Device.RuntimePlatform == Device.iOS ? new Thickness(0, 10) : new Thickness(0),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Children = { closeNoticeImage }
            };
            closeOnNotice.GestureRecognizers.Add(tapCloseOnNotice);

            // The label is created only on the first build; later builds put the same instance
            // into the new toast bar.
            if (_inlineToastMessageLabel == null)
            {
                _inlineToastMessageLabel = new AppLabel
                {
                    Style = StyleHelper.ApplyForLoanDisclaimerSmallWhite,
                    HorizontalOptions = LayoutOptions.Start,
                    WidthRequest = _dScreenWidth - 10,
                    Text = StatementsResources.ViewStatementsText,
                    AutomationId = AutomationLabelResources.Statements_InlineToastMessageLabel
                };
            }

            // Visibility is fixed here from _inlineToastIsVisible, so setting the flag later needs
            // another BuildPage call to take effect.
            StackLayout innerMessagebar = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(20, 10),
                BackgroundColor = Color.Black,
                Spacing = 2,
                IsVisible = _inlineToastIsVisible,
                Children =
                {
                    new StackLayout
                    {
                        Padding = new Thickness(0),
                        HorizontalOptions = LayoutOptions.StartAndExpand,
                        Children =
                        {
                            _inlineToastMessageLabel
                        }
                    },
                    closeOnNotice
                }
            };

            // Enrollment card, shown only for users who are allowed but not enrolled.
            StackLayout backgroundCardTop = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(20, 10, 20, 20),
                BackgroundColor = Color.FromHex(ColorResources.White),
                Spacing = 15,
                IsVisible = _isUserNotEnrolled,
                Children =
                {
                    enrollInEStatementLabel,
                    enrollInEStatement
                }
            };

            StackLayout innerMainLink = new StackLayout
            {
                Padding = new Thickness(20),
                Spacing = 15,
                Children =
                {
                    new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        Children =
                        {
                            ScheduleTransferHelpers.CreatePrefixLabel(StatementsResources.StatementsAndDeliveryText, StyleHelper.TransactionDetailPrimaryItem, 0),
                            infoIcon
                        }
                    }
                }
            };

            StackLayout innerAccounts = new StackLayout
            {
                Padding = new Thickness(0, 0, 0, 20),
                Spacing = 0
            };

            // Cards follow the collection's category order, then account order within each
            // category. The cast expects GetCategory to return a List<BankAccount>.
            foreach (ProductCategory category in accounts.GetCategories())
            {
                foreach (BankAccount acct in (List<BankAccount>)(accounts.GetCategory(category)))
                {
                    // Only accounts with statement permission get a card; all others are left off
                    // the page.
                    if (acct.Permissions.Statements)
                    {
                        StackLayout w1 = BuildAccountElement(acct);
                        innerAccounts.Children.Add(w1);
                    }
                }
            }

            // The footer is added after the last account card, so it scrolls with them.
            StackLayout sl5 = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(20, 10, 20, 20),
                BackgroundColor = Color.FromHex(ColorResources.CardBorders),
                Spacing = 15
            };
            StackLayout innerTermsAndSeePDF = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(0),
                Spacing = 10,
                Children = {
                    ViewPDFFile(StatementsResources.TermsAndConditionText, Constants.EStatementsTerms, "", AutomationLabelResources.Statements_ViewPdf_TermAndConditions),
                    ViewPDFFile(StatementsResources.ViewSamplePDFStatementText, Constants.SampleStatement, StatementsResources.SampleText, AutomationLabelResources.Statements_ViewPdf_SampleStatement),
                }
            };
            sl5.Children.Add(innerTermsAndSeePDF);
            AppLabel scheduleOfFees = new AppLabel()
            {
                Text = StatementsResources.ScheduleOfFeesReplacementText,
                Style = StyleHelper.ScheduleOfFeesText
            };
            sl5.Children.Add(scheduleOfFees);
            innerAccounts.Children.Add(sl5);
            // Only the account cards and footer scroll; the enrollment card, toast bar and title
            // stay above the scroll view.
            ScrollView scrollViewAccounts = new ScrollView
            {
                Content = innerAccounts
            };

            StackLayout elementLayout = new StackLayout
            {
                BackgroundColor = Color.FromHex(ColorResources.CardBorders),
                Orientation = StackOrientation.Vertical,
                Spacing = 0,
                Padding = new Thickness(0),
                Children =
                {
                    backgroundCardTop,
                    innerMessagebar,
                    innerMainLink,
                    scrollViewAccounts
                }
            };

            // Replaces any previous content, so each reload shows a freshly built layout.
            this.SetContent(elementLayout);
        }
        private void CloseNotice_Tapped(object sender, EventArgs e)
        {
            _inlineToastIsVisible = false;

            _bBlocking = false;
            this.OnAppearing();
        }

        private async void EnrollLabel_ClickedUrl(object sender, UrlClickEventArgs e)
        {
            await ShowPDFFile(e.ClickedUrl.Link, StatementsResources.SampleText);
        }

        private async void GoPaperless_BlockingClicked(object a, EventArgs c)
        {
            await NewUser_Terms();
        }

        private async void InfoIcon_Tapped(object a, EventArgs c)
        {
            if(!bStatementsAndDeliveryInfoPage)
            {
                bStatementsAndDeliveryInfoPage = true;
                StatementsAndDeliveryInfoPage page = new StatementsAndDeliveryInfoPage();
                page.Exited += (e, f) =>
                {
                    bStatementsAndDeliveryInfoPage = false;
                };

                await PushPopupSYMEREX.PushPopupAsyncSYMEREX(page);
            }
        }

        /// <summary>
        /// Delivery state of one account card; eNone means the user can't change delivery for that
        /// account, so its buttons are hidden.
        /// </summary>
        enum eStatmentStatus
        {
            ePaper = 0,
            ePaperless = 1,
            eNone = 2
        }

        /// <summary>
        /// Which delivery button was tapped; it is compared with the card's status to choose the
        /// dialog.
        /// </summary>
        enum eButtonClicked
        {
            bPaper = 0,
            bPaperless = 1
        }
    }
}
