/*
 * Shows the credit score tile as one column of panels and switches state by setting each panel's
 * IsVisible. The states are initial prompt, updating, score data, generic error, score-four error,
 * coded exception, and second factor not set up. The constructor picks the starting panel from the
 * cached score response and the profile's second-factor flags. Tapping the initial panel or the
 * retry on the error panel fetches scores through CreditScoreClient. The CreditScoreReturned and
 * CreditScoreReturnedFinalized callbacks then switch panels and clear the cached history on
 * failure. Detail commands push full pages, and a one-shot message lets the Experian error page
 * bring the data panel back after a later successful retry.
 */
using Bank.Vendors.CSID.Score;
using Rg.Plugins.Popup.Pages;
using System.Threading.Tasks;
using RalreLia.CreditScore.Controls;
using RalreLia.CreditScore.Views;
using RalreLia.Helpers;
using RalreLia.Services;
using RalreLia.TestAutomation;
using Xamarin.Forms;

namespace RalreLia.CreditScore
{
    public class CreditScoreProcessor : StackLayout
    {
        CreditScoreTrackerUpdating updatingStack;

        CreditScoreTrackerData showDataStack;

        CreditScoreTrackerInitial initialStack;

        CreditScoreTrackerError errorStack;

        CreditScoreTrackerErrorCodeFour errorFourStack;

        CreditScoreTrackerException exceptionPanel;

        CreditScoreTrackerNoSFA noSFAPanel;

        /// <summary>
        /// Page whose Navigation receives every push and which is handed to each CreditScoreClient.
        /// </summary>
        Page caller;

        /// <summary>
        /// True while a result or error panel shows; false while the initial, updating or
        /// no-second-factor panel shows.
        /// </summary>
        public bool IsActive { get { return (showDataStack.IsVisible || exceptionPanel.IsVisible || errorFourStack.IsVisible ||  errorStack.IsVisible); } }

        /// <summary>
        /// Read once in the constructor and not refreshed afterwards, so later commands act on the
        /// profile as it was when the tile was built.
        /// </summary>
        bool sfa;

        bool sfaw;

        public CreditScoreProcessor(Page _caller)
        {
            caller = _caller;

            // Get rid of any sticky messages
            MessagingCenter.Unsubscribe<object, bool>(this, Constants.CreditScoreShowDataAfterRetryMessage);
            MessagingCenter.Unsubscribe<object, string>(this, Constants.NewCreditScoreTermsMessage);

            // Check for second factor
            sfa = false;
            sfaw = false;
            if (SessionCache.CreditScoreProfile != null)
            {
                sfa = SessionCache.CreditScoreProfile.SystemProtection.Blocking;
                sfaw = SessionCache.CreditScoreProfile.SystemProtection.AvailableOn.HasValue;
            }

            // Every panel except initialStack starts hidden, so the initial prompt shows unless
            // the cache or the second-factor check below changes it.
            updatingStack =  new CreditScoreTrackerUpdating
            {
                IsVisible = false
            };
            showDataStack = new CreditScoreTrackerData()
            {
                IsVisible = false,
                Command = new AsyncCommand(showDataCommandExecuted)
            };
            initialStack = new CreditScoreTrackerInitial
            {
                Command = new AsyncCommand(initialStackCommandExecuted)
            };
            errorStack = new CreditScoreTrackerError
            {
                IsVisible = false,
                Command = new AsyncCommand(errorStackCommandsExecuted),
                DetailsCommand = new AsyncCommand(errorStackDetailsCommandExecuted)
            };
            errorFourStack = new CreditScoreTrackerErrorCodeFour
            {
                IsVisible = false,
                DetailsCommand = new AsyncCommand(errorFourStackDetailsCommandExecuted)
            };
            exceptionPanel = new CreditScoreTrackerException
            {
                IsVisible = false,
                DetailsCommand = new AsyncCommand(exceptionPanelDetailsCommandExecuted)
            };

            // With a null response or null history the prompt stays. An empty history shows the
            // error panel. A first score of 4 shows the score-four panel and clears the cache. Any
            // other score shows data only if UpdateCreditScore accepts it.
            if (SessionCache.CreditScoreResponse != null)
            {
                if (SessionCache.CreditScoreResponse.ScoreHistory != null)
                {
                    if (SessionCache.CreditScoreResponse.ScoreHistory.Count > 0)
                    {
                        if (SessionCache.CreditScoreResponse.ScoreHistory[0].Score == 4)
                        {
                            initialStack.IsVisible = false;
                            errorFourStack.IsVisible = true;
                            // Toss the cached score data.
                            SessionCache.ResetCreditScoreHistory();
                        }
                        else
                        {
                            if (showDataStack.UpdateCreditScore(SessionCache.CreditScoreResponse.ScoreHistory[0].Score, SessionCache.CreditScoreResponse.ScoreHistory[0].Date))
                            {
                                initialStack.IsVisible = false;
                                showDataStack.IsVisible = true;
                            }
                        }
                    }
                    else
                    {
                        errorStack.IsVisible = true;
                        initialStack.IsVisible = false;
                    }
                }
            }

            // Its action opens the full site in the browser instead of going through any flow in
            // the app.
            noSFAPanel = new CreditScoreTrackerNoSFA
            {
                IsVisible = false,
                ActionCommand = new Command(() =>
                {
                    // Launch the browser
                    OpenWebBrowser.OpenBrowser(PaymentResources.FullSiteURL);
                })
            };

            // Blocking with no availability time means second factor isn't set up, and the no-SFA
            // panel replaces whatever the cache selected.
            if (sfa && !sfaw)
            {
                initialStack.IsVisible = false;
                errorFourStack.IsVisible = false;
                showDataStack.IsVisible = false;

                noSFAPanel.IsVisible = true;
            }

            // Child order sets the vertical order of the panels; each visible one takes its place
            // in the column.
            Children.Add(new StackLayout
            { 
                Orientation = StackOrientation.Vertical,
                Spacing = 0,
                Children =
                {
                    initialStack,
                    updatingStack,
                    showDataStack,
                    errorStack,
                    errorFourStack,
                    exceptionPanel,
                    noSFAPanel
                }
            });
        }

