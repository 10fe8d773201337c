/*
 * Takes a user through credit score enrollment and reports each step to the owner through the
 * Signaled event rather than through return values. ProcessCreditScore reads the session profile
 * and then opens one of four things: a feature-locked popup, a second-factor page, a terms page,
 * or an SSN entry popup. The nonce comes first from the profile and is replaced by the string sent
 * back on the terms message; it goes with every SSN validation request.
 * CreditScoreClient.ValidateSSN calls back twice: ValidateSSN handles the response body, and
 * ValidateSSNFinalized handles a failed status. An accepted SSN leads to GetCreditScore, and
 * CreditScoreReturnedMethod then pushes either a tracker page or one of three error pages.
 */
using Bank.Vendors.CSID.Enrollment;
using Enterprise.ServiceModel;
using FFImageLoading.Forms;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;
using RalreLia.Controls;
using RalreLia.CreditScore.Models;
using RalreLia.CreditScore.Views;
using RalreLia.Helpers;
using RalreLia.Interfaces;
using RalreLia.Services;
using Xamarin.Forms;

namespace RalreLia.CreditScore
{
    public class CreditScoreEnrollmentProcessor
    {
        /// <summary>
        /// Navigation of the parent page, used for every page push in this class; popups go through
        /// the popup services instead.
        /// </summary>
        INavigation nav;
        ContentPage parent;
        /// <summary>
        /// Nonce sent with each SSN validation request. ProcessCreditScore seeds it from the
        /// profile, and accepting the terms overwrites it.
        /// </summary>
        string SSNEnrollNonce;
        public event CreditScoreEnrollmentDelegate Signaled;
        /// <summary>
        /// Created once per processor. The first SSN attempt and the score fetch use it, while each
        /// retry from InvalidSSN creates its own client.
        /// </summary>
        CreditScoreClient creditScoreClient;

        /// <summary>
        /// The event is raised only when a handler is attached; with no subscriber, signals are
        /// dropped.
        /// </summary>
        protected virtual void OnSignaled(CreditScoreEnrollmentEventArgs e)
        {
            if (Signaled != null)
                Signaled(this, e);
        }

        /// <summary>
        /// The parent page supplies both the navigation used for pushes and the page handed to
        /// CreditScoreClient.
        /// </summary>
        public CreditScoreEnrollmentProcessor(ContentPage _parent)
        {
            parent = _parent;
            nav = _parent.Navigation;
            creditScoreClient = new CreditScoreClient(parent);
        }

