/*
 * Wraps three POST calls to the online banking API and keeps SessionCache in step with their
 * results. Each method builds an Api request bound to the calling page, sets its loading flag and
 * callbacks, and awaits Call. The caller's success callback runs only after the cache has been
 * updated. The summary call fills the card list that the manage call later searches, so
 * restrictions can only be updated for cards that a summary has already loaded.
 */
using System.Net.Http;
using System.Threading.Tasks;
using Bank.Online;
using Bank.Online.DebitCards;
using Bank.Online.Enrollment;
using RalreLia.Services;

namespace RalreLia.DebitCards
{
    internal class DebitCardClient : ApiClientBase
    {
        /// <summary>
        /// The page is stored as Caller and passed to every Api this client creates.
        /// </summary>
        public DebitCardClient(Xamarin.Forms.Page caller)
        {
            Caller = caller;
        }

        public async Task GetDebitCardAndSecuritySummary(ApiCallback<OnlineSummaryResponse> success, ApiCallback<OnlineSummaryResponse> finalize = null, bool showLoading = true)
        {
            var api = Api<OnlineSummaryResponse>.Create(Caller, HttpMethod.Post, "summary");
            api.ShowLoading = showLoading;
            api.OnFinalize = finalize;
            // The cache fields are replaced before the caller's callback runs, so the callback
            // already sees the new summary.
            api.OnSuccess = (m, r) =>
            {
                SessionCache.DebitCards = r.DebitCards;
                SessionCache.CardManagementProfile = r.CardManagementProfile;
                SessionCache.UserProfile = r.UserProfile;

                success?.Invoke(m, r);
            };
            await api.Call();
        }

        public async Task ManageDebitCard(ApiCallback<DebitCardResponse> success, DebitCardManagementRequest request, bool showLoading = true)
        {
            var api = Api<DebitCardResponse>.Create(Caller, HttpMethod.Post, "debit_card/manage");
            api.Add("request", request);
            api.ShowLoading = showLoading;
            api.OnSuccess = (m, r) =>
            {
                // The cache update sits inside this check, so it runs only when a callback was
                // given.
                if (success != null)
                {
                    // Only the first card whose Reference matches is updated, and only its
                    // Restrictions; if no card matches, the cache stays unchanged.
                    for (int index = 0; index < SessionCache.DebitCards.Count; index++)
                    {
                        if (SessionCache.DebitCards[index].Reference == r.DebitCard.Reference)
                        {
                            SessionCache.DebitCards[index].Restrictions = r.DebitCard.Restrictions;
                            break;
                        }
                    }
                    success(m, r);
                }
            };
            await api.Call();
        }

        public async Task AcceptCardManagementTerms(ApiCallback<EnrollmentResponse> success, DebitCardManagementEnrollmentRequest request, bool showLoading = true)
        {
            var api = Api<EnrollmentResponse>.Create(Caller, HttpMethod.Post, "debit_card/manage/enroll");
            api.Add("request", request);
            api.ShowLoading = showLoading;
            api.OnSuccess = (m, r) =>
            {
                if (success != null)
                {
                    // Clears the cached card data before the callback, and again only when a
                    // callback was supplied.
                    SessionCache.ResetDebitCard();
                    success(m, r);
                }
            };
            await api.Call();
        }
    }
}
