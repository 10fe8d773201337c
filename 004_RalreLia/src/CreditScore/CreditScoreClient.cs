/*
 * Wraps the app's credit score endpoints. Each public method builds an Api request against the
 * page given to the constructor, sets its loading and callback options, and awaits its call.
 * Success handlers first update the shared SessionCache (profiles, score response, enrollment
 * time) and then hand the result to the caller's callback. The summary call is what caches
 * CreditScoreProfile, which UnEnroll later reads and changes, so the summary call has to run
 * first.
 */
using System;
using System.Net.Http;
using System.Linq;
using System.Threading.Tasks;
using RalreLia.Services;
using Xamarin.Forms;
using Bank.Vendors.CSID.Score;
using System.Collections.Generic;
using Bank.Vendors.CSID.Enrollment;
using Bank.Online;

namespace RalreLia.CreditScore
{
    class CreditScoreClient : ApiClientBase
    {
        /// <summary>
        /// Every request is created against this page, which is passed to Api.Create as its owner.
        /// </summary>
        public CreditScoreClient(Page caller) => Caller = caller;

        /// <summary>
        /// Posts to summary and, on success, caches both profiles before the caller's callback
        /// runs, so the callback can already read them from SessionCache.
        /// </summary>
        public async Task GetCreditScoreSecuritySummary(
            ApiCallback<OnlineSummaryResponse> success,
            ApiCallback<OnlineSummaryResponse> finalize = null,
            bool showLoading = true)
        {
            Api<OnlineSummaryResponse> api = Api<OnlineSummaryResponse>
                .Create(Caller, HttpMethod.Post, "summary");

            api.ShowLoading = showLoading;
            api.OnFinalize = finalize;
            api.OnSuccess = (m, r) => {

                SessionCache.CreditScoreProfile = r.CreditScoreProfile;
                SessionCache.UserProfile = r.UserProfile;

                if (success != null)
                    success.Invoke(m, r);
            };

            await api.Call();
        }

        public async Task GetCreditScore(
            ApiCallback<CreditScoreResponse> success,
            ApiCallback<CreditScoreResponse> finalize = null,
            bool showLoading = true)
        {
            Api<CreditScoreResponse> api = Api<CreditScoreResponse>
                .Create(Caller, HttpMethod.Get, "credit_score/score");

            api.ShowLoading = showLoading;
            api.OnFinalize = finalize;
            // The whole response is cached first, and its history is then re-sorted so the newest
            // Date comes first: for example, entries dated 1, 3, 2 are stored as 3, 2, 1.
            api.OnSuccess = (m, r) => {

                SessionCache.CreditScoreResponse = r;

                // Sorting is skipped for null or single-entry history, where the order cannot
                // change.
                if (r.ScoreHistory != null && r.ScoreHistory.Count > 1)
                {
                    var c = r.ScoreHistory.OrderByDescending(o => o.Date);

                    SessionCache.CreditScoreResponse.ScoreHistory =
                        new List<Bank.Vendors.CSID.Score.CreditScore>(c);
                }

                if (success != null)
                    success.Invoke(m, r);
            };

            await api.Call();
        }

        /// <summary>
        /// Sends the request object under the key request. There is no finalize hook, and nothing
        /// is cached on success.
        /// </summary>
        public async Task AcceptCreditScoreTerms(
            ApiCallback<CreditScoreEnrollmentResponse> success,
            CreditScoreEnrollmentRequest request,
            bool showLoading = true)
        {
            Api<CreditScoreEnrollmentResponse> api = Api<CreditScoreEnrollmentResponse>
                .Create(Caller, HttpMethod.Post, "credit_score/terms");

            api.Add("request", request);

            api.ShowLoading = showLoading;
            api.OnSuccess = (m, r) => {

                if (success != null)
                    success.Invoke(m, r);
            };

            await api.Call();
        }

        public async Task ValidateSSN(
            ApiCallback<CreditScoreEnrollmentResponse> success,
            CreditScoreEnrollmentRequest request,
            ApiCallback<CreditScoreEnrollmentResponse> finalize = null,
            bool showLoading = true)
        {
            Api<CreditScoreEnrollmentResponse> api = Api<CreditScoreEnrollmentResponse>
                .Create(Caller, HttpMethod.Post, "credit_score/enroll");

            // Uses the same request shape and key as AcceptCreditScoreTerms; only the endpoint and
            // the history reset differ.
            api.Add("request", request);

            api.ShowLoading = showLoading;
            api.OnFinalize = finalize;
            api.OnSuccess = (m, r) => {

                if (success != null)
                {
                    // The score history is reset only on success with valid last four digits, and
                    // only when a success callback was supplied; the cached profile stays, as the
                    // enrollment handlers mark it enrolled.
                    if (r.Success && r.InvalidLast4Ssn == false)
                        SessionCache.ResetCreditScoreHistory();

                    success.Invoke(m, r);
                }
            };

            await api.Call();
        }

        /// <summary>
        /// Posts the nonce. When a success callback is given, the cached enrollment time is cleared
        /// before that callback is invoked.
        /// </summary>
        public async Task UnEnroll(
            ApiCallback<CreditScoreEnrollmentResponse> success,
            string nonce,
            bool showLoading = true)
        {
            Api<CreditScoreEnrollmentResponse> api = Api<CreditScoreEnrollmentResponse>
                .Create(Caller, HttpMethod.Post, "credit_score/unenroll");

            api.Add("nonce", nonce);

            api.ShowLoading = showLoading;
            api.OnSuccess = (m, r) => {

                if (success != null)
                {
                    // Requires CreditScoreProfile and its Enrollment to be non-null, as cached by
                    // GetCreditScoreSecuritySummary.
                    SessionCache.CreditScoreProfile.Enrollment.EnrollmentUtc = null;
                    success.Invoke(m, r);
                }
            };

            await api.Call();
        }
    }
}