        /// <summary>
        /// Always returns true, so callers learn the outcome through Signaled rather than the
        /// return value. A user status other than csUnEnrolled or csSSNNeeded pushes nothing when no
        /// second-factor block applies.
        /// </summary>
        public async Task<bool> ProcessCreditScore(CreditScoreUserStatus csUserStatus)
        {
            // Credit Score Feature Locked - Display feature locked page  and exit.
            if (SessionCache.CreditScoreProfile?.Enrollment.IsLocked == true || csUserStatus == CreditScoreUserStatus.csEnrollmentFeatureLockout)
            {
                // The lock check runs before anything else, so a locked user never reaches
                // second-factor or enrollment handling.
                await FeatureLocked();
                return true;
            }

            // Assign the nonce
            SSNEnrollNonce = SessionCache.CreditScoreProfile?.Nonce;

            // Check for second factor protection blocking
            bool sfa = false;
            bool sfaw = false;
            // A missing profile is treated as "not blocked".
            if (SessionCache.CreditScoreProfile != null)
            {
                // Blocking means second-factor protection currently keeps the user out of the
                // feature.
                sfa = SessionCache.CreditScoreProfile.SystemProtection.Blocking;
                // An AvailableOn value picks the waiting page over the setup page.
                sfaw = SessionCache.CreditScoreProfile.SystemProtection.AvailableOn.HasValue;
            }

            if (sfa)
            {
                if (sfaw)
                {
                    await nav.PushAsyncSingle(new CreditScoreSecondFactorWaitingPage(), true);
                }
                else
                {
                    await nav.PushAsyncSingle(new CreditScoreSecondFactorPage(), true);
                }

                // Raised after the second-factor page has been pushed, so listeners see it with
                // that page already shown.
                OnSignaled(new CreditScoreEnrollmentEventArgs(CreditScoreEnrollmentSignal.cseSFAProcess));
            }
            else
            {
                //**********
                // csUnEnrolled,   // User is not enrolled in scoretracker, so go enroll them
                //   csSSNNeeded(0),   // User is enrolled enough that they can be asked for their SSN to get their scores.
                //**********
                if (csUserStatus == CreditScoreUserStatus.csUnEnrolled)
                {
                    // Signaled before the terms page is built and shown.
                    OnSignaled(new CreditScoreEnrollmentEventArgs(CreditScoreEnrollmentSignal.cseNewUserProcess));

                    // First we need user term agreement.
                    CreditScoreTermsPage _csp = new CreditScoreTermsPage(SessionCache.CreditScoreProfile.Enrollment.Uri)
                    {
                        Nonce = SessionCache.CreditScoreProfile.Nonce
                    };

                    // Subscribe to the exit message closes and sends us here.
                    MessagingCenter.Subscribe<object, string>(this, Constants.CreditScoreMessage, async (senderx, argx) =>
                    {
                        // The handler removes itself on its first message, accept or reject, so
                        // each subscription handles one terms result.
                        MessagingCenter.Unsubscribe<object, string>(this, Constants.CreditScoreMessage); // Unsubscribe to the message

                        // A non-blank argument means acceptance and carries the new nonce. A blank
                        // one means rejection, and the terms modal is left open.
                        if (!string.IsNullOrWhiteSpace(argx))
                        {
                            SSNEnrollNonce = argx;
                            OnSignaled(new CreditScoreEnrollmentEventArgs(CreditScoreEnrollmentSignal.cseUserAcceptedTerms));
                            // Pops through the terms page's own navigation, which closes the modal
                            // NavigationPage that holds it.
                            await _csp.Navigation.PopModalAsync(true);
                        }
                        else
                        {
                            OnSignaled(new CreditScoreEnrollmentEventArgs(CreditScoreEnrollmentSignal.cseUserRejectedTerms));
                        }
                    });

                    // Wrapping the terms page in a NavigationPage gives it its own navigation
                    // stack inside the modal, which the pop above uses.
                    NavigationPage navPage = new NavigationPage(_csp);

                    // The subscription is registered before this push, so a message sent as soon
                    // as the page is shown is still caught.
                    await nav.PushModalAsyncSingle(navPage, true);
                }
                else if (csUserStatus == CreditScoreUserStatus.csSSNNeeded)
                {
                    // Users who only need to give an SSN skip the terms step and use the nonce
                    // from the profile.
                    await GetUsersSSN();
                }
            }

            return true;
        }

        /// <summary>
        /// Returns once the popup is pushed, not when the user answers; the answer arrives through
        /// the Accepted and Canceled handlers.
        /// </summary>
        async Task<bool> GetUsersSSN()
        {
            EnterSSNPage _page = new EnterSSNPage();

            _page.Accepted += async (o, e) => { await Page_Accepted(o, e); };

            _page.Canceled += (o, e) =>
            {
                OnSignaled(new CreditScoreEnrollmentEventArgs(CreditScoreEnrollmentSignal.cseNewUserProcessExit));
            };

            await PushPopupSYMEREX.PushPopupAsyncSYMEREX(_page);

            return true;
        }

        /// <summary>
        /// The dialog's Message carries the SSN text the user entered.
        /// </summary>
        async Task Page_Accepted(object o, SytadorDialogEventArgs e)
        {
            string ssn = e.Message;

            if (!string.IsNullOrWhiteSpace(ssn))
            {
                // This loading page is hidden by whichever later callback ends the flow: the
                // locked, invalid or failed-status branches, or CreditScoreReturnedMethod.
                DependencyService.Get<ILoadingPageService>().ShowLoadingPage();

                // Two callbacks are passed: ValidateSSN reads the enrollment result, and
                // ValidateSSNFinalized checks Success and StatusCode.
                await creditScoreClient.ValidateSSN(ValidateSSN, new CreditScoreEnrollmentRequest() { Nonce = SSNEnrollNonce, SSN = ssn }, ValidateSSNFinalized, false);
            }
            else
            {
                OnSignaled(new CreditScoreEnrollmentEventArgs(CreditScoreEnrollmentSignal.cseInvalidSSN));
                // Blank input closes the entry popup without sending any request.
                await PopupNavigation.Instance.PopAsync(App.IsAnimationEnabled);
            }
        }

