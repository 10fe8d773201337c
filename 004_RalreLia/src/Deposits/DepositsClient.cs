/*
 * Wraps the deposit endpoints of the remote API for a calling page. Each method builds a request
 * with Api<T>.Create, adds named parameters, sets whether the loading indicator shows, installs an
 * OnSuccess handler and then awaits Call. Several handlers update SessionCache before the caller's
 * callback runs: list and search store the response in RemoteDeposits, submitting a deposit resets
 * that cache, and the profile calls store DepositProfile. AcceptDepositTerms sends the nonce only
 * when a profile is already cached, from GetDepositProfile or an earlier acceptance. Every
 * callback may be null, and the cache is still updated.
 */
using System;
using System.Threading.Tasks;
using System.Net.Http;
using Xamarin.Forms;
using Bank.Online.Deposits;
using RalreLia.Services;

namespace RalreLia.Deposits
{
    internal class DepositsClient : ApiClientBase
    {
        /// <summary>
        /// Caller belongs to the base class, and every request built here passes it to Api.Create.
        /// </summary>
        public DepositsClient(Page caller)
        {
            this.Caller = caller;
        }

        /// <summary>
        /// Posts to the same "deposit" endpoint as search and the single-deposit calls, but adds
        /// only paging.
        /// </summary>
        public async Task ListDeposits(ApiCallback<DepositSearchResponse> success, Enterprise.ServiceModel.ResponsePaging paging = null, bool showLoading = true)
        {
            var request = Api<DepositSearchResponse>.Create(Caller, HttpMethod.Post, "deposit");
            request.Add("paging", paging);
            request.ShowLoading = showLoading;
            request.OnSuccess = (m, r) =>
            {
                // The cache is written before the callback runs, so a callback that reads
                // SessionCache already sees the new list.
                SessionCache.RemoteDeposits = r;

                // With no callback the response is still cached, so this can be used just to
                // refresh SessionCache.
                if (success == null)
                    return;

                success(m, r);
            };
            await request.Call();
        }

        /// <summary>
        /// Works like ListDeposits but also sends criteria. The result overwrites RemoteDeposits,
        /// so a filtered search replaces the cached list.
        /// </summary>
        public async Task SearchDeposits(ApiCallback<DepositSearchResponse> success, DepositSearchCriteria criteria = null, Enterprise.ServiceModel.ResponsePaging paging = null, bool showLoading = true)
        {
            var request = Api<DepositSearchResponse>.Create(Caller, HttpMethod.Post, "deposit");
            request.Add("criteria", criteria);
            request.Add("paging", paging);
            request.ShowLoading = showLoading;
            request.OnSuccess = (m, r) =>
            {
                SessionCache.RemoteDeposits = r;

                if (success == null)
                    return;

                success(m, r);
            };
            await request.Call();
        }

        /// <summary>
        /// Like GetDeposit, but adds side "both" to request the deposit's images. The result is not
        /// cached.
        /// </summary>
        public async Task GetDepositImages(ApiCallback<DepositResponse> success, string id, bool showLoading = true)
        {
            var request = Api<DepositResponse>.Create(Caller, HttpMethod.Post, "deposit");
            request.Add("id", id);
            request.Add("side", "both");
            request.ShowLoading = showLoading;
            request.OnSuccess = (m, r) =>
            {
                if (success == null)
                    return;

                success(m, r);
            };
            await request.Call();
        }

        public async Task GetDeposit(ApiCallback<DepositResponse> success, string id, bool showLoading = true)
        {
            var request = Api<DepositResponse>.Create(Caller, HttpMethod.Post, "deposit");
            request.Add("id", id);
            request.ShowLoading = showLoading;
            request.OnSuccess = (m, r) =>
            {
                if (success == null)
                    return;

                success(m, r);
            };
            await request.Call();
        }

        /// <summary>
        /// Unlike the other calls, the loading indicator is off by default here.
        /// </summary>
        public async Task CreateDeposit(ApiCallback<DepositResponse> success, DepositRequest request, bool showLoading = false)
        {
            var req = Api<DepositResponse>.Create(Caller, HttpMethod.Post, "deposit/submit");
            req.Add("request", request);
            req.ShowLoading = showLoading;
            req.OnSuccess = (m, r) =>
            {
                //When creating a new deposit the cache needs to be reset for the remote deposits so they are refreshed on next list request
                SessionCache.ResetRemoteDeposits();

                if (success == null)
                    return;

                success(m, r);
            };
            await req.Call();
        }
        /// <summary>
        /// The only GET call here. It sends no parameters and caches the returned profile for
        /// AcceptDepositTerms.
        /// </summary>
        public async Task GetDepositProfile(ApiCallback<DepositProfileResponse> response, bool showLoading = true)
        {
            var request = Api<DepositProfileResponse>.Create(Caller, HttpMethod.Get, "deposit/profile");
            request.ShowLoading = showLoading;
            request.OnSuccess = (m, r) =>
            {
                SessionCache.DepositProfile = r;

                if (response == null)
                    return;

                response(m, r);
            };
            await request.Call();
        }

        /// <summary>
        /// ShowLoading is not set here, so whatever default Api uses applies.
        /// </summary>
        public async Task AcceptDepositTerms(ApiCallback<DepositProfileResponse> success)
        {
            var request = Api<DepositProfileResponse>.Create(Caller, HttpMethod.Post, "deposit/terms/accept");
            if(SessionCache.DepositProfile != null)
            {
                request.Add("nonce", SessionCache.DepositProfile.Profile.Nonce);
            }            
            request.OnSuccess = (m, r) =>
            {
                // The returned profile replaces the cached one, so later calls read the updated
                // profile and nonce.
                SessionCache.DepositProfile = r;
                if (success == null)
                    return;

                success(m, r);
            };
            await request.Call();
        }
    }
}
