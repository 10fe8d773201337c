/*
 * Wraps four calls to the credential service for a Xamarin page. Each method builds an Api request
 * bound to the calling page with an HTTP verb and a relative path, and may attach a named
 * parameter. It then copies the loading flag and callbacks onto the request and awaits Call. The
 * page stored by the constructor is the one piece of shared state, and every request is created
 * with it. Each success callback is wrapped so that a null one is skipped.
 */
using System.Net.Http;
using System.Threading.Tasks;

using Enterprise.Security.Authentication.Credentials;

using RalreLia.Services;

using Xamarin.Forms;

namespace RalreLia.BioMetrics
{
    internal class BiometricClient : ApiClientBase
    {
        /// <summary>
        /// Stores the page on the base class so that each Api.Create call below receives it.
        /// </summary>
        internal BiometricClient(Page caller)
        {
            Caller = caller;
        }

        public async Task Enroll(ApiCallback<UserCredentialResponse> success, UserCredentialCreation credentials, ApiCallback<UserCredentialResponse> error = null, ApiCallback<UserCredentialResponse> finalize = null, bool showLoading = true)
        {
            var api = Api<UserCredentialResponse>.Create(Caller, HttpMethod.Post, "credentials/setup");
            api.Add("request", credentials);
            api.ShowLoading = showLoading;
            // Enroll is the only method here that sets OnGeneralFailure, so failures in the other
            // three calls get whatever default Api.Create leaves in place.
            api.OnGeneralFailure = error;
            api.OnFinalize = finalize;
            // The lambda guards against a null success, so callers may pass null and still get the
            // finalize callback and loading behaviour.
            api.OnSuccess = (m, r) =>
            {
                if (success != null)
                {
                    success(m, r);
                }
            };

            await api.Call();
        }

        public async Task Unenroll(ApiCallback<UserCredentialResponse> success, ApiCallback<UserCredentialResponse> finalize = null, bool showLoading = true)
        {
            var api = Api<UserCredentialResponse>.Create(Caller, HttpMethod.Delete, "credentials/remove");
            api.ShowLoading = showLoading;
            api.OnFinalize = finalize;
            api.OnSuccess = (m, r) =>
            {
                if (success != null)
                {
                    success(m, r);
                }
            };

            await api.Call();
        }

    
        public async Task Delete(ApiCallback<UserCredentialResponse> success, string biometricId, ApiCallback<UserCredentialResponse> finalize = null, bool showLoading = true)
        {
            var api = Api<UserCredentialResponse>.Create(Caller, HttpMethod.Delete, "credentials/delete");

            // The identifier is sent under the name "id", while Enroll sends its payload under
            // "request".
            api.Add("id", biometricId);

            api.ShowLoading = showLoading;
            api.OnFinalize = finalize;
            api.OnSuccess = (m, r) =>
            {
                if (success != null)
                {
                    success(m, r);
                }
            };

            await api.Call();
        }

        public async Task GetBiometricEnrollments(ApiCallback<UserCredentialSearchResponse> success, ApiCallback<UserCredentialSearchResponse> finalize = null, bool showLoading = true)
        {
            // This call lists enrollments, so it is typed to the search response rather than the
            // single-credential response used by the other three calls.
            var api = Api<UserCredentialSearchResponse>.Create(Caller, HttpMethod.Get, "credentials");

            api.ShowLoading = showLoading;
            api.OnFinalize = finalize;
            api.OnSuccess = (m, r) =>
            {
                if (success != null)
                {
                    success(m, r);
                }
            };

            await api.Call();
        }


    }
}