        /// <summary>
        /// Matches the client's callback signature. The task is not awaited, so this returns before
        /// the UI work finishes.
        /// </summary>
        internal void ValidateSSN(Api<CreditScoreEnrollmentResponse> message, CreditScoreEnrollmentResponse response)
        {
            ValidateSSNMethod(response);
        }

        /// <summary>
        /// Three outcomes: a locked account, wrong last four SSN digits, or otherwise acceptance
        /// followed by a score fetch.
        /// </summary>
        async Task ValidateSSNMethod(CreditScoreEnrollmentResponse response)
        {
            if (response.IsLocked)
            {
                DependencyService.Get<ILoadingPageService>().HideLoadingPage();

                // The count check skips popping when no popup is open any more.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    await PopupNavigation.Instance.PopAsync(App.IsAnimationEnabled);
                }

                await FeatureLocked();
            }
            else if (response.InvalidLast4Ssn == true)
            {
                DependencyService.Get<ILoadingPageService>().HideLoadingPage();

                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    await PopupNavigation.Instance.PopAsync(App.IsAnimationEnabled);
                }

                // Opens a retry popup in which the user can enter the SSN again.
                await InvalidSSN();
            }
            else
            {
                // On success the loading page stays up until CreditScoreReturnedMethod hides it.
                // The score fetch passes null, so it has no status callback.
                OnSignaled(new CreditScoreEnrollmentEventArgs(CreditScoreEnrollmentSignal.cseNewUserProcessComplete));

                await creditScoreClient.GetCreditScore(CreditScoreReturned, null, false);
            }
        }

        /// <summary>
        /// Adapter with the same pattern as ValidateSSN: the async work starts and is not awaited.
        /// </summary>
        internal void CreditScoreReturned(Api<Bank.Vendors.CSID.Score.CreditScoreResponse> message, Bank.Vendors.CSID.Score.CreditScoreResponse response)
        {
            CreditScoreReturnedMethod(response);
        }

        internal async Task CreditScoreReturnedMethod(Bank.Vendors.CSID.Score.CreditScoreResponse response)
        {
            DependencyService.Get<ILoadingPageService>().HideLoadingPage();

            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                await PopupNavigation.Instance.PopAsync(App.IsAnimationEnabled);
            }

            // Failure when there is no response, an error with a blank Code, or no error but an
            // empty history; each pushes the Experian error page. An error that does have a Code
            // goes to the next branch instead.
            if (response == null || ((response.ErrorGettingData == true) && string.IsNullOrWhiteSpace(response.Code)) || (response.ErrorGettingData == false && (response.ScoreHistory == null || response.ScoreHistory.Count == 0)))
            {
                OnSignaled(new CreditScoreEnrollmentEventArgs(CreditScoreEnrollmentSignal.cseNewUserProcessFailure));

                await nav.PushAsyncSingle(new ScoreTrackerExperianErrorPage(), false);

                return;
            }
            else if (response.ErrorGettingData == true && !string.IsNullOrWhiteSpace(response.Code))
            {
                OnSignaled(new CreditScoreEnrollmentEventArgs(CreditScoreEnrollmentSignal.cseNewUserProcessFailure));

                await nav.PushAsyncSingle(new ScoreTrackerExceptionPage(response.Code), false);

                return;
            }

            // Only the first history entry is taken as the current score.
            int _score = response.ScoreHistory[0].Score;

            // The model is used only to check that the score maps to an image source; the out
            // value is discarded.
            CreditScoreModel _csm = new CreditScoreModel();

            // A score of 4 or a score without an image source is an error.
            if (_score == 4 || !_csm.GetImageSource(_score.ToString(), out string temp))
            {
                OnSignaled(new CreditScoreEnrollmentEventArgs(CreditScoreEnrollmentSignal.cseNewUserProcessFailure));

                await nav.PushAsyncSingle(new ScoreTrackerErrorCodeFourPage(), false);

                return;
            }

            // A phone pushes MainScoreTrackerPage and every other idiom pushes
            // MainScoreTrackerTabletPage. CreditScoreProcessor uses the same mapping.
            if (Device.Idiom == TargetIdiom.Phone)
            {
                await nav.PushAsyncSingle(new MainScoreTrackerPage(), false);

            }
            else
            {
                await nav.PushAsyncSingle(new MainScoreTrackerTabletPage(), false);
            }
        }

        /// <summary>
        /// Works like GetUsersSSN, but blank input only signals cseInvalidSSN and leaves the popup
        /// open, and each accept uses a new client.
        /// </summary>
        async Task<bool> InvalidSSN()
        {
            InvalidSSNEntryPage _page = new InvalidSSNEntryPage();

            _page.Accepted += async (o, ex) =>
            {
                if (!string.IsNullOrWhiteSpace(ex.Message))
                {
                    DependencyService.Get<ILoadingPageService>().ShowLoadingPage();

                    CreditScoreClient csclient = new CreditScoreClient(parent);

                    await csclient.ValidateSSN(ValidateSSN, new CreditScoreEnrollmentRequest() { Nonce = SSNEnrollNonce, SSN = ex.Message }, ValidateSSNFinalized, false);
                }
                else
                {
                    OnSignaled(new CreditScoreEnrollmentEventArgs(CreditScoreEnrollmentSignal.cseInvalidSSN));
                }
            };

            _page.Canceled += (o, e) =>
            {
                OnSignaled(new CreditScoreEnrollmentEventArgs(CreditScoreEnrollmentSignal.cseNewUserProcessExit));
            };

            await PushPopupSYMEREX.PushPopupAsyncSYMEREX(_page);

            return true;
        }

        /// <summary>
        /// The popup is pushed before the signal is raised, so listeners react with the locked
        /// popup already showing.
        /// </summary>
        async Task<bool> FeatureLocked()
        {
            PopupPage _page = new FeatureLockedPage();

            await PushPopupSYMEREX.PushPopupAsyncSYMEREX(_page);

            OnSignaled(new CreditScoreEnrollmentEventArgs(CreditScoreEnrollmentSignal.cseFeatureLocked));

            return true;
        }

        /// <summary>
        /// Adapter that starts the status check without awaiting it.
        /// </summary>
        internal void ValidateSSNFinalized(Api<CreditScoreEnrollmentResponse> message, CreditScoreEnrollmentResponse response)
        {
            ValidateSSNFinalizedMethod(response);
        }

        async Task ValidateSSNFinalizedMethod(CreditScoreEnrollmentResponse response)
        {
            //
            // The back end server returns the HTTP code in unstructured StatusCode field, so we need to check that it's 200.Why - a
            // possible exception or error being thrown on the back end server.
            //
            if (!response.Success || !(response.StatusCode == 200 || response.StatusCode == 401))
            {
                // Only reached for failures. A successful 200 or 401 response does nothing here
                // and leaves the outcome to ValidateSSN.
                DependencyService.Get<ILoadingPageService>().HideLoadingPage();

                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    await PopupNavigation.Instance.PopAsync(App.IsAnimationEnabled);
                }

                // For a failure that is not a lock, only the loading page is hidden and the popup
                // closed, and no signal is raised.
                if (response.IsLocked)
                {
                    // Credit Score Feature Locked - Display feature locked page  and exit.
                    PopupPage _flp = new FeatureLockedPage();

                    await PushPopupSYMEREX.PushPopupAsyncSYMEREX(_flp);

                    OnSignaled(new CreditScoreEnrollmentEventArgs(CreditScoreEnrollmentSignal.cseFeatureLocked));
                }
            }
        }
    }
}
