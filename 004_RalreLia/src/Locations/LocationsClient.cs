using System.Net.Http;
using System.Threading.Tasks;
using Bank.Online.Org;
using RalreLia.Services;
using Xamarin.Forms;

namespace RalreLia.Locations
{
    /// <summary>
    /// Wraps the branch and ATM location endpoints. The search result is kept in
    /// SessionCache.Locations before the caller's success callback runs, so the page reads it
    /// from there.
    /// </summary>
    internal class LocationsClient : ApiClientBase
    {
        internal LocationsClient(Page caller)
        {
            Caller = caller;
        }

        /// <summary>
        /// Searches locations around the request's coordinates or address.
        /// </summary>
        public async Task ListLocations(ApiCallback<LocationSearchResponse> success, LocationSearchRequest request, bool showLoading = true)
        {
            var life = Api<LocationSearchResponse>.Create(Caller, HttpMethod.Post, "locations/");
            life.ShowLoading = showLoading;
            life.Add("request", request);
            life.OnSuccess = (message, response) =>
            {
                SessionCache.Locations = response;

                if (success != null)
                {
                    success(message, response);
                }
            };
            await life.Call();
        }

        /// <summary>
        /// Fetches one location, with its hours and events, by its branch number.
        /// </summary>
        public async Task GetLocationDetails(ApiCallback<LocationResponse> success, string id, bool showLoading = true)
        {
            var life = Api<LocationResponse>.Create(Caller, HttpMethod.Post, "locations/detail/");
            life.ShowLoading = showLoading;
            life.Add("id", id);
            life.OnSuccess = success;
            await life.Call();
        }
    }
}
