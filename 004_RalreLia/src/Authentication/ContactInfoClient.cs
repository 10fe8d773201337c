/*
 * Wraps the profile contact endpoints (email addresses, SMS phone numbers, country dialing codes)
 * and a version check as one method per request. Each method builds an ApiCore typed by its result
 * and anomaly types and bound to the Caller page. It then sets whether a loading indicator shows,
 * wires the success and bad-request callbacks, adds any named parameters and returns the Task from
 * Call. Results reach the caller only through those callbacks, because the returned Task carries
 * no value. The only state the methods share is Caller, set once in the constructor.
 */
using Bank.Online.Contacts;
using Core;
using Core.Contacts;
using Core.Contacts.vNext;
using Core.VersionInfo;
using System.Net.Http;
using System.Threading.Tasks;
using RalreLia.Services;
using Xamarin.Forms;

namespace RalreLia.Authentication
{

    /// <summary>
    /// Client for contact-profile requests; every request it issues is tied to the page given at
    /// construction.
    /// </summary>
    internal class ContactInfoClient : ApiClientBase
    {

        /// <summary>
        /// The page is optional and defaults to null; whatever is stored in Caller is passed to
        /// every ApiCore.Create below.
        /// </summary>
        public ContactInfoClient(Page caller = null)
        {
            Caller = caller;
        }

        #region EMAILS
        /// <summary>
        /// Lists the profile's email addresses; passing silent as true turns ShowLoading off, so a
        /// background refresh shows no loading indicator.
        /// </summary>
        public Task GetEmailAddresses(ApiCoreCallback<IEmailAddressCollection, EmailAddressCollectionAnomaly> success, ApiCoreFailureCallback<IEmailAddressCollection, EmailAddressCollectionAnomaly> failure = null, bool silent = false)
        {
          
            // No parameters are added, so the request is posted with only what ApiCore itself
            // supplies.
            var ApiCall = ApiCore<IEmailAddressCollection, EmailAddressCollectionAnomaly>.Create(Caller, HttpMethod.Post, "profile/email/list/", null);
            ApiCall.ShowLoading = !silent;
            ApiCall.OnBadRequest = failure;
            ApiCall.OnSuccess = success;

            return ApiCall.Call();
        }

        /// <summary>
        /// Fetches one email address; the id is sent under the key "id" and the loading indicator
        /// is always shown.
        /// </summary>
        public Task GetEmailAddress(ApiCoreCallback<IEmailAddress, EmailAddressAnomaly> success, string id, ApiCoreFailureCallback<IEmailAddress, EmailAddressAnomaly> failure = null)
        {
           

            var ApiCall = ApiCore<IEmailAddress, EmailAddressAnomaly>.Create(Caller, HttpMethod.Post, "profile/email/", null);
            ApiCall.ShowLoading = true;
            ApiCall.OnSuccess = success;
            ApiCall.OnBadRequest = failure;
            ApiCall.Add("id", id);

            return ApiCall.Call();
        }

        /// <summary>
        /// The whole creation object is added under the single key "request" rather than as
        /// separate fields.
        /// </summary>
        public Task CreateEmailAddress(ApiCoreCallback<IEmailAddress, EmailAddressAnomaly> success, EmailAddressCreation request, ApiCoreFailureCallback<IEmailAddress, EmailAddressAnomaly> failure = null)
        {
          

            var ApiCall = ApiCore<IEmailAddress, EmailAddressAnomaly>.Create(Caller, HttpMethod.Post, "profile/email/create/", null);
            ApiCall.ShowLoading = true;
            ApiCall.OnSuccess = success;
            ApiCall.OnBadRequest = failure;
            ApiCall.Add("request", request);

            return ApiCall.Call();
        }

        /// <summary>
        /// The PATCH verb is built from its name as a string; the update object goes under
        /// "request", the same key the create call uses.
        /// </summary>
        public Task UpdateEmailAddress(ApiCoreCallback<IEmailAddress, EmailAddressAnomaly> success, EmailAddressUpdate request, ApiCoreFailureCallback<IEmailAddress, EmailAddressAnomaly> failure = null)
        {
           
            var ApiCall = ApiCore<IEmailAddress, EmailAddressAnomaly>.Create(Caller, new HttpMethod("PATCH"), "/profile/email/", null);
            ApiCall.ShowLoading = true;
            ApiCall.OnSuccess = success;
            ApiCall.OnBadRequest = failure;
            ApiCall.Add("request", request);

            return ApiCall.Call();
        }