        async Task errorStackCommandsExecuted()
        {
            await ErrorRetryToGetScores();
        }

        async Task errorStackDetailsCommandExecuted()
        {
            // Subscribes only after the details page push completes.
            await caller.Navigation.PushAsyncSingle(new ScoreTrackerExperianErrorPage(), true);

            //Subscribe to the message that tells us to show the credit score after we've re-checked (and gotten lucky).
            MessagingCenter.Subscribe<object, bool>(this, Constants.CreditScoreShowDataAfterRetryMessage, (senderx, argx) =>
            {
                // Removes itself after one message, so each details visit handles one retry
                // result.
                MessagingCenter.Unsubscribe<object, bool>(this, Constants.CreditScoreShowDataAfterRetryMessage); // Unsubscribe to the message

                // We only get that message when the results are as expected, so show them.
                errorStack.IsVisible = false;

                // Make sure that the result we received is the same as what we're showing.
                showDataStack.UpdateCreditScore(SessionCache.CreditScoreResponse.ScoreHistory[0].Score, SessionCache.CreditScoreResponse.ScoreHistory[0].Date);

                // Reads the score from SessionCache, not from the message argument, which is
                // ignored.
                showDataStack.IsVisible = true;
            });
        }

        async Task errorFourStackDetailsCommandExecuted()
        {
            await caller.Navigation.PushAsyncSingle(new ScoreTrackerErrorCodeFourPage(), false);
        }

        async Task exceptionPanelDetailsCommandExecuted()
        {
            await caller.Navigation.PushAsyncSingle(new ScoreTrackerExceptionPage(exceptionPanel.ErrorCode), false);
        }

        async Task showDataCommandExecuted()
        {
            // Same idiom-to-page mapping as CreditScoreEnrollmentProcessor uses after enrollment.
            if (Device.Idiom == TargetIdiom.Phone)
            {
                await caller.Navigation.PushAsyncSingle(new MainScoreTrackerPage(), false);
            }
            else
            {
                await caller.Navigation.PushAsyncSingle(new MainScoreTrackerTabletPage(), false);
            }
        }

