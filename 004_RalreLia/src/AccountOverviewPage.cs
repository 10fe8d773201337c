/*
 * Builds and refreshes the signed-in account overview screen from SessionCache. Account data is
 * fetched through AccountClient, using the security summary (which also carries ads) on the first
 * load and the plain summary afterwards, and each response leads into ProcessAccountOverview. That
 * method clears the one shared _layout and refills it in a fixed order: ads, email panel, account
 * categories, debit cards, biometrics prompt, credit score section and footer. After each rebuild,
 * CheckEmails queries the email addresses and triggers one more rebuild so the email panel
 * reflects the result. The state field records which debit card or credit score flow to resume
 * when the page next appears, and _syncRoot keeps two summary requests from running at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Xamarin.Forms;

using Core;
using Core.Contacts.vNext;

using Bank.Online;
using Bank.Online.Accounts;
using Bank.Online.Enrollment;
using Bank.Online.Marketing;
using Bank.Online.Security;

using RalreLia.Authentication.ContactInformation;
using RalreLia.BioMetrics;
using RalreLia.Cards;
using RalreLia.Config;
using RalreLia.Controls;
using RalreLia.CustomRenderers;
using RalreLia.DebitCards.Views;
using RalreLia.DebitCards.ViewModels;
using RalreLia.Helpers;
using RalreLia.Services;
using RalreLia.CreditScore;
using RalreLia.Authentication;
using RalreLia.Authentication.Offers;
using RalreLia.Pages;

namespace RalreLia
{
    /// <summary>
    /// Tab page whose content is one ScrollView around _layout; every refresh clears and refills
    /// that same StackLayout instead of replacing the page content.
    /// </summary>
    public class AccountOverviewPage : BaseMainPage
    {
        /// <summary>
        /// Created on the first appearance and reused afterwards; ProcessAccountOverview clears it
        /// at the start of each rebuild.
        /// </summary>
        StackLayout _layout;
        /// <summary>
        /// False until the first rebuild finishes; while false, OnAppearing makes a new _layout and
        /// ProcessAccountOverview wraps it in a ScrollView.
        /// </summary>
        bool _hasAppeared;
        /// <summary>
        /// True while the load-failure label and button are in _layout, so ShowTryAgain adds them
        /// only once; each successful rebuild resets it.
        /// </summary>
        bool _tryAgain;
        /// <summary>
        /// Chooses GetSecuritySummary (true) or GetSummary (false) in LoadAccountSummary; accepting
        /// debit card or credit score terms sets it back to true.
        /// </summary>
        bool firstTime;
        /// <summary>
        /// Copied from UserProfile.CardManagement.Decision on every rebuild; chooses between the
        /// enrollment page and the detail page in ProcessDebitCard.
        /// </summary>
        bool bEnrolledInDebitCardmanagement;
        DebitCardMainManageViewModel debitVM;
        /// <summary>
        /// Set while a DebitCardDetailPage is open so a repeated tap or reappearance does not push
        /// a second one; the page's CardUpdated event clears it.
        /// </summary>
        bool bDetailPageActive;
        ToastHelper toastHelper;
        CreditScoreProcessor scoreProcessor;
        CreditScoreEnrollmentProcessor scoreEnrollmentProcessor;
        /// <summary>
        /// Credit score promo image; kept in a field so the enrollment-complete signal can hide it
        /// without a rebuild.
        /// </summary>
        StackLayout creditScoreImageStack;

        /// <summary>
        /// The flow the page should resume on its next OnAppearing or rebuild, set by card taps,
        /// ProcessDebitCard and the credit score enrollment signals.
        /// </summary>
        enum ProcessState
        {
            psDebitCardNormal,
            psNewDebitCardUser,
            psDebitCardTermsChanged,
            psOpenDebitCard,
            psCreditScoreNormal,
            psNewCreditScoreUser
        }

        ProcessState state = ProcessState.psDebitCardNormal;
        /// <summary>
        /// Card the user last tapped; ProcessDebitCard receives it again when the page reappears in
        /// psOpenDebitCard or psNewDebitCardUser.
        /// </summary>
        BaseDebitCardViewModel.UserDebitCards selectedCard = null;
        /// <summary>
        /// Kept so OnAppearing can hide the biometrics prompt when biometrics have become
        /// unavailable and unregistered since the last rebuild.
        /// </summary>
        EnableBiometricsView enableBiometricsView;
        /// <summary>
        /// Filled from the security summary response only, so plain summary reloads keep showing
        /// the ads from the first load.
        /// </summary>
        AdvertisementCollection Ads;
        TargetedAdvertisementCollection UserAds;
        /// <summary>
        /// True from the start of an Android biometric key upgrade until its completion message
        /// arrives; OnAppearing returns early while it is set.
        /// </summary>
        bool bUpgradingBioKey;

        /// <summary>
        /// Set by AddEmailPage's ContactInfoUpdated event and shown as a toast on the next
        /// OnAppearing.
        /// </summary>
        private ContactInfoUpdateMessage ContactInfoUpdateMessage;

        // Controls whether the "verify email" panel is shown
        private string _unverifiredEmail = string.Empty;
        /// <summary>
        /// Id of the same unverified address, sent with the resend-verification request.
        /// </summary>
        private string _unverifiredEmailId = string.Empty;
        // Controls whether the "no email" panel is shown
        private bool _noEmailsOnFile;
        /// <summary>
        /// Count class from the last email lookup; AddEmailPage receives it when the user adds an
        /// address.
        /// </summary>
        private EmailCount numEmails;
        
        // Prevents the same verification toast from showing repeatedly
        private static DateTime? _lastVerifyToast;
        /// <summary>
        /// Static, like _lastVerifyToast, so the five second suppression in ResendVerification
        /// applies across page instances.
        /// </summary>
        private static string _lastVerifyFor;

        /// <summary>
        /// Builds one tappable debit card row: holder name and status on top, masked number below,
        /// an optional restriction panel, and the green action arrow on the right.
        /// </summary>
        private StackLayout DebitCardStack(BaseDebitCardViewModel.UserDebitCards card)
        {
            var tap = new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1
            };
            // The state is set before the await, so if the page reappears before the detail page's
            // CardUpdated handler resets it, OnAppearing routes back into ProcessDebitCard, where
            // bDetailPageActive stops a second push.
            tap.Tapped += async (object sender, EventArgs e) =>
            {
                toastHelper.HideAll();
                selectedCard = card;
                state = ProcessState.psOpenDebitCard;

                await ProcessDebitCard(card);
            };

            var lblName = new AppLabel
            {
                Text = card.CardHolderName,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                Style = StyleHelper.CardAccountNameandAmount,
                AutomationId = AutomationLabelResources.Accounts_DebitCard_CardHolderName
            };

            var lblNumber = new AppLabel
            {
                Text = string.Format(AccountResources.AccountMaskOverview, card.CardNumber),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                Style = StyleHelper.CardAccountNumber,
                AutomationId = AutomationLabelResources.Accounts_DebitCard_AccountNumber
            };

            // Disabled wins over any status text; both the "on" and the "restricted" status texts
            // show as on with the on style, and every other status shows as off with the off
            // style.
            Style statusStyle = StyleHelper.CardAccountStatusOff;
            string statusText;
            if (card.Disabled)
            {
                statusText = AccountResources.CardError;
            }
            else if (card.CardStatusText == DebitCardResources.CardStatusOn || card.CardStatusText == DebitCardResources.CardRestricted)
            {
                statusStyle = StyleHelper.CardAccountStatusOn;
                statusText = AccountResources.CardStatusOn;
            }
            else
            {
                statusText = AccountResources.CardStatusOff;
            }

            var lblStatus = new AppLabel
            {
                Text = statusText,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                Style = statusStyle,
                AutomationId = AutomationLabelResources.Accounts_DebitCard_AccountStatus
            };

            var nameRow = new StackLayout
            {
                BackgroundColor = Color.White,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(15, 0),
                Children = { lblName, lblStatus }
            };

            var numberRow = new StackLayout
            {
                BackgroundColor = Color.White,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(15, 0),
                Children = { lblNumber }
            };

            var cardStack = new StackLayout
            {
                Padding = new Thickness(0),
                Spacing = 0,
                BackgroundColor = Color.White,
                WidthRequest = App.ScreenSize.Width,
                Orientation = StackOrientation.Vertical,
                Children = { ScheduleTransferHelpers.SpacerStack(10), nameRow, numberRow }
            };

            StackLayout bottomSpacer = ScheduleTransferHelpers.SpacerStack(10);

            // The grey panel is built only for restricted or disabled cards; a disabled card gets
            // an error line, and a card that is not off gets its blocked types and limit.
            if (card.Restricted || card.Disabled)
            {
                var restrictionStack = new StackLayout
                {
                    BackgroundColor = Color.FromHex(ColorResources.VeryVeryLightGray),
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 0,
                    Padding = new Thickness(15, 10)
                };

                if (card.Disabled)
                {
                    restrictionStack.Children.Add(new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        Spacing = 10,
                        Padding = new Thickness(0),
                        Children =
                        {
                            new FontAwesome5Label { Text = "\uF06A", VerticalOptions = LayoutOptions.Center, FontSize = 12 },
                            new AppLabel { Text = AccountResources.CardErrorText, Style = StyleHelper.DebitCardRestrictionText }
                        }
                    });
                }
                else if (!statusText.Equals(AccountResources.CardStatusOff))
                {
                    var restrictions = card.Card.Restrictions;
                    // Each restriction is a nullable bool, and null counts as not blocked.
                    bool blocked = restrictions.ATM.GetValueOrDefault(false) ||
                                   restrictions.InStore.GetValueOrDefault(false) ||
                                   restrictions.International.GetValueOrDefault(false) ||
                                   restrictions.Online.GetValueOrDefault(false);

                    if (blocked)
                    {
                        // Joins the blocked types in a fixed order with comma separators; for
                        // example, ATM and Online blocked gives the ATM text, a comma, then the
                        // online/phone text.
                        string blockedTypes = string.Empty;
                        if (restrictions.ATM.GetValueOrDefault(false))
                            blockedTypes += DebitCardResources.ATMText;

                        if (restrictions.InStore.GetValueOrDefault(false))
                        {
                            if (!string.IsNullOrEmpty(blockedTypes))
                                blockedTypes += ", ";
                            blockedTypes += DebitCardResources.InStoreText;
                        }

                        if (restrictions.International.GetValueOrDefault(false))
                        {
                            if (!string.IsNullOrEmpty(blockedTypes))
                                blockedTypes += ", ";
                            blockedTypes += DebitCardResources.InternationalText;
                        }

                        if (restrictions.Online.GetValueOrDefault(false))
                        {
                            if (!string.IsNullOrEmpty(blockedTypes))
                                blockedTypes += ", ";
                            blockedTypes += DebitCardResources.OnLinePhoneText;
                        }

                        restrictionStack.Children.Add(new AppLabel { Text = AccountResources.BlockedTransactonText, Style = StyleHelper.DebitCardRestrictionText });
                        restrictionStack.Children.Add(new AppLabel
                        {
                            Text = blockedTypes,
                            Style = StyleHelper.DebitCardRestrictionText,
                            AutomationId = AutomationLabelResources.Account_DebitCard_BlockedTransactionTypes
                        });
                    }

                    // A limit is shown even when no type is blocked; the spacer appears only when
                    // both sections are present.
                    if (restrictions.Limit.HasValue)
                    {
                        if (blocked)
                            restrictionStack.Children.Add(ScheduleTransferHelpers.SpacerStack(10));

                        restrictionStack.Children.Add(new AppLabel { Text = AccountResources.TransactionLimitText, Style = StyleHelper.DebitCardRestrictionText });
                        restrictionStack.Children.Add(new AppLabel
                        {
                            Text = CurrencyFormatter.ToCurrency(restrictions.Limit),
                            Style = StyleHelper.DebitCardRestrictionText,
                            AutomationId = AutomationLabelResources.Account_DebitCard_TransactionLimitAmount
                        });
                    }
                }

                // A disabled card's status text is the error text, not the off text, so its panel
                // is added; a restricted card that is off gets an empty panel that is never
                // attached.
                cardStack.Children.Add(bottomSpacer);
                if (!statusText.Equals(AccountResources.CardStatusOff))
                    cardStack.Children.Add(restrictionStack);
            }
            else
            {
                cardStack.Children.Add(bottomSpacer);
            }

            // The tap recognizer is attached here, so the text area and the green arrow both open
            // the card.
            var actionStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0,
                Children = { cardStack, AccountsHelper.GreenActionStack() }
            };
            actionStack.GestureRecognizers.Add(tap);

            // Outer white padding with the shared overview frame, which makes the card match the
            // account category cards.
            return new StackLayout
            {
                BackgroundColor = Color.FromHex(ColorResources.White),
                Padding = new Thickness(15, 0),
                Spacing = 0,
                Children = { AccountsHelper.AccountOverviewFrame(actionStack) }
            };
        }

        /// <summary>
        /// Sets up per-page helpers and subscribes to two MessagingCenter messages that refresh the
        /// page from elsewhere in the app.
        /// </summary>
        public AccountOverviewPage()
        {
            Title = AppResources.AccountOverViewPageTitle;
            AutomationId = AutomationLabelResources.AccountOverViewPage;
            BackgroundColor = Color.FromHex(ColorResources.White);
            firstTime = true;
            bEnrolledInDebitCardmanagement = false;
            debitVM = new DebitCardMainManageViewModel(Navigation);
            bDetailPageActive = false;
            toastHelper = new ToastHelper();
            selectedCard = null;
            scoreEnrollmentProcessor = new CreditScoreEnrollmentProcessor(this);
            scoreEnrollmentProcessor.Signaled += ScoreEnrollmentProcessor_Signaled;
            // Unsubscribing first keeps at most one handler per message for this page instance.
            MessagingCenter.Unsubscribe<object>(this, Constants.CreditScoreUnEnrollMesage);
            MessagingCenter.Subscribe<object>(this, Constants.CreditScoreUnEnrollMesage, async (senderx) =>
            {
                // The message text travels through SessionCache and is cleared before the toast is
                // shown, so it is shown at most once.
                string s = SessionCache.CreditScoreUnenrolMessage;
                SessionCache.CreditScoreUnenrolMessage = string.Empty;
                if(!string.IsNullOrEmpty(s))
                {
                    await toastHelper.ShowToast(s, string.Empty, 3.5);
                }

                return;
            });
            MessagingCenter.Unsubscribe<object>(this, "Reload Accounts");
            // An empty account cache needs a network load; otherwise the page rebuilds from the
            // cache, and any exception from that rebuild is discarded.
            MessagingCenter.Subscribe<object>(this, "Reload Accounts", async (senderx) =>
            {
                if (SessionCache.Accounts == null)
                {
                    await LoadAccountSummary();
                }
                else
                {
                    try
                    {
                        await GetSummaryDataAsync();
                    }
                    catch
                    {
                    }
                }
                return;
            });

            // A biometrics availability value recorded at login takes precedence once and is then
            // cleared; when it is null, the current value stays.
            App.IsBiometricsAvailable = App.IsBiometricsAvailableAtLogin.GetValueOrDefault(App.IsBiometricsAvailable);
            App.IsBiometricsAvailableAtLogin = null;
        }

        /// <summary>
        /// Recomputed from the credit score profile on each rebuild, except that
        /// csEnrollmentFeatureLockout is never overwritten by SetCreditScoreUserStatus.
        /// </summary>
        CreditScoreUserStatus csUserStatus = CreditScoreUserStatus.csUnEnrolled;

        /// <summary>
        /// Starts signaled (no load running); LoadAccountSummary resets it, and both summary
        /// finalizers set it again.
        /// </summary>
        ManualResetEvent _syncRoot = new ManualResetEvent(true);

        /// <summary>
        /// Handles a pending Android biometric key upgrade first, then rebuilds or resumes the
        /// recorded flow, then shows any pending toasts.
        /// </summary>
        protected async override void OnAppearing()
        {
            base.OnAppearing();

            // The flag is consumed right away, and a one-shot subscription waits for the
            // upgrade-finished message, which clears bUpgradingBioKey and runs OnAppearing again
            // to build the page normally.
            if (App.UpgradeBioKey)
            {
                App.UpgradeBioKey = false;
                bUpgradingBioKey = true;
                // Above call causes resuming of main app after upgrading Android Biometric key
                // A message will be sent when key is upgraded
                MessagingCenter.Unsubscribe<object>(this, Constants.UpgradingBiometricKey);
                MessagingCenter.Subscribe<object>(this, Constants.UpgradingBiometricKey, (senderx) => {
                    MessagingCenter.Unsubscribe<object>(this, Constants.UpgradingBiometricKey);
                    bUpgradingBioKey = false;
                    OnAppearing();
                });
                UpgradeAndroidBiometricKey upgrader = new UpgradeAndroidBiometricKey(this);

                upgrader.UpgradeBioKey();

                return;
            }

            if(bUpgradingBioKey)
            {
                // Still need to upgrade bio key on Android, so return
                return;
            }

            // Hides a prompt left over from an earlier rebuild once biometrics are neither
            // available nor registered.
            if (!App.IsBiometricsAvailable && !App.IsBiometricsRegistered)
            {
                if (enableBiometricsView != null)
                    enableBiometricsView.IsVisible = false;
            }

            // psOpenDebitCard reopens the tapped card without a rebuild; psDebitCardTermsChanged
            // matches no case, so nothing is loaded or rebuilt for it.
            switch (state)
            {
                case ProcessState.psOpenDebitCard:
                    await ProcessDebitCard(selectedCard);
                    break;
                case ProcessState.psDebitCardNormal:
                case ProcessState.psNewDebitCardUser:
                case ProcessState.psCreditScoreNormal:
                case ProcessState.psNewCreditScoreUser:
                    {
                        // A new layout is made only before the first rebuild; after that the same
                        // layout is refilled, so the ScrollView set once keeps showing it.
                        if (!_hasAppeared)
                        {
                            _layout = new StackLayout
                            {
                                Padding = new Thickness(0, Constants.TabTopSpacing, 0, 10),
                                VerticalOptions = LayoutOptions.StartAndExpand,
                                Orientation = StackOrientation.Vertical,
                                HorizontalOptions = LayoutOptions.StartAndExpand,
                                MinimumWidthRequest = App.ScreenSize.Width
                            };
                        }
                        // No cached accounts means a network load; cached accounts are redrawn
                        // directly, and that path also rechecks emails.
                        if (SessionCache.Accounts == null)
                        {
                            await LoadAccountSummary();
                        }
                        else
                        {
                            await GetSummaryDataAsync();
                        }
                    }
                    break;
            }

            // Show a toast to make sure user knows what happened
            if (App.DisplayBiometricsToastMessage)
            {
                // Each toast flag is cleared before its await, so an appearance during the toast
                // does not queue the same toast again.
                App.DisplayBiometricsToastMessage = false;
                await toastHelper.ShowToast(StringHelper.GetBioToastTitle(true), BiometricsResources.BiometricsToastText, 3.5);
            }

            if (App.DisplayChangePasswordToastMessage || App.DisplayChangePasswordToastMessageForAndroid)
                {
                // Either flag triggers the same toast, and both are cleared so it appears only
                // once.
                App.DisplayChangePasswordToastMessage = false;
                App.DisplayChangePasswordToastMessageForAndroid = false;
                await toastHelper.ShowToast(AppResources.ForgotPasswordChangedToastTitleText, AppResources.ForgotPasswordChangeToastMessageText, 3.5);
            }

            // Show any Contact Info update toast message, if one is set
            if(ContactInfoUpdateMessage != null && ContactInfoUpdateMessage.ShowToastMessage)
            {
                // Cleared first for the same reason; the message object stays set until the
                // add-email link clears it.
                ContactInfoUpdateMessage.ShowToastMessage = false;
                await toastHelper.ShowToast(ContactInfoUpdateMessage.ToastTitle, ContactInfoUpdateMessage.ToastMessage, 3.5);
            }
        }

        /// <summary>
        /// Starts at most one summary request and returns at once if one is already running or
        /// accounts are cached.
        /// </summary>
        internal async Task LoadAccountSummary()
        {
            // WaitOne(10) waits up to 10 ms for the event; a false result means another load has
            // reset it and not yet finished.
            if (!_syncRoot.WaitOne(10) || SessionCache.Accounts != null)
                return;

            // Marks a load as running; GetSecuritySummaryFinalized or GetSummaryFinalized sets the
            // event again.
            _syncRoot.Reset();

            AccountClient api = new AccountClient(this);
            if (firstTime)
            {
                // The first delegate handles the response data; the second is the finalizer, which
                // releases _syncRoot and shows the retry panel when SessionCache.Accounts is still
                // null.
                await api.GetSecuritySummary(GetSecuritySummary, GetSecuritySummaryFinalized, true);
            }
            else
            {
                await api.GetSummary(GetSummaryData, this.GetSummaryFinalized, true);
            }
        }

        /// <summary>
        /// Clears firstTime so later loads use the plain summary, keeps the response's ads for
        /// ProcessAds, and starts a rebuild without awaiting it.
        /// </summary>
        internal void GetSecuritySummary(Api<OnlineSummaryResponse> message, OnlineSummaryResponse response)
        {
            firstTime = false;
            this.Ads = response.Ads;
            this.UserAds = response.UserAds;
            GetSummaryDataAsync();
        }

        internal void GetSummaryData(Api<AccountSummaryResponse> message, AccountSummaryResponse response)
        {
            GetSummaryDataAsync();
        }

        /// <summary>
        /// Releases the load gate; a still-empty account cache at this point is treated as a failed
        /// load.
        /// </summary>
        internal void GetSecuritySummaryFinalized(Api<OnlineSummaryResponse> message, OnlineSummaryResponse response)
        {
            _syncRoot.Set();
            if (SessionCache.Accounts == null)
            {
                ShowTryAgain();
            }
        }

        internal void GetSummaryFinalized(Api<AccountSummaryResponse> message, AccountSummaryResponse response)
        {
            _syncRoot.Set();
            if (SessionCache.Accounts == null)
                ShowTryAgain();
        }

        /// <summary>
        /// Rebuilds from the cache, then starts the email lookup, whose callback rebuilds once more
        /// with the email panel state.
        /// </summary>
        internal async Task GetSummaryDataAsync()
        {
            await ProcessAccountOverview();
            
            //use EmailAddressesClient to check for missing email addresses/unldered emails
            CheckEmails();
        }

        /// <summary>
        /// Maps the cached credit score profile to csUserStatus. For example, OptIn with IsEnrolled
        /// false and IsEligible true gives csSSNNeeded, but the same profile with IsEligible false
        /// gives csInvalid.
        /// </summary>
        private void SetCreditScoreUserStatus()
        {
            // A lockout set by the enrollment processor is kept for the life of this page.
            if (csUserStatus != CreditScoreUserStatus.csEnrollmentFeatureLockout)
            {
                if (SessionCache.CreditScoreProfile != null)
                {
                    if (SessionCache.CreditScoreProfile.Enrollment.Decision == OptInDecision.OptIn)
                    {
                        if (SessionCache.CreditScoreProfile.Enrollment.IsEnrolled)
                            csUserStatus = CreditScoreUserStatus.csEnrolled;
                        else
                            csUserStatus = CreditScoreUserStatus.csSSNNeeded;
                    }
                    else if (SessionCache.CreditScoreProfile.Enrollment.Decision == OptInDecision.OptOut)
                        csUserStatus = CreditScoreUserStatus.csOptOut;
                    else if (SessionCache.CreditScoreProfile.Enrollment.Decision == OptInDecision.Undecided)
                        csUserStatus = CreditScoreUserStatus.csUnEnrolled;
                    else
                        csUserStatus = CreditScoreUserStatus.csInvalid;

                    // Ineligibility overrides whatever the decision produced.
                    if (!SessionCache.CreditScoreProfile.IsEligible)
                        csUserStatus = CreditScoreUserStatus.csInvalid;
                }
                else
                    csUserStatus = CreditScoreUserStatus.csInvalid;
            }
        }

        /// <summary>
        /// Adds at most two ads at the top of the layout: the first general ad, then the first
        /// targeted ad, each only when its title and content are both non-blank and BuildAdd
        /// returns a view.
        /// </summary>
        private void ProcessAds()
        {
            if (Ads != null && Ads.Count > 0 && !string.IsNullOrWhiteSpace(Ads[0].Content) && !string.IsNullOrWhiteSpace(Ads[0].Title))
            {
                AdvViews avAdvViews = new AdvViews();
                AdsView adcontrol = avAdvViews.BuildAdd(Ads[0].Title, Ads[0].Content);
                if (adcontrol != null)
                    _layout.Children.Add(adcontrol);
            }

            if (UserAds != null && UserAds.Count > 0 && !string.IsNullOrWhiteSpace(UserAds[0].Content) && !string.IsNullOrWhiteSpace(UserAds[0].Title))
            {
                AdvViews avTargetAdvViews = new AdvViews();
                AdsView adcontrol = avTargetAdvViews.BuildAdd(UserAds[0].Title, UserAds[0].Content);
                if (adcontrol != null)
                    _layout.Children.Add(adcontrol);
            }
        }

        /// <summary>
        /// Redraws the whole overview from SessionCache and returns false without touching the
        /// layout when any required cached object is null.
        /// </summary>
        internal async Task<bool> ProcessAccountOverview()
        {
            if (!ProtectionCheck("ProcessAccountOverview"))
                return false;
            
            SetCreditScoreUserStatus();

            // ProtectionCheck has already confirmed UserProfile and CardManagement are non-null,
            // so this dereference is guarded.
            bEnrolledInDebitCardmanagement = SessionCache.UserProfile.CardManagement.Decision == OptInDecision.OptIn;
            debitVM.SetDebitCardProfileAndSecondFactorState();
            debitVM.LoadData();
            _tryAgain = false;

            BankAccountCollection bankAccounts = SessionCache.Accounts;
            _layout.Children.Clear();

            // True when any account allows either of the two FeatureAccess permissions checked
            // here; the loop stops at the first such account.
            bool isOnlineBanking = false;
            foreach (BankAccount acct in SessionCache.Accounts)
            {
                isOnlineBanking = acct.Permissions.IsAllowed(FeatureAccess.O_WesternUnion) ||
                                acct.Permissions.IsAllowed(FeatureAccess.O_ThirdPartyWesternUnion);

                if (isOnlineBanking) { break; }
            }

            SessionCache.WesternUnionAccessAllowed = isOnlineBanking; // Wester Union and 3rd Part Wester Union are equal treatment

            // atTop places the debit cards after the first drawn category only; enrollmentAdded
            // limits the biometrics prompt to one.
            bool atTop = true, enrollmentAdded = false;

            //Preparing Advertisement From API.
            ProcessAds();

            // Uses the email state from the previous CheckEmails result, which is why CheckEmails
            // rebuilds again when its lookup completes.
            BuildVerifyEmailPanel(_layout);

            bool first = true;
            //Build Headers
            foreach (var cat in AccountsHelper.GetCategories(bankAccounts))
            {
                if (cat == null)
                    continue;

                // Stays true only when no account in the category has AccountSummary visibility
                // set to true (null counts as hidden), and such categories, including a null
                // account list, are skipped.
                bool canAddCategory = true;
                bool debitCardsAdded = false;
                BankAccountCollection accounts = AccountsHelper.GetCategory(bankAccounts, cat);

                if (accounts != null)
                {
                    foreach (BankAccount account in accounts)
                    {
                        if (account.Visibility.AccountSummary == true)
                        {
                            canAddCategory = false;
                            break;
                        }
                    }
                }

                if (canAddCategory)
                    continue;

                // first is passed by ref, so AccountCardV2 can change it for the categories that
                // follow.
                _layout.Children.Add(new AccountCardV2(cat, accounts, App.ScreenSize.Width, this, ref first));
                _layout.Children.Add(new BoxView { HeightRequest = 2 });


                if (atTop)
                {
                    atTop = false;

                    debitCardsAdded = DebitCards(_layout);
                }

                // Shown once, after the first drawn category, when biometrics are available but
                // not registered; its command opens the activation page and toasts on a successful
                // activation.
                if (App.IsBiometricsAvailable && !App.IsBiometricsRegistered && !enrollmentAdded)
                {
                    enrollmentAdded = true;

                    enableBiometricsView = new EnableBiometricsView()
                    {
                        Command = new Command(async () =>
                        {
                            RalreLia.BioMetrics.ActivateBioMetricsCSPage vc = new RalreLia.BioMetrics.ActivateBioMetricsCSPage();

                            vc.Activated += async (object o, RalreLia.BioMetrics.ActivateBioMetricsEventArgs e) =>
                            {
                                if (e.State)
                                    await toastHelper.ShowToast(StringHelper.GetBioToastTitle(true), BiometricsResources.BiometricsToastText, 3.5);
                            };
                            await Navigation.PushAsyncSingle(vc, false /*No modal animations*/);
                        })
                    };
                    _layout.Children.Add(enableBiometricsView);
                    _layout.Children.Add(new BoxView { HeightRequest = 2 });
                }
                else
                {
                    // Without the prompt, a separator follows the debit cards only when some were
                    // drawn.
                    if (debitCardsAdded)
                        _layout.Children.Add(new BoxView { HeightRequest = 2 });
                }
            }

            // True only when the profile and its SystemProtection both exist and Blocking is set.
            bool bCreditScoreFraudBlocking = (SessionCache.CreditScoreProfile != null &&
                SessionCache.CreditScoreProfile.SystemProtection != null &&
                SessionCache.CreditScoreProfile.SystemProtection.Blocking);
            // Captured by the tap handler to ignore taps while a ProcessCreditScore call is
            // running.
            bool disable = false;

            // A user who is not enrolled sees the promo under the special offers header; an
            // enrolled user sees the live score section followed by that header.
            if (csUserStatus != CreditScoreUserStatus.csEnrolled)
            {
                var tap = new TapGestureRecognizer
                {
                    NumberOfTapsRequired = 1
                };
                tap.Tapped += async (object sender, EventArgs e) =>
                {
                    if (!disable && creditScoreImageStack.IsVisible)
                    {
                        disable = true;
                        await ProcessCreditScore();
                        disable = false;
                    }
                };

                creditScoreImageStack = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Padding = new Thickness(0),
                    Spacing = 0,
                    Children = {
                        new Image {
                            Source = Constants.MobileAdsCreditScoreAd,
                            Margin = new Thickness(10),
                            VerticalOptions = LayoutOptions.CenterAndExpand,
                            AutomationId = AutomationLabelResources.MobileAds_CreditScoreAd
                        },
                        new BoxView { HeightRequest = 10 }
                    }
                };

                // The promo is visible for unenrolled, invalid and locked-out users and hidden for
                // csSSNNeeded and csOptOut, and the tap handler does nothing while it is hidden.
                if (csUserStatus == CreditScoreUserStatus.csUnEnrolled || csUserStatus == CreditScoreUserStatus.csInvalid ||
                    csUserStatus == CreditScoreUserStatus.csEnrollmentFeatureLockout)
                    creditScoreImageStack.IsVisible = true;
                else
                    creditScoreImageStack.IsVisible = false;
                creditScoreImageStack.GestureRecognizers.Add(tap);

                _layout.Children.Add(new CardHeaderLayout(App.ScreenSize.Width, AccountResources.SpecialOffersTitle));
                _layout.Children.Add(creditScoreImageStack);
            }
            else if (csUserStatus == CreditScoreUserStatus.csEnrolled)
            {
                _layout.Children.Add(new CardHeaderLayout(App.ScreenSize.Width, AccountResources.CreditScoreTitle));
                _layout.Children.Add(    new BoxView { HeightRequest = 10 })  ;        

                // Credit Score Processor is stateful, it will show wait cursor in place of data during
                // refreshes.  Only access it once per resume.
                if (bCreditScoreFraudBlocking)
                    scoreProcessor = null;

                // An active processor is reused across rebuilds so its data survives; fraud
                // blocking or an inactive processor forces a new one.
                if (scoreProcessor == null || !scoreProcessor.IsActive)
                    scoreProcessor = new CreditScoreProcessor(this);
                _layout.Children.Add(scoreProcessor);

                _layout.Children.Add(new BoxView { HeightRequest = 10 });

                _layout.Children.Add(new CardHeaderLayout(App.ScreenSize.Width, AccountResources.SpecialOffersTitle));
            }

            Image img = new Image
            {
                Source = Constants.MobileAdsFraudProtectionAd,
                Margin = new Thickness(10),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                AutomationId = AutomationLabelResources.MobileAds_FraudProtectionAd
            };

            var tap2 = new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1
            };
            tap2.Tapped += async (object sender, EventArgs e) =>
            {
                await URLLabelHelper.ProcessUrl(Constants.MobileAdsFraudProtectionAdURL, "", false, false, true);
            };
            img.GestureRecognizers.Add(tap2);

            _layout.Children.Add(img);
            _layout.Children.Add(new BoxView { HeightRequest = 10 });
            _layout.Children.Add(new Image
            {
                Source = Constants.LogoFileName,
                VerticalOptions = LayoutOptions.StartAndExpand
            });
            _layout.Children.Add(new BoxView { HeightRequest = 10 });
            _layout.Children.Add(new AppLabel
            {
                TextColor = Color.FromHex(ColorResources.LightGrayText),
                Text = string.Format(AuthResource.CopyrightNotice, DateTime.Now.Year),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 12
            });
            _layout.Children.Add(new AppLabel
            {
                TextColor = Color.FromHex(ColorResources.LightGrayText),
                Text = AuthResource.CopyrightLegalNoticeOld,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 12
            });

            // The ScrollView is set only once, because later rebuilds refill the same _layout it
            // already holds.
            if (!_hasAppeared)
            {
                ScrollView sView = new ScrollView
                {
                    Content = _layout
                };

                SetContent(sView);
            }

            _hasAppeared = true;

            // Resumes an interrupted enrollment: a new debit card user goes back to
            // ProcessDebitCard with the stored card, and a new credit score user reenters the
            // credit score flow unless locked out.
            if (state == ProcessState.psNewDebitCardUser)
            {
                await ProcessDebitCard(selectedCard);
            }
            else if (state == ProcessState.psNewCreditScoreUser)
            {
                if (csUserStatus != CreditScoreUserStatus.csEnrollmentFeatureLockout)
                    await ProcessCreditScore();
            }

            if (!App.ReviewRequested)
            {
                App.ReviewRequested = true;
            }

            return true;
        }

        /// <summary>
        /// Applies the enrollment processor's signals to this page's flow state and credit score
        /// status; the results are used on the next rebuild or OnAppearing.
        /// </summary>
        private void ScoreEnrollmentProcessor_Signaled(object o, CreditScoreEnrollmentEventArgs e)
        {
            switch (e.Signal)
            {
                case CreditScoreEnrollmentSignal.cseFeatureLocked:
                    state = ProcessState.psNewCreditScoreUser;
                    csUserStatus = CreditScoreUserStatus.csEnrollmentFeatureLockout;
                    break;
                case CreditScoreEnrollmentSignal.cseSFAProcess:
                    selectedCard = null;
                    state = ProcessState.psDebitCardNormal;
                    break;
                case CreditScoreEnrollmentSignal.cseNewUserProcess:
                    state = ProcessState.psNewCreditScoreUser;
                    break;
                // Clears the account cache and sets firstTime so the next load goes back through
                // the security summary and picks up the changed enrollment.
                case CreditScoreEnrollmentSignal.cseUserAcceptedTerms:
                    csUserStatus = CreditScoreUserStatus.csSSNNeeded;
                    SessionCache.ResetAccounts();
                    firstTime = true;
                    break;
                case CreditScoreEnrollmentSignal.cseUserRejectedTerms:
                case CreditScoreEnrollmentSignal.cseNewUserProcessExit:
                case CreditScoreEnrollmentSignal.cseNewUserProcessFailure:
                    state = ProcessState.psDebitCardNormal;
                    break;
                case CreditScoreEnrollmentSignal.cseInvalidSSN:
                    csUserStatus = CreditScoreUserStatus.csSSNNeeded;
                    // Reenters the flow at the SSN step without awaiting it.
                    ProcessCreditScore();
                    break;
                case CreditScoreEnrollmentSignal.cseNewUserProcessComplete:
                    // Hides the promo at once and stamps the enrollment time in UTC on the cached
                    // profile, so the page shows the change before the next rebuild.
                    creditScoreImageStack.IsVisible = false;
                    SessionCache.CreditScoreProfile.Enrollment.EnrollmentUtc = DateTime.UtcNow;
                    state = ProcessState.psDebitCardNormal;
                    csUserStatus = CreditScoreUserStatus.csEnrolled;
                    break;
            }
        }

        /// <summary>
        /// Prepares and hands the current credit score status to the enrollment processor, which
        /// reports progress back through ScoreEnrollmentProcessor_Signaled; it always returns true.
        /// </summary>
        private async Task<bool> ProcessCreditScore()
        {
            toastHelper.HideAll();

            // Clear existing score
            // 118446 The backend will start refusing requests for score items that have not been
            // enrolled in.  To prevent continuation of old history, clear the previous account history.
            if (scoreProcessor != null)
            {
                scoreProcessor = null;
                SessionCache.ResetCreditScoreHistory();
            }

            // An opted-in user who is neither enrolled nor locked starts at the SSN step; a
            // feature lockout keeps its status.
            if (SessionCache.CreditScoreProfile.Enrollment.Decision == OptInDecision.OptIn
                && !SessionCache.CreditScoreProfile.Enrollment.IsEnrolled
                && !SessionCache.CreditScoreProfile.Enrollment.IsLocked
                && csUserStatus != CreditScoreUserStatus.csEnrollmentFeatureLockout)
            {
                csUserStatus = CreditScoreUserStatus.csSSNNeeded;
            }

            await scoreEnrollmentProcessor.ProcessCreditScore(csUserStatus);

            return true;
        }

        /// <summary>
        /// Appends a failure label and a retry button to the end of the current layout, at most
        /// once until a rebuild succeeds.
        /// </summary>
        private void ShowTryAgain()
        {
            if (_tryAgain)
                return;

            _tryAgain = true;
            var lblResends = new AppLabel
            {
                TextColor = Color.FromHex(ColorResources.AccountSummaryText),
                Text = AccountResources.SummaryLoadFailed,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 14,
                StyleId = "SummaryFailedLabel"
            };

            var btnResend = StyleHelper.GreenButtonRoundedBorder(AccountResources.SummaryTryAgain, "SummaryTryAgainButton", StyleHelper.ButtonLabel, null);
            // The retry goes through LoadAccountSummary, which does nothing if accounts have since
            // been cached or a load is running.
            btnResend.BlockingClicked += TryAgain_Clicked;
            _layout.Children.Add(lblResends);
            _layout.Children.Add(new BoxView { HeightRequest = 2 });
            _layout.Children.Add(btnResend);
        }

        async void TryAgain_Clicked(object sender, EventArgs e)
        {
            await LoadAccountSummary();
        }


        /// <summary>
        /// Resets the email panel state before requesting the addresses, so a rebuild before the
        /// answer arrives shows no email panel.
        /// </summary>
        internal async void CheckEmails()
        {
            _noEmailsOnFile = false;
            _unverifiredEmail = string.Empty;
            _unverifiredEmailId = string.Empty;

            ContactInfoClient er = new ContactInfoClient(null);
            // Success goes to ListEmailAddresses, which rebuilds the page; failure goes to
            // SilentFailure.
            await er.GetEmailAddresses(ListEmailAddresses, SilentFailure, true);
        }

        /// <summary>
        /// Failed calls are ignored except by logging.
        /// </summary>
        private Task SilentFailure(ApiCore<IEmailAddressCollection, EmailAddressCollectionAnomaly> message, EmailAddressCollectionAnomaly response)
        {
            return AnomalyHelper.CatchAnomaly(response, "GetEmailAddresses API Failure");
        }

        /// <summary>
        /// Classifies the addresses, records the first enabled unverified one or marks that none is
        /// usable, and rebuilds the page.
        /// </summary>
        private Task ListEmailAddresses(ApiCore<IEmailAddressCollection, EmailAddressCollectionAnomaly> message, IEmailAddressCollection response)
        {
            IEmailAddressCollection ids = response;

            //if ids == null or 0 -> i.e. NO EMAILS, else if 1 -> show 1; else (multiple) -> show multple
            if (ids == null || ids.Count == 0)
                numEmails = EmailCount.No_Email;
            else if (ids.Count == 1)
                numEmails = EmailCount.One_Email;
            else
                numEmails = EmailCount.Multiple_Email;

            if (numEmails != EmailCount.No_Email)
            {
                if (ids != null)
                {
                    // A null IsEnabled counts as enabled. For example, one disabled address plus
                    // one enabled unverified address sets numEmails to Multiple_Email and makes
                    // the enabled one the unverified address.
                    List<IEmailAddress> enabledIds = ids.Where(e => e.IsEnabled.GetValueOrDefault(true)).ToList();
                    if (!enabledIds.Any())
                    {
                        // Addresses exist but all are disabled, which shows the same "no email"
                        // panel as an empty list.
                        _noEmailsOnFile = true;
                    }
                    else
                    {
                        foreach (IEmailAddress em in enabledIds)
                        {
                            // The first enabled address whose VerifiedOn has no value is shown,
                            // and the loop stops there.
                            if (!(em as IContactInformation).VerifiedOn.HasValue)
                            {
                                _unverifiredEmail = em.Address;
                                this._unverifiredEmailId = (em as IContactInformation).Id;
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                _noEmailsOnFile = true;
            }

            // This rebuild draws the panel chosen above, using the fields this method just set.
            ProcessAccountOverview();
            return Task.CompletedTask;
        }

        /// <summary>
        /// The parameter hides the _layout field, so the panel goes into whatever layout is passed
        /// in; an unverified address takes priority over the no-email panel.
        /// </summary>
        private void BuildVerifyEmailPanel(StackLayout _layout)
        {
            // To avoid the (strange) case of showing both the Verify and Not on File toats
            if (!string.IsNullOrWhiteSpace(_unverifiredEmail))
            {
                AdsView adcontrol = new AdsView
                {
                    AdTitle = PreferencesResources.VerifyEmailTitle,
                    AdText = string.Format(PreferencesResources.EmailVerificationToastMessage, _unverifiredEmail),
                    LinkText = PreferencesResources.EmailVerificationText,
                    LinkUrl = string.Empty,
                    LinkButtonCommand = new AsyncCommand(async () =>
                    {
                        ContactInfoClient er = new ContactInfoClient(this);
                        // Resends verification for the stored address Id; success toasts through
                        // ResendVerification, and failure is only logged.
                        await er.ResendEmailAddressVerification(this.ResendVerification, this._unverifiredEmailId, this.ResendVerificationFailure);
                    })
                };
                _layout.Children.Add(adcontrol);
            }
            else if (_noEmailsOnFile)
            {
                AdsView adcontrol = new AdsView
                {
                    AdTitle = PreferencesResources.NoEMailText,
                    AdText = PreferencesResources.ContactInformationEmailHeader,
                    LinkText = PreferencesResources.AddEmailNowButtonText,
                    LinkUrl = string.Empty,
                    LinkButtonCommand = new AsyncCommand(async () =>
                    {
                        // Cleared before the page opens, so only an update from this AddEmailPage
                        // is toasted when the overview reappears.
                        ContactInfoUpdateMessage = null;
                        var page = new AddEmailPage(numEmails, null);
                        page.ContactInfoUpdated += EmailPage_ContactInfoUpdated;
                        await Navigation.PushModalAsyncSingle(new NavigationPage(page), App.IsAnimationEnabled);
                    })
                };
                _layout.Children.Add(adcontrol);
            }
        }

        private Task ResendVerificationFailure(ApiCore<IEmailAddress, EmailAddressAnomaly> message, EmailAddressAnomaly response)
        {
            return AnomalyHelper.CatchAnomaly(response, "Resend Email Verification API Failure");
        }

        /// <summary>
        /// Stores the page's message; OnAppearing shows it once and clears its ShowToastMessage
        /// flag.
        /// </summary>
        private void EmailPage_ContactInfoUpdated(object sender, ContactInfoUpdatedEventArg e)
        {
            ContactInfoUpdateMessage = e.Message;
        }

        /// <summary>
        /// Shows a confirmation toast for a resent verification unless the same address Id was
        /// confirmed less than five seconds ago. For example, a toast at time t for an Id
        /// suppresses a repeat for that Id at t+3 s but not at t+6 s.
        /// </summary>
        private Task ResendVerification(ApiCore<IEmailAddress, EmailAddressAnomaly> message, IEmailAddress response)
        {
            // Don't show the same verification toast again within a few seconds
            if (_lastVerifyFor != null && _lastVerifyToast.HasValue &&
                string.Equals(_lastVerifyFor, response.Id, StringComparison.Ordinal))
            {
                if (_lastVerifyToast.GetValueOrDefault(DateTime.MinValue).AddSeconds(5) > DateTime.UtcNow)
                {
                    return Task.CompletedTask;
                }
            }

            // The times are in UTC and stored statically, so the window applies across page
            // instances.
            _lastVerifyToast = DateTime.UtcNow;
            _lastVerifyFor = response.Id;
            string message_content = string.Format(PreferencesResources.EmailVerificationToastMessage, response.Address);
            return toastHelper.ShowToast(PreferencesResources.EmailVerificationToastTitle, message_content, 3.5);
        }

        /// <summary>
        /// Appends the debit card section to the given layout and returns whether anything was
        /// added: for three cards, a header, a 15 spacer, then the cards separated by 5 spacers,
        /// then a trailing 15 spacer.
        /// </summary>
        bool DebitCards(StackLayout debitCardStack)
        {
            bool rc = false;

            // No cards, or the view model's "no cards enabled" state, draws nothing and returns
            // false, so no extra separator follows.
            if (debitVM.Cardlist == null || debitVM.Cardlist.Count == 0)
                return false;

            if (debitVM.IsNoCardsEnabledStackVisible)
                return false;


            foreach (BaseDebitCardViewModel.UserDebitCards card in debitVM.Cardlist)
            {
                if (!rc)
                {
                    CardHeaderLayout cdl = new CardHeaderLayout(App.ScreenSize.Width, AccountResources.DebitCardTitle);
                    cdl.AutomationId = AutomationLabelResources.Accounts_DebitCardsTitle;
                    debitCardStack.Children.Add(cdl);
                    debitCardStack.Children.Add(ScheduleTransferHelpers.SpacerStack(15));
                }
                else
                {
                    debitCardStack.Children.Add(ScheduleTransferHelpers.SpacerStack(5));
                }

                rc = true;
                debitCardStack.Children.Add(DebitCardStack(card));
            }

            debitCardStack.Children.Add(ScheduleTransferHelpers.SpacerStack(15));

            return true;
        }

        /// <summary>
        /// Opens the flow that fits the user's card management state: a second-factor page when
        /// system protection blocks, the enrollment page when not enrolled, and otherwise the card
        /// detail page.
        /// </summary>
        async Task<bool> ProcessDebitCard(BaseDebitCardViewModel.UserDebitCards selectedCard)
        {
            if (!ProtectionCheck("ProcessDebitCard"))
                return false;

            // ProtectionCheck has confirmed that CardManagementProfile and its SystemProtection
            // are non-null before this dereference.
            if (SessionCache.CardManagementProfile.SystemProtection.Blocking)
            {
                // A set AvailableOn leads to the waiting page, and a null one leads to the
                // second-factor page; either way the selection is dropped and the normal state
                // restored.
                if (SessionCache.CardManagementProfile.SystemProtection.AvailableOn != null)
                {
                    await Navigation.PushModalAsyncSingle(new NavigationPage(new AccountDebitCardSecondFactorWaitingPage()), true);
                }
                else
                {
                    await Navigation.PushModalAsyncSingle(new NavigationPage(new AccountDebitCardSecondFactorPage()), true);
                }

                this.selectedCard = null;
                state = ProcessState.psDebitCardNormal;
            }
            else if (!bEnrolledInDebitCardmanagement)
            {
                // Recorded before the push so a rebuild after the modal closes reopens this card
                // through ProcessAccountOverview.
                state = ProcessState.psNewDebitCardUser;

                DebitCardEnrollNewUserPage dc = new DebitCardEnrollNewUserPage();
                // Declining clears the pending card and state; accepting sets firstTime so the
                // next load refetches the security summary.
                dc.Exited += (object o, DebitCardEnrollNewUserEventArgs e) =>
                    {
                        if (!e.Accepted)
                        {
                            this.selectedCard = null;
                            state = ProcessState.psDebitCardNormal;
                        }
                        else
                            firstTime = true;
                    };
                await Navigation.PushModalAsyncSingle(new NavigationPage(dc), true);
            }
            else
            {
                if (bDetailPageActive)
                    return true;

                bDetailPageActive = true;
                var dc = new DebitCardDetailPage(selectedCard);
                // Closing the detail page restores the normal state and allows a new detail page;
                // a non-empty status message means the card changed, so the card list is reloaded.
                dc.CardUpdated += (object senderX, DebitCardManagementUpdatedArg ex) =>
                {
                    state = ProcessState.psDebitCardNormal;
                    bDetailPageActive = false;
                    if (!string.IsNullOrEmpty(ex.StatusMessage))
                        debitVM.LoadData();
                };

                await Navigation.PushModalAsyncSingle(new NavigationPage(dc), App.IsAnimationEnabled);
            }
            return true;
        }

        /// <summary>
        /// Returns false when any SessionCache object the overview and debit card code dereference
        /// is null, reporting the first null found. The checks run in order because later ones
        /// dereference objects tested by earlier ones.
        /// </summary>
        private bool ProtectionCheck(string sSection)
        {
            string sMessage = string.Empty;

            if (SessionCache.UserProfile == null)
                sMessage = "SessionCache.UserProfile is null";

            if (string.IsNullOrEmpty(sMessage))
            {
                if (SessionCache.UserProfile.CardManagement == null)
                    sMessage = "SessionCache.UserProfile.CardManagement is null";
            }

            if (string.IsNullOrEmpty(sMessage))
            {
                if (SessionCache.Accounts == null)
                    sMessage = "SessionCache.Accounts is null";
            }

            if (string.IsNullOrEmpty(sMessage))
            {
                if (SessionCache.CreditScoreProfile == null)
                    sMessage = "SessionCache.CreditScoreProfile is null";
            }

            if (string.IsNullOrEmpty(sMessage))
            {
                if (SessionCache.CreditScoreProfile.SystemProtection == null)
                    sMessage = "SessionCache.CreditScoreProfile.SystemProtection is null";
            }

            if (string.IsNullOrEmpty(sMessage))
            {
                if (SessionCache.CardManagementProfile == null)
                    sMessage = "SessionCache.CardManagementProfile is null";
            }

            if (string.IsNullOrEmpty(sMessage))
            {
                if (SessionCache.CardManagementProfile.SystemProtection == null)
                    sMessage = "SessionCache.CardManagementProfile.SystemProtection is null";
            }

            //Report microsoft app center trace error log
            if (!string.IsNullOrEmpty(sMessage))
            {
                try
                {
                    // Throwing and catching gives TrackError an exception with a stack trace,
                    // tagged with the calling section's name.
                    throw new Exception(sSection + " Error");
                }
                catch (Exception anom)
                {
                    var properties = new Dictionary<string, string> { { "Section", anom.Message }, { "Mesage", sMessage } };
                    // Send error log to microsoft app center with all necessary information
                    Microsoft.AppCenter.Crashes.Crashes.TrackError(anom, properties);
                    // The alert appears only in the UAT build configuration; other builds report
                    // silently.
                    if (Configuration.GetBuildConfig() == Configuration.BuildConfig.UAT)
                        Application.Current.MainPage.DisplayAlert(anom.Message, sMessage, AppResources.OK);
                }

                return false;
            }

            return true;
        }
    }
}