        /// <summary>
        /// Uses the same path as the single-address fetch but with DELETE, so the verb alone tells
        /// the two calls apart; the id is sent under "id".
        /// </summary>
        public Task DeleteEmailAddress(ApiCoreCallback<IEmailAddress, EmailAddressAnomaly> success, string id, ApiCoreFailureCallback<IEmailAddress, EmailAddressAnomaly> failure = null)
        {
            
            var ApiCall = ApiCore<IEmailAddress, EmailAddressAnomaly>.Create(Caller, HttpMethod.Delete, "profile/email/", null);
            ApiCall.ShowLoading = true;
            ApiCall.OnSuccess = success;
            ApiCall.OnBadRequest = failure;
            ApiCall.Add("id", id);

            return ApiCall.Call();
        }

        /// <summary>
        /// Asks the server to send the verification for the address with this id again; it takes
        /// the same id-only shape as fetch and delete.
        /// </summary>
        public Task ResendEmailAddressVerification(ApiCoreCallback<IEmailAddress, EmailAddressAnomaly> success, string id, ApiCoreFailureCallback<IEmailAddress, EmailAddressAnomaly> failure = null)
        {
            var ApiCall = ApiCore<IEmailAddress, EmailAddressAnomaly>.Create(Caller, HttpMethod.Post, "profile/email/resend/", null);
            ApiCall.ShowLoading = true;
            ApiCall.OnSuccess = success;
            ApiCall.OnBadRequest = failure;
            ApiCall.Add("id", id);

            return ApiCall.Call();
        }
        #endregion

        #region SMS NUMBERS
        /// <summary>
        /// Mirrors GetEmailAddresses for phone numbers: silent hides the loading indicator and no
        /// parameters are sent.
        /// </summary>
        public Task GetSMSNumbers(ApiCoreCallback<IPhoneNumberCollection, PhoneNumberCollectionAnomaly> success, ApiCoreFailureCallback<IPhoneNumberCollection, PhoneNumberCollectionAnomaly> failure = null, bool silent = false)
        {
            var ApiCall = ApiCore<IPhoneNumberCollection, PhoneNumberCollectionAnomaly>.Create(Caller, HttpMethod.Post, "profile/phone/list/", null);
            ApiCall.ShowLoading = !silent;
            ApiCall.OnBadRequest = failure;
            ApiCall.OnSuccess = success;

            return ApiCall.Call();
        }

        /// <summary>
        /// Sends DELETE to the phone auth path with only the id.
        /// </summary>
        public Task DisableSMSNumber(ApiCoreCallback<IPhoneNumber, PhoneNumberAnomaly> success, string id, ApiCoreFailureCallback<IPhoneNumber, PhoneNumberAnomaly> failure = null)
        {
            var ApiCall = ApiCore<IPhoneNumber, PhoneNumberAnomaly>.Create(Caller, HttpMethod.Delete, "profile/phone/auth", null);
            ApiCall.ShowLoading = true;
            ApiCall.OnSuccess = success;
            ApiCall.OnBadRequest = failure;
            ApiCall.Add("id", id);

            return ApiCall.Call();
        }

        /// <summary>
        /// Posts the id to the phone verify path; unlike VerifySMSNumber, it sends no code.
        /// </summary>
        public Task EnableSMSNumber(ApiCoreCallback<IPhoneNumber, PhoneNumberAnomaly> success, string id, ApiCoreFailureCallback<IPhoneNumber, PhoneNumberAnomaly> failure = null)
        {
            var ApiCall = ApiCore<IPhoneNumber, PhoneNumberAnomaly>.Create(Caller, HttpMethod.Post, "profile/phone/verify", null);
            ApiCall.ShowLoading = true;
            ApiCall.OnSuccess = success;
            ApiCall.OnBadRequest = failure;
            ApiCall.Add("id", id);

            return ApiCall.Call();
        }

