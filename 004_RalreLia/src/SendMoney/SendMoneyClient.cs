/*
 * Wraps three person-to-person recipient requests, each a POST to its own relative path built
 * through ApiCore with the Caller page. Each method sets up one call object, attaches the
 * callbacks and returns the Task from Call, and nothing is kept between calls.
 */
using System.Net.Http;
using System.Threading.Tasks;
using Core.Consumer.P2P.Recipients;
using RalreLia.Helpers;
using RalreLia.Services;
using Xamarin.Forms;

namespace RalreLia.SendMoney
{
    internal class SendMoneyClient : ApiClientBase
    {
        #region Constructors
        /// <summary>
        /// Caller may be null, which is the default, and it is passed unchanged to every
        /// ApiCore.Create call below.
        /// </summary>
        public SendMoneyClient(Page caller = null) => Caller = caller;
        #endregion

        #region Recent Recipients
        public Task GetRecentRecipients(ApiCoreCallback<IRecipientPage, RecipientPageAnomaly> success, ApiCoreFailureCallback<IRecipientPage, RecipientPageAnomaly> failure = null, bool silent = false)
        {
            ApiCore<IRecipientPage, RecipientPageAnomaly> call = ApiCore<IRecipientPage, RecipientPageAnomaly>.Create(Caller, HttpMethod.Post, "p2p/recipient/recent/");
            // Passing silent as true sets ShowLoading to false; the default false leaves it true.
            call.ShowLoading = !silent;
            call.OnBadRequest = failure;
            // The same failure delegate serves both OnBadRequest and OnGeneralFailure, and it is
            // null when the caller omits it.
            call.OnGeneralFailure = failure;
            call.OnSuccess = success;
            return call.Call();
        }
        #endregion

        #region All Recipients
        public Task GetAllRecipients(ApiCoreCallback<IRecipientPage, RecipientPageAnomaly> success, ApiCoreFailureCallback<IRecipientPage, RecipientPageAnomaly> failure = null, bool silent = false)
        {
            ApiCore<IRecipientPage, RecipientPageAnomaly> call = ApiCore<IRecipientPage, RecipientPageAnomaly>.Create(Caller, HttpMethod.Post, "p2p/recipient/all/");
            call.ShowLoading = !silent;
            call.OnBadRequest = failure;
            call.OnGeneralFailure = failure;
            call.OnSuccess = success;
            return call.Call();
        }
        #endregion

        #region Create Recipient
        public Task CreateRecipient(ApiCoreCallback<IRecipient, RecipientAnomaly> success, RecipientCreation request, ApiCoreFailureCallback<IRecipient, RecipientAnomaly> failure = null, bool silent = false)
        {
            ApiCore<IRecipient, RecipientAnomaly> call = ApiCore<IRecipient, RecipientAnomaly>.Create(Caller, HttpMethod.Post, "p2p/recipient/create/");
            call.ShowLoading = !silent;
            // Only OnBadRequest receives failure here; OnGeneralFailure is not assigned, unlike in
            // the two list requests.
            call.OnBadRequest = failure;
            call.OnSuccess = success;
            // The recipient details travel under the key "request", added before Call is made.
            call.Add("request", request);
            return call.Call();
        }
        #endregion
    }
}