        async Task initialStackCommandExecuted()
        {
            // Credit Score Feature Locked - Display feature locked page and exit.
            if (SessionCache.CreditScoreProfile?.Enrollment.IsLocked == true)
            {
                PopupPage _flp = new FeatureLockedPage();

                await PushPopupSYMEREX.PushPopupAsyncSYMEREX(_flp);

                return;
            }

            
            // The sfa flags come from the constructor; only when neither blocks does the tile
            // switch to updating and fetch scores.
            if (sfa)
            {
                if (sfaw)
                {
                    await caller.Navigation.PushAsyncSingle(new CreditScoreSecondFactorWaitingPage(), true);
                }
                else
                {
                    await caller.Navigation.PushAsyncSingle(new CreditScoreSecondFactorPage(), true);
                }
            }
            else
            {
                // entering update screen
                initialStack.IsVisible = false;
                updatingStack.IsVisible = true;
                // The updating panel stays visible until CreditScoreReturned hides it.
                updatingStack.Blink();

                await GetScores();
            }
        }

        /// <summary>
        /// Same fetch path as the initial tap, starting from the error panel.
        /// </summary>
        async Task<bool> ErrorRetryToGetScores()
        {
            errorStack.IsVisible = false;

            updatingStack.IsVisible = true;
            updatingStack.Blink();

            await GetScores();

            return true;
        }

        async Task<bool> GetScores()
        {
            CreditScoreClient csclient = new CreditScoreClient(caller);

            // Both callbacks are passed: CreditScoreReturned classifies the data, and
            // CreditScoreReturnedFinalized handles a failed status.
            await csclient.GetCreditScore(CreditScoreReturned, CreditScoreReturnedFinalized, true);

            return true;
        }

        internal void CreditScoreReturned(Api<CreditScoreResponse> message, CreditScoreResponse response)
        {
            // In DEV builds a test flag forces the no-response failure path.
            if (Config.Configuration.GetBuildConfig() == Config.Configuration.BuildConfig.DEV && States.Instance.SimulateServerError_RetrievingCreditScore)
            {
                response = null;
            }

            updatingStack.IsVisible = false;

            // Classified the same way as in the enrollment flow. No response, an error with a
            // blank Code, or an empty history shows errorStack. An error with a non-blank Code
            // shows exceptionPanel with that code.
            if (response == null || ((response.ErrorGettingData == true) && string.IsNullOrWhiteSpace(response.Code)) || (response.ErrorGettingData == false && (response.ScoreHistory == null || response.ScoreHistory.Count == 0)))
            {
                errorStack.IsVisible = true;

                // Toss the cached score data.
                SessionCache.ResetCreditScoreHistory();

                showDataStack.IsVisible = false;
            }
            else if (response.ErrorGettingData == true && !string.IsNullOrWhiteSpace(response.Code))
            {
                exceptionPanel.ErrorCode = response.Code;

                exceptionPanel.IsVisible = true;

                // Toss the cached score data.
                SessionCache.ResetCreditScoreHistory();

                showDataStack.IsVisible = false;
            }
            else
            {
                // UpdateCreditScore runs only when the score is not 4. A score of 4, or one the
                // data panel rejects, shows the score-four panel.
                if ((response.ScoreHistory[0].Score == 4) || (!showDataStack.UpdateCreditScore(response.ScoreHistory[0].Score, response.ScoreHistory[0].Date)))
                {
                    errorFourStack.IsVisible = true;

                    // Toss the cached score data.
                    SessionCache.ResetCreditScoreHistory();

                    showDataStack.IsVisible = false;
                }
                else
                {
                    showDataStack.IsVisible = true;
                }
            }
        }

        /// <summary>
        /// Acts only on failures; a successful 200 or 401 leaves the panels as CreditScoreReturned
        /// set them.
        /// </summary>
        internal void CreditScoreReturnedFinalized(Api<CreditScoreResponse> message, CreditScoreResponse response)
        {
            //
            // The back end server returns the HTTP code in unstructured StatusCode field, so we need to check that it's 200.
            // Why - a possible exception or error being thrown on the back end server.
            //
            if (!response.Success || !(response.StatusCode == 200 || response.StatusCode == 401))
            {
                updatingStack.IsVisible = false;

                errorStack.IsVisible = true;

                // Toss the cached score data.
                SessionCache.ResetCreditScoreHistory();
            }
        }
    }
}