        /// <summary>
        /// Sends both the id and the user-entered code to the phone auth path, the same path
        /// DisableSMSNumber sends DELETE to.
        /// </summary>
        public Task VerifySMSNumber(ApiCoreCallback<IPhoneNumber, PhoneNumberAnomaly> success, string id, string code, ApiCoreFailureCallback<IPhoneNumber, PhoneNumberAnomaly> failure = null)
        {
            var ApiCall = ApiCore<IPhoneNumber, PhoneNumberAnomaly>.Create(Caller, HttpMethod.Post, "profile/phone/auth", null);
            ApiCall.ShowLoading = true;
            ApiCall.OnSuccess = success;
            ApiCall.OnBadRequest = failure;
            ApiCall.Add("id", id);
            ApiCall.Add("code", code);

            return ApiCall.Call();
        }

        /// <summary>
        /// Fetches the dialing-code list; no parameters are added and the loading indicator always
        /// shows.
        /// </summary>
        public Task GetCountryDialingCodes(ApiCoreCallback<ICountryDialingCodeCollection, CountryDialingCodeCollectionAnomaly> success, ApiCoreFailureCallback<ICountryDialingCodeCollection, CountryDialingCodeCollectionAnomaly> failure = null)
        {
            var ApiCall = ApiCore<ICountryDialingCodeCollection, CountryDialingCodeCollectionAnomaly>.Create(Caller, HttpMethod.Post, "profile/phone/country_codes", null);
            ApiCall.ShowLoading = true;
            ApiCall.OnSuccess = success;
            ApiCall.OnBadRequest = failure;
            return ApiCall.Call();
        }

        /// <summary>
        /// Same pattern as CreateEmailAddress: the creation object goes under "request".
        /// </summary>
        public Task CreatePhoneNumber(ApiCoreCallback<IPhoneNumber, PhoneNumberAnomaly> success, PhoneNumberCreation request, ApiCoreFailureCallback<IPhoneNumber, PhoneNumberAnomaly> failure = null)
        {
            var ApiCall = ApiCore<IPhoneNumber, PhoneNumberAnomaly>.Create(Caller, HttpMethod.Post, "profile/phone/create/", null);
            ApiCall.ShowLoading = true;
            ApiCall.OnSuccess = success;
            ApiCall.OnBadRequest = failure;
            ApiCall.Add("request", request);

            return ApiCall.Call();
        }

        /// <summary>
        /// PATCH built from the verb string, as in UpdateEmailAddress, with the update object under
        /// "request".
        /// </summary>
        public Task UpdatePhoneNumber(ApiCoreCallback<IPhoneNumber, PhoneNumberAnomaly> success, PhoneNumberUpdate request, ApiCoreFailureCallback<IPhoneNumber, PhoneNumberAnomaly> failure = null)
        {
            var ApiCall = ApiCore<IPhoneNumber, PhoneNumberAnomaly>.Create(Caller, new HttpMethod("PATCH"), "/profile/phone/", null);
            ApiCall.ShowLoading = true;
            ApiCall.OnSuccess = success;
            ApiCall.OnBadRequest = failure;
            ApiCall.Add("request", request);

            return ApiCall.Call();
        }

        /// <summary>
        /// DELETE on the plain phone path, with the id under "id".
        /// </summary>
        public Task DeletePhoneNumber(ApiCoreCallback<IPhoneNumber, PhoneNumberAnomaly> success, string id, ApiCoreFailureCallback<IPhoneNumber, PhoneNumberAnomaly> failure = null)
        {
            var ApiCall = ApiCore<IPhoneNumber, PhoneNumberAnomaly>.Create(Caller, HttpMethod.Delete, "profile/phone/", null);
            ApiCall.ShowLoading = true;
            ApiCall.OnSuccess = success;
            ApiCall.OnBadRequest = failure;
            ApiCall.Add("id", id);

            return ApiCall.Call();
        }
        #endregion

        /// <summary>
        /// Posts the version request object under "request"; the result arrives as
        /// IVersionInformation through the success callback.
        /// </summary>
        public Task VersionCheck(ApiCoreCallback<IVersionInformation, VersionInformationAnomaly> success, CheckVersionRequest request, ApiCoreFailureCallback<IVersionInformation, VersionInformationAnomaly> failure = null)
        {
            var ApiCall = ApiCore<IVersionInformation, VersionInformationAnomaly>.Create(Caller, HttpMethod.Post, "/version/check/", null);
            ApiCall.ShowLoading = true;
            ApiCall.OnSuccess = success;
            ApiCall.OnBadRequest = failure;
            ApiCall.Add("request", request);

            return ApiCall.Call();
			
        }
    }
}
