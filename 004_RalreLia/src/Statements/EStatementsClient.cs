/*
 * Wraps the eStatements endpoints in async methods. Each one creates an Api<T> request bound to
 * the page given at construction, with an HTTP method and a relative path, adds any parameters,
 * sets ShowLoading and the success callback, and awaits Call. Results reach the caller only
 * through the callbacks, because the returned Task carries no value. The enrollment-status and
 * profile requests both copy the response's EStatementsProfile into SessionCache before calling
 * the caller's callback, so that shared value holds whichever of the two succeeded last. Only the
 * enrollment-status request also takes a finalize callback.
 */
using Bank.Online;
using Bank.Online.Accounts.Statements;
using System;
using System.Threading.Tasks;
using RalreLia.Services;
using Xamarin.Forms;
using static RalreLia.Services.ApiClientBase;

namespace RalreLia.Statements
{
    internal class EStatementsClient : ApiClientBase
    {
        /// <summary>
        /// Keeps the page so every request built here is created with it as Caller.
        /// </summary>
        internal EStatementsClient(Page caller) : base()
        {
            this.Caller = caller;
        }

        /// <summary>
        /// Gets the online status and eStatements enrollment status
        /// </summary>
        /// <param name="success">The success callback</param>
        /// <param name="finalize">The finalizing callback</param>
        /// <param name="showLoading">Indicator to show loading</param>
        /// <returns>Async task</returns>
        public async Task GetEStatementsEnrollmentStatus(ApiCallback<OnlineSummaryResponse> success, ApiCallback<OnlineSummaryResponse> finalize = null, bool showLoading = true)
        {
            var api = Api<OnlineSummaryResponse>.Create(this.Caller, System.Net.Http.HttpMethod.Post, "summary");
            api.ShowLoading = showLoading;
            api.OnFinalize = finalize;
            // Wraps the caller's callback so the cache is written first; success may be null, and
            // then only the cache is updated.
            api.OnSuccess = (anApi, aResponse) =>
            {
                SessionCache.EStatementsProfile = aResponse.EStatementsProfile;
                success?.Invoke(anApi, aResponse);
            };
            await api.Call();
        }

        /// <summary>
        /// Gets the eStatements  profile
        /// </summary>
        /// <param name="success">The success callback</param>
        /// <param name="showLoading">Indicator to show loading</param>
        /// <returns>Async task</returns>
        public async Task GetEStatementsSummary(ApiCallback<EStatementSummaryResponse> success, bool showLoading = true)
        {
            var api = Api<EStatementSummaryResponse>.Create(this.Caller, System.Net.Http.HttpMethod.Post, "account/estatement/profile");
            api.ShowLoading = showLoading;
            api.OnSuccess = (anApi, aResponse) =>
            {
                // Same cache update as the enrollment-status call, so a later success of either
                // call overwrites the value the other stored.
                SessionCache.EStatementsProfile = aResponse.EStatementsProfile;
                success?.Invoke(anApi, aResponse);
            };
            await api.Call();
        }

        /// <summary>
        /// Gets the list of eStatements of a specific account
        /// </summary>
        /// <param name="success">THe success callback</param>
        /// <param name="id">The account id</param>
        /// <param name="showLoading">Indicator to show loading</param>
        /// <returns>Async task</returns>
        public async Task GetAccountEStatements(ApiCallback<EStatementSearchResponse> success, int id, bool showLoading = true)
        {
            var api = Api<EStatementSearchResponse>.Create(this.Caller, System.Net.Http.HttpMethod.Post, "account/estatement");
            // The account id is sent under the key "account" with no range check here.
            api.Add("account", id);
            api.ShowLoading = showLoading;
            api.OnSuccess = success;
            await api.Call();
        }

        /// <summary>
        /// Sends the whole enrollment request as a single "request" parameter and hands the
        /// response straight to success without caching anything.
        /// </summary>
        public async Task HandleEnrollment(ApiCallback<PaperlessEnrollmentResponse> success, PaperlessEnrollmentRequest request, bool showLoading = true)
        {
            var api = Api<PaperlessEnrollmentResponse>.Create(this.Caller, System.Net.Http.HttpMethod.Post, "account/estatement/enroll");
            api.Add("request", request);
            api.ShowLoading = showLoading;

            api.OnSuccess = success;
            await api.Call();
        }

        public async Task UpdateAccountEStatementType(ApiCallback<EStatementUpdateResponse> success, EStatementUpdateRequest request, bool showLoading = true)
        {
            // Uses PUT on the same path that GetAccountEStatements posts to, so the HTTP method is
            // what tells the two requests apart.
            var api = Api<EStatementUpdateResponse>.Create(this.Caller, System.Net.Http.HttpMethod.Put, "account/estatement");
            api.Add("request", request);
            api.ShowLoading = showLoading;

            api.OnSuccess = success;
            await api.Call();
        }

        public async Task GetStatement(ApiCallback<EStatementResponse> success, int account, string statement, bool download = false, bool showLoading = true)
        {
            var api = Api<EStatementResponse>.Create(this.Caller, System.Net.Http.HttpMethod.Post, "account/estatement/view");
            api.Add("account", account);
            api.Add("statement", statement);
            // download defaults to false and travels as a flag next to the account and statement
            // identifiers; the response goes to success unchanged.
            api.Add("download", download);
            api.ShowLoading = showLoading;

            api.OnSuccess = success;
            await api.Call();
        }
    }
}
