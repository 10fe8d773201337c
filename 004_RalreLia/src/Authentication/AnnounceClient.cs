/*
 * Requests the current announcements from the announce/notice/current endpoint with a POST,
 * sending the device platform and the two-letter language of the current culture, and hands the
 * outcome to the given success or bad-request callback.
 */
using Core.Consumer.Announce.Notice;
using System.Globalization;
using System.Net.Http;
using System.Threading.Tasks;
using RalreLia.Services;
using Xamarin.Forms;

namespace RalreLia.Authentication
{
    class AnnounceClient : ApiClientBase
    {
        #region Construction

        public AnnounceClient(Page caller = null)
        {
            Caller = caller;
        }

        #endregion

        #region Public Methods

        public Task GetAnnouncements(ApiCoreCallback<IPlatformNoticePage, PlatformNoticePageAnomaly> success, ApiCoreFailureCallback<IPlatformNoticePage, PlatformNoticePageAnomaly> failure = null, bool silent = false)
        {
            ApiCore<IPlatformNoticePage, PlatformNoticePageAnomaly> api = ApiCore<IPlatformNoticePage, PlatformNoticePageAnomaly>.Create(Caller, HttpMethod.Post, "announce/notice/current");
            // With silent set to true, no loading indicator is requested.
            api.ShowLoading = !silent;

            api.OnBadRequest = failure;
            api.OnSuccess = success;

            // Any runtime platform other than iOS is reported as Android.
            api.Add<NoticePlatform>("platform", Device.RuntimePlatform == Device.iOS ? NoticePlatform.iOS : NoticePlatform.Android);
            api.Add<string>("culture", CultureInfo.CurrentCulture.TwoLetterISOLanguageName);

            return api.Call();
        }

        #endregion
    }
}
