/*
 * Wraps the transfer endpoints. Each method builds an Api operation for the calling page with an
 * HTTP method and path, adds named parameters, sets loading and success handling, and awaits the
 * call. The schedule and history lookups write their results into SessionCache before the caller's
 * callback runs, so callbacks can read the cache. Send and cancel reset the cached transfers on
 * success. Callers may pass a null callback, and the cache updates still happen.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Bank.Online.Transfer;
using RalreLia.Services;

namespace RalreLia.Transfers
{
    internal class TransferClient : ApiClientBase
    {
        /// <summary>
        /// Caller is the page that every operation is created for.
        /// </summary>
        internal TransferClient(Xamarin.Forms.Page caller) { Caller = caller; }

        public async Task GetTransferOptions(ApiCallback<TransferSetupOptions> success, bool accounts = true, bool showLoading = true)
        {
            var op = Api<TransferSetupOptions>.Create(Caller, HttpMethod.Post, "transfer/options");
            op.Add("accounts", accounts);
            op.ShowLoading = showLoading;
            op.OnSuccess = success;
            await op.Call();
        }

        public async Task GetTransferSchedule(ApiCallback<TransferScheduleResponse> success, TransferScheduleRequest request, TransferPaging paging = null, bool showLoading = true)
        {
            var op = Api<TransferScheduleResponse>.Create(Caller, HttpMethod.Post, "transfer");
            op.Add("request", request);
            // Paging defaults to null and is added under its name as given.
            op.Add("paging", paging);
            op.ShowLoading = showLoading;
            op.OnSuccess = success;
            await op.Call();
        }

        public async Task ListScheduledTransfers(ApiCallback<TransferSearchResponse> success, TransferPaging paging = null, bool showLoading = true)
        {
            var op = Api<TransferSearchResponse>.Create(Caller, HttpMethod.Post, "transfer/scheduled");
            op.Add("paging", paging);
            op.ShowLoading = showLoading;
            op.OnSuccess = (message, response) =>
            {
                // The cache is written first, so a callback such as the page's schedule handler
                // sees the new list.
                SessionCache.TransferScheduled = response.Transfers;
                if (success != null)
                {
                    success(message, response);
                }

            };
            await op.Call();
        }

        public async Task SearchTransferHistory(
                ApiCallback<TransferSearchResponse> success
                , TransferSearchRequest criteria = null
                , TransferPaging paging = null
                , bool showLoading = true
            )
        {
            var op = Api<TransferSearchResponse>.Create(Caller, HttpMethod.Post, "transfer/history");
            op.Add("criteria", criteria);
            op.Add("paging", paging);
            op.ShowLoading = showLoading;
            op.OnSuccess = (message, response) =>
            {
                SessionCache.TransferHistory = response.Transfers;
                if (success != null)
                {
                    success(message, response);
                }

            };
            await op.Call();
        }

        /// <summary>
        /// Sending funds resets both the transfer and account caches on success, before the
        /// callback runs.
        /// </summary>
        public async Task TransferFunds(TransferSetupRequest request, ApiCallback<TransferSetupResponse> success, bool showLoading = true)
        {
            var op = Api<TransferSetupResponse>.Create(Caller, HttpMethod.Post, "transfer/send");
            op.Add("request", request);
            op.ShowLoading = showLoading;
            op.OnSuccess = (message, response) =>
            {
                SessionCache.ResetTransfers();
                SessionCache.ResetAccounts();
                if (success != null)
                {
                    success(message, response);
                }

            };
            // Marked blocking, as cancellation is; the lookups are not.
            op.IsBlocking = true;
            await op.Call();
        }

        /// <summary>
        /// Sends a PUT with only the request. No loading flag is set, the success handler does
        /// nothing and no callback is accepted, so callers get no response object.
        /// </summary>
        public async Task UpdateTransfer(TransferUpdateRequest request)
        {
            var op = Api<TransferUpdateResponse>.Create(Caller, HttpMethod.Put, "transfer");
            op.Add("request", request);
            op.OnSuccess = (message, response) =>
            {
            };
            await op.Call();
        }

        public async Task CancelTransfer(TransferCancelRequest request, ApiCallback<TransferCancelResponse> success, bool showLoading = true)
        {
            // Uses DELETE on the same path that GetTransferSchedule posts to and UpdateTransfer
            // puts to.
            var op = Api<TransferCancelResponse>.Create(Caller, HttpMethod.Delete, "transfer");
            op.Add("request", request);
            op.ShowLoading = showLoading;
            op.OnSuccess = (message, response) =>
            {
                // Cached transfers are reset before the callback runs, as after sending funds.
                SessionCache.ResetTransfers();
                if (success != null)
                {
                    success(message, response);
                }
            };
            op.IsBlocking = true;
            await op.Call();
        }

    }
}
