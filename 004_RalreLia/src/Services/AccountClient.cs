/*
 * Wraps the account endpoints. Each method builds a request with Api<T>.Create for the page in
 * Caller, sets its options and callbacks, and awaits Call. Summary responses are written into
 * SessionCache before the caller's success callback runs, so that callback can already read the
 * fresh accounts from the cache. Transaction searches either pass the result to the caller's
 * callback or, by default, open an activity page for the matching cached account.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Bank.Online;
using Bank.Online.Accounts;
using RalreLia.Helpers;
using RalreLia.Transactions;
using Xamarin.Forms;

namespace RalreLia.Services
{
    class AccountClient : ApiClientBase
    {
        internal AccountClient( Page caller )
        {
            Caller = caller;
        }

        /// <summary>
        /// The flag is not stored, so whether a loading indicator shows is decided by each method's
        /// own showLoading argument.
        /// </summary>
        internal AccountClient(Page caller, bool ShowLoading )
        {
            Caller = caller;
        }

        public async Task GetSecuritySummary(
          ApiCallback<OnlineSummaryResponse> success,
          ApiCallback<OnlineSummaryResponse> finalize = null,
        bool showLoading = true)
        {
            var life = Api<OnlineSummaryResponse>.Create(Caller, HttpMethod.Post, "summary");
            life.ShowLoading = showLoading;
            life.OnFinalize = finalize;
            // Caching runs inside OnSuccess, so it happens only for a successful response and
            // always before success is invoked.
            life.OnSuccess = (message, response) =>
            {
                // Cache
                SessionCache.Accounts = response.Accounts;
                SessionCache.DebitCards = response.DebitCards;                
                SessionCache.CardManagementProfile = response.CardManagementProfile;
                SessionCache.EStatementsProfile = response.EStatementsProfile;
                SessionCache.UserProfile = response.UserProfile;
                SessionCache.CreditScoreProfile = response.CreditScoreProfile;

                if (success != null)
                {
                    success(message, response);
                }
            };
            await life.Call();
        }


        public async Task GetSummary(
        ApiCallback<AccountSummaryResponse> success,
        ApiCallback<AccountSummaryResponse> finalize = null,
        bool showLoading = true)
        {
            var life = Api<AccountSummaryResponse>.Create(Caller, HttpMethod.Get, "account");
            life.ShowLoading = showLoading;
            life.OnFinalize = finalize;
            // Only the account list is refreshed here, and the other cached profiles keep their
            // earlier values.
            life.OnSuccess = (message, response) =>
            {
                SessionCache.Accounts = response.Accounts;

                if (success != null)
                {
                    success(message, response);
                }
            };
            await life.Call();
        }

        public async Task GetAccount(int id, ApiCallback<AccountResponse> success)
        {
            var life = Api<AccountResponse>.Create(Caller, HttpMethod.Post, "account");
            life.Add("id", id);
            // Nothing is cached, and no finalize callback or loading option is set, so this
            // request uses whatever Api<T> defaults to.
            life.OnSuccess = success;
            await life.Call();
        }

        public async Task SearchTransactions(int id, ApiCallback<TransactionSearchResponse> success, TransactionSearchCriteria criteria = null, bool showLoading = true)
        {
            var request = Api<TransactionSearchResponse>.Create(Caller, HttpMethod.Post, "account/activity");
            request.Add("id", id);
            request.Add("criteria", criteria);
            request.ShowLoading = showLoading;
            // The caller's callback is used only for an AccountActivityPage caller. From any other
            // page the success argument is ignored and ProcessTransactions handles the result.
            if (success != null && Caller is AccountActivityPage)
            {
                request.OnSuccess = success;
            }
            else
            {
                request.OnSuccess = ProcessTransactions;
            }
            await request.Call();
        }

        /// <summary>
        /// Matches response.Account.Reference against SessionCache.Accounts, so one of the summary
        /// calls must have filled the cache first. On a match it pushes a new activity page
        /// preloaded with the cached account and the search result. Without one, an
        /// AccountOverviewPage caller reloads its summary and any other caller gets no reaction.
        /// </summary>
        private async void ProcessTransactions(Api<TransactionSearchResponse> message, TransactionSearchResponse response)
        {
            if (SessionCache.Accounts != null && SessionCache.Accounts.Exists(a => a.Reference == response.Account.Reference))
            {
                var page = new AccountActivityPage(response.Account.Reference);
                page.ViewModel.Account = SessionCache.Accounts.Find(a => a.Reference == response.Account.Reference);
                page.ViewModel.Transactions = response;
                await Caller.Navigation.PushAsyncSingle(page);
            }
            else if (Caller is AccountOverviewPage)
            {
                await (Caller as AccountOverviewPage).LoadAccountSummary();
            }
        }
    }
}
