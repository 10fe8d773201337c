/*
 * Wraps a remote money-transfer API for a Xamarin.Forms app. Each public method builds an Api<T>
 * call on a relative endpoint, bound to the page passed to the constructor, and sets whether a
 * loading indicator shows. It then attaches success and finalize hooks and awaits the call.
 * Results are kept in the static SessionCache: the profile, search result, membership and current
 * send or receive transfer. The cache also holds a nonce that is written into each send, receive
 * and add-membership request and is replaced by any nonce a later response returns. Credential
 * answers all post to login/authenticate, where ProcessResponse turns the result into an alert, a
 * challenge page, or a return to the saved navigation stack followed by the send review page.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Enterprise.Security.Authentication.Challenges;
using System.Collections.Generic;
using Enterprise.Security.Authentication;
using Enterprise.Security.Authentication.Answers;
using RalreLia.WesternUnion.Views;
using RalreLia.Authentication;
using RalreLia.Authentication.ForgotPassword;
using RalreLia.Authentication.Offers;
using RalreLia.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Enterprise.Security;
using RalreLia.Helpers;

namespace RalreLia.WesternUnion
{
    /// <summary>
    /// Every call is created against Caller, the page given to the constructor, so the navigation
    /// pushes in ReviewChallenge go through that page's Navigation.
    /// </summary>
    internal class WesternUnionClient : ApiClientBase
    {
        #region constructor/initialize/mutate

        /// <summary>
        /// The caller page is stored as given, with no check here; all later calls and challenge
        /// navigation depend on it.
        /// </summary>
        internal WesternUnionClient(Page caller)
        {
            Caller = caller;
        }

        #endregion

        #region Nonce

        /// <summary>
        /// Posts to the nonce endpoint and only passes the response to the callback. Unlike the
        /// other calls, the returned nonce is not written into SessionCache here.
        /// </summary>
        public async Task GetNonce(ApiCallback<Bank.Online.WesternUnion.WesternUnionNonceResponse> success, bool showLoading = true)
        {
            var call = Api<Bank.Online.WesternUnion.WesternUnionNonceResponse>.Create(Caller, HttpMethod.Post, "western_union/nonce");
            call.ShowLoading = showLoading;
            // The hook forwards model and response unchanged; with a null success callback the
            // response is dropped.
            call.OnSuccess = (m, r) =>
            {
                success?.Invoke(m, r);
            };
            await call.Call();
        }

        #endregion

        #region Western Union Profile

        /// <summary>
        /// Posts to the profile endpoint and caches both the profile and a single current
        /// membership for later membership and transfer screens.
        /// </summary>
        public async Task ValidateConsumer(ApiCallback<Bank.Online.WesternUnion.WesternUnionProfileResponse> success, bool showLoading = true)
        {
            var call = Api<Bank.Online.WesternUnion.WesternUnionProfileResponse>.Create(Caller, HttpMethod.Post, "western_union/profile");
            call.ShowLoading = showLoading;
            call.OnSuccess = (m, r) =>
            {
                SessionCache.WUProfile = r;
                // With Memberships null or empty the cached membership is cleared, so one from an
                // earlier profile does not linger. With two memberships only index 0 is kept.
                if (r.Memberships == null || r.Memberships.Count == 0) { SessionCache.WUMembership = null; }
                else { SessionCache.WUMembership = r.Memberships[0]; }
                success?.Invoke(m, r);
            };
            // The finalize hook refreshes the nonce apart from the success hook. The ?? keeps the
            // cached nonce when the response has none, so such a response never clears it.
            call.OnFinalize = (m, r) =>
            {
                SessionCache.WUNonce = r.Nonce ?? SessionCache.WUNonce;
            };
            await call.Call();
        }

        #endregion

        #region Western Union Search/Fetch consumer

        /// <summary>
        /// A GET on the base endpoint; the result is cached as WUSearch before the callback runs,
        /// and the nonce is left alone.
        /// </summary>
        public async Task SearchConsumer(ApiCallback<Bank.Online.WesternUnion.WesternUnionSearchResponse> success, bool showLoading = true)
        {
            var call = Api<Bank.Online.WesternUnion.WesternUnionSearchResponse>.Create(Caller, HttpMethod.Get, "western_union");
            call.ShowLoading = showLoading;
            call.OnSuccess = (m, r) =>
            {
                SessionCache.WUSearch = r;
                success?.Invoke(m, r);
            };
            await call.Call();
        }

        #endregion

        #region Western Union Get Money Transfer

        /// <summary>
        /// Posts the transfer id to the same base path that SearchConsumer reads with GET; the
        /// returned transfer is not cached.
        /// </summary>
        public async Task GetTransfer(ApiCallback<Bank.Online.WesternUnion.MoneyTransferResponse> success, string id, bool showLoading = true)
        {
            var call = Api<Bank.Online.WesternUnion.MoneyTransferResponse>.Create(Caller, HttpMethod.Post, "western_union");
            call.Add("id", id);
            call.ShowLoading = showLoading;
            call.OnSuccess = (m, r) =>
            {
                success?.Invoke(m, r);
            };
            await call.Call();
        }

        #endregion

        #region Western Union send destination lookup routines

        /// <summary>
        /// Recipent destination list sub regions
        /// </summary>
        /// <param name="success"></param>
        /// <param name="id"></param>
        /// <param name="showLoading"></param>
        /// <returns></returns>
        public async Task ListSubRegions(ApiCallback<Bank.Online.WesternUnion.DestinationRegionResponse> success, string id, bool showLoading = true)
        {
            // The id is sent as the parent whose sub-regions are listed; the response type is the
            // same one ListPlaces returns.
            var call = Api<Bank.Online.WesternUnion.DestinationRegionResponse>.Create(Caller, HttpMethod.Post, "western_union/region");
            call.Add("id", id);
            call.ShowLoading = showLoading;
            call.OnSuccess = (m, r) =>
            {
                success?.Invoke(m, r);
            };
            await call.Call();
        }

        /// <summary>
        /// Recipent destination list places
        /// </summary>
        /// <param name="success"></param>
        /// <param name="id"></param>
        /// <param name="showLoading"></param>
        /// <returns></returns>
        public async Task ListPlaces(ApiCallback<Bank.Online.WesternUnion.DestinationRegionResponse> success, string id, bool showLoading = true)
        {
            // Same shape as ListSubRegions but against the places endpoint, so the id selects the
            // region whose places are returned.
            var call = Api<Bank.Online.WesternUnion.DestinationRegionResponse>.Create(Caller, HttpMethod.Post, "western_union/places");
            call.Add("id", id);
            call.ShowLoading = showLoading;
            call.OnSuccess = (m, r) =>
            {
                success?.Invoke(m, r);
            };
            await call.Call();
        }



        /// <summary>
        /// Starts or updates a send. The HTTP verb depends on whether a transfer from an earlier
        /// send call is still cached.
        /// </summary>
        public async Task SendInit(ApiCallback<Bank.Online.WesternUnion.SendMoneyTransferResponse> success,
            Bank.Online.WesternUnion.SendMoneyTransferRequest request, bool showLoading = true)
        {
            Api<Bank.Online.WesternUnion.SendMoneyTransferResponse> call;
            // Example: with nothing cached, or a cached response whose Transfer is null, this
            // POSTs to create. After a response with a Transfer has been cached, the next call
            // PUTs to the same path.
            if (SessionCache.WUSendMoneyTransfer?.Transfer == null) { call = Api<Bank.Online.WesternUnion.SendMoneyTransferResponse>.Create(Caller, HttpMethod.Post, "western_union/send"); }
            else { call = Api<Bank.Online.WesternUnion.SendMoneyTransferResponse>.Create(Caller, HttpMethod.Put, "western_union/send"); }
            // The caller's request object is changed in place: the current nonce and a fresh
            // device profile are written into it before it is serialised.
            request.Nonce = SessionCache.WUNonce;

            request.Device = WuDeviceHelper();
            // The fraud-notice flag is forced to true whatever value the caller passed in.
            request.AcceptedFraudNotice = true;

            call.Add("request", request);
            call.ShowLoading = showLoading;
            call.OnSuccess = (m, r) =>
            {
                // Caching the response here is what makes the next SendInit choose PUT, and it
                // also gives SendValidate and SendCommit the latest transfer.
                SessionCache.WUSendMoneyTransfer = r;
                success?.Invoke(m, r);
            };
            call.OnFinalize = (m, r) =>
            {
                // Only a response with Success set replaces the cached transfer in this hook, so a
                // failed attempt leaves the previous transfer, and the POST or PUT choice, as it
                // was.
                if (r != null && r.Success) SessionCache.WUSendMoneyTransfer = r;
                SessionCache.WUNonce = r.Nonce ?? SessionCache.WUNonce;
            };
            await call.Call();
        }

        /// <summary>
        /// Builds a new device profile on each call. The tag comes from Settings.SytadorUniqueID
        /// and the biometrics flags from App as they stand at that moment.
        /// </summary>
        Enterprise.Security.DeviceProfile WuDeviceHelper()
        {
            return new DeviceProfile()
            {
                Tag = Settings.SytadorUniqueID,
                Biometrics = new BiometricsAvailability()
                {
                    IsAvailable = App.IsBiometricsAvailable,
                    IsRegistered = App.IsBiometricsRegistered
                }
            };
        }
        /// <summary>
        /// Recipent destination list send validate
        /// </summary>
        /// <param name="success"></param>
        /// <param name="request"></param>
        /// <param name="showLoading"></param>
        /// <returns></returns>
        public async Task SendValidate(ApiCallback<Bank.Online.WesternUnion.SendMoneyTransferResponse> success,
            Bank.Online.WesternUnion.SendMoneyTransferRequest request, bool showLoading = true)
        {
            // Always a POST to the validate endpoint. Its response replaces the cached transfer,
            // so a following SendInit takes its PUT branch if that response holds a Transfer.
            var call = Api<Bank.Online.WesternUnion.SendMoneyTransferResponse>.Create(Caller, HttpMethod.Post, "western_union/send/validate");
            request.Nonce = SessionCache.WUNonce;

            request.Device = WuDeviceHelper();

            call.Add("request", request);
            call.ShowLoading = showLoading;
            call.OnSuccess = (m, r) =>
            {
                SessionCache.WUSendMoneyTransfer = r;
                // On success a returned nonce replaces the cached one. A null response nonce
                // keeps the cached nonce, as in OnFinalize.
                SessionCache.WUNonce = r.Nonce ?? SessionCache.WUNonce;
                success?.Invoke(m, r);
            };
            call.OnFinalize = (m, r) =>
            {
                SessionCache.WUNonce = r.Nonce ?? SessionCache.WUNonce;
            };
            await call.Call();
        }

        /// <summary>
        /// Recipent destination list send commit
        /// </summary>
        /// <param name="success"></param>
        /// <param name="request"></param>
        /// <param name="showLoading"></param>
        /// <returns></returns>
        public async Task SendCommit(ApiCallback<Bank.Online.WesternUnion.CompleteSendMoneyTransferResponse> success,
            Bank.Online.WesternUnion.MoneyTransferRequest request, bool showLoading = true)
        {
            // Commits the send with the current nonce and device profile. The commit response then
            // replaces the cached send transfer, and the finalize hook refreshes the nonce.
            var call = Api<Bank.Online.WesternUnion.CompleteSendMoneyTransferResponse>.Create(Caller, HttpMethod.Post, "western_union/send/commit");
            request.Nonce = SessionCache.WUNonce;

            request.Device = WuDeviceHelper();

            call.Add("request", request);
            call.ShowLoading = showLoading;
            call.OnSuccess = (m, r) =>
            {
                SessionCache.WUSendMoneyTransfer = r;
                success?.Invoke(m, r);
            };
            call.OnFinalize = (m, r) =>
            {
                SessionCache.WUNonce = r.Nonce ?? SessionCache.WUNonce;
            };
            await call.Call();
        }

        #endregion

        #region Western Union receive money routines

        /// <summary>
        /// Receive money validate
        /// </summary>
        /// <param name="success"></param>
        /// <param name="request"></param>
        /// <param name="showLoading"></param>
        /// <returns></returns>
        public async Task ReceiveValidate(ApiCallback<Bank.Online.WesternUnion.ReceiveMoneyTransferResponse> success,
            Bank.Online.WesternUnion.ReceiveMoneyTransferRequest request, bool showLoading = true)
        {
            // Validates a receive with PUT. Unlike the send calls, no device profile is attached,
            // only the cached nonce.
            var call = Api<Bank.Online.WesternUnion.ReceiveMoneyTransferResponse>.Create(Caller, HttpMethod.Put, "western_union/receive");
            request.Nonce = SessionCache.WUNonce;
            call.Add("request", request);
            call.ShowLoading = showLoading;
            call.OnSuccess = (m, r) =>
            {
                // The cached receive transfer is what ReceiveComplete's screens work from; it is
                // replaced again by the completion response.
                SessionCache.WUReceiveMoneyTransfer = r;
                success?.Invoke(m, r);
            };
            call.OnFinalize = (m, r) =>
            {
                SessionCache.WUNonce = r.Nonce ?? SessionCache.WUNonce;
            };
            await call.Call();
        }

        /// <summary>
        /// Receive money complete
        /// </summary>
        /// <param name="success"></param>
        /// <param name="request"></param>
        /// <param name="showLoading"></param>
        /// <returns></returns>
        public async Task ReceiveComplete(ApiCallback<Bank.Online.WesternUnion.CompleteReceiveMoneyTransferResponse> success,
            Bank.Online.WesternUnion.MoneyTransferRequest request, bool showLoading = true)
        {
            // Completes the receive with a POST to the commit endpoint. The completion response
            // overwrites the cached receive transfer, and the nonce is refreshed the same way as
            // in the send calls.
            var call = Api<Bank.Online.WesternUnion.CompleteReceiveMoneyTransferResponse>.Create(Caller, HttpMethod.Post, "western_union/receive/commit");
            request.Nonce = SessionCache.WUNonce;
            call.Add("request", request);
            call.ShowLoading = showLoading;
            call.OnSuccess = (m, r) =>
            {
                SessionCache.WUReceiveMoneyTransfer = r;
                success?.Invoke(m, r);
            };
            call.OnFinalize = (m, r) =>
            {
                SessionCache.WUNonce = r.Nonce ?? SessionCache.WUNonce;
            };
            await call.Call();
        }

        #endregion

        #region Western Union WU membership

        /// <summary>
        /// The paging argument defaults to null and is added to the call as is. The returned
        /// membership then replaces the single cached membership.
        /// </summary>
        public async Task GetMyWUMemberships(ApiCallback<Bank.Online.WesternUnion.CardMembershipResponse> success,
            Bank.Online.WesternUnion.CardMembershipRequest request, Bank.Online.WesternUnion.WesternUnionPaging paging = null,
            bool showLoading = true)
        {
            var call = Api<Bank.Online.WesternUnion.CardMembershipResponse>.Create(Caller, HttpMethod.Post, "western_union/membership");
            call.Add("request", request);
            call.Add("paging", paging);
            call.ShowLoading = showLoading;
            call.OnSuccess = (m, r) =>
            {
                SessionCache.WUMembership = r.Membership;
                success?.Invoke(m, r);
            };
            await call.Call();
        }

        /// <summary>
        /// Uses the same membership endpoint without a request body; the response reaches the
        /// callback without touching the cache.
        /// </summary>
        public async Task ListMyWUMemberships(ApiCallback<Bank.Online.WesternUnion.CardMembershipResponse> success, bool showLoading = true)
        {
            var call = Api<Bank.Online.WesternUnion.CardMembershipResponse>.Create(Caller, HttpMethod.Post, "western_union/membership");
            call.ShowLoading = showLoading;
            call.OnSuccess = (m, r) =>
            {
                success?.Invoke(m, r);
            };
            await call.Call();
        }

        /// <summary>
        /// Carries the cached nonce but has no finalize hook, so a nonce in this response is not
        /// stored.
        /// </summary>
        public async Task AddMyWUMemberships(ApiCallback<Bank.Online.WesternUnion.VerifyMembershipResponse> success,
            Bank.Online.WesternUnion.AddMembershipRequest request,
            bool showLoading = true)
        {
            var call = Api<Bank.Online.WesternUnion.VerifyMembershipResponse>.Create(Caller, HttpMethod.Post, "western_union/membership");
            request.Nonce = SessionCache.WUNonce;
            call.Add("request", request);
            call.ShowLoading = showLoading;
            call.OnSuccess = (m, r) =>
            {
                SessionCache.WUMembership = r.Membership;
                success?.Invoke(m, r);
            };
            await call.Call();
        }

        public async Task RemoveMyWUMemberships(ApiCallback<Bank.Online.WesternUnion.RemoveMembershipResponse> success,
            Bank.Online.WesternUnion.RemoveMembershipRequest request,
            bool showLoading = true)
        {
            // Uses DELETE on the membership endpoint. On success the cached membership is cleared,
            // whichever membership the request named.
            var call = Api<Bank.Online.WesternUnion.RemoveMembershipResponse>.Create(Caller, HttpMethod.Delete, "western_union/membership");
            call.Add("request", request);
            call.ShowLoading = showLoading;
            call.OnSuccess = (m, r) =>
            {
                SessionCache.WUMembership = null;
                success?.Invoke(m, r);
            };
            await call.Call();
        }
        #endregion

        #region EMV Authentication Services

        /// <summary>
        /// Ge security challange
        /// </summary>
        /// <param name="success"></param>
        /// <param name="showLoading"></param>
        /// <returns></returns>
        public async Task GetSecurityChalenge(ApiCallback<AuthenticationResponse> success, bool showLoading = true)
        {
            // Posts credentials that hold only a device profile. This call is not routed through
            // SetupMessage, so ProcessResponse does not see its result; only the success callback
            // does.
            var call = Api<AuthenticationResponse>.Create(Caller, HttpMethod.Post, "login/authenticate");

            var request = new Enterprise.Security.Authentication.AuthenticationRequest()
            {
                Device = WuDeviceHelper()
            };

            call.Add("credentials", request);
            call.ShowLoading = showLoading;

            call.OnSuccess = (m, r) =>
            {
                // The sequence is cached only when a callback was given. With a null callback
                // WUSequence keeps its old value, and the text Answer overload sends that value.
                if (success != null)
                {
                    SessionCache.WUSequence = r.Sequence;
                    success(m, r);
                }
            };

            await call.Call();
        }

        /// <summary>
        /// Answers a credentials challenge by naming the contact to send a code to. No sequence is
        /// attached here, unlike the text Answer overload.
        /// </summary>
        public async Task Send(CredentialsChallenge issued, string contact)
        {
            ChallengeAnswer request = null;
            request = new CredentialsAnswer { Type = issued.Type, Subject = contact };
            request.Id = issued.Id;

            var cred = InitAuthenicationRequest(App.IsBiometricsAvailable, App.IsBiometricsRegistered);
            cred.Answers += request;

            // Defaults apply: the loading indicator shows and the message falls back to
            // AuthResource.Authenticating.
            await Authenticate(cred);
        }
        /// <summary>
        /// The request's device profile carries only the tag; no biometrics availability is set on
        /// it, unlike WuDeviceHelper.
        /// </summary>
        AuthenticationRequest InitAuthenicationRequest(bool _IsAvailable, bool _IsRegistered)
        {
            return new AuthenticationRequest()
            {
                Device = new DeviceProfile()
                {
                    Tag = Settings.SytadorUniqueID
                }
            };
        }

        /// <summary>
        /// Sends the entered code as Verify and attaches the sequence cached by
        /// GetSecurityChalenge, so that call needs to have run with a callback first.
        /// </summary>
        public async Task Answer(CredentialsChallenge issued, string answer)
        {
            ChallengeAnswer request = null;
            request = new CredentialsAnswer { Type = issued.Type, Verify = answer };
            request.Id = issued.Id;

            AuthenticationRequest result = InitAuthenicationRequest(App.IsBiometricsAvailable, App.IsBiometricsRegistered);
            result.Answers += request;
            result.Sequence = SessionCache.WUSequence;

            await Authenticate(result, true, WesternUnionResources.SecurityChallengeMessage);
        }

        /// <summary>
        /// The answer type is fixed to "biometrics" whatever the issued challenge's type is, with
        /// the device name as subject and the accept flag as given.
        /// </summary>
        public async Task Answer(CredentialsChallenge issued, bool bAccept)
        {
            var request = InitAuthenicationRequest(App.IsBiometricsAvailable, App.IsBiometricsRegistered);

            ChallengeAnswer answer = null;
            answer = new CredentialsAnswer { Id = issued.Id, Type = "biometrics", Subject = App.UserDeviceName, Accepted = bAccept };
            request.Answers += answer;

            await Authenticate(request, true, WesternUnionResources.SecurityChallengeMessage);
        }

        /// <summary>
        /// Replies to the issued challenge with just its id, type and an accept flag; no secret
        /// value is sent.
        /// </summary>
        public async Task AnswerPassword(CredentialsChallenge issued, bool bAccept)
        {
            ChallengeAnswer request = null;
            request = new CredentialsAnswer { Type = issued.Type, Accepted = bAccept };
            request.Id = issued.Id;

            AuthenticationRequest result = InitAuthenicationRequest(App.IsBiometricsAvailable, App.IsBiometricsRegistered);
            result.Answers += request;

            await Authenticate(result, true, WesternUnionResources.SecurityChallengeMessage);

        }

        /// <summary>
        /// Every answer path above ends here. SetupMessage wires the response into ProcessResponse
        /// and makes the call blocking.
        /// </summary>
        public async Task Authenticate(AuthenticationRequest credentials, bool bShowMessage = true, string message = null)
        {
            var request = Api<AuthenticationResponse>.Create(Caller, HttpMethod.Post, "login/authenticate");

            request.Add("credentials", credentials);
            request.ShowLoading = bShowMessage;
            // A null message falls back to the authenticating text; SetupMessage repeats the same
            // fallback, so both lines leave it non-null.
            request.LoadingMessage = message ?? AuthResource.Authenticating;
            SetupMessage(request);

            await request.Call();
        }

        /// <summary>
        /// Forgot/New password challenge process
        /// </summary>
        /// <param name="new_password"></param>
        /// <returns></returns>
        public async Task ForgotPasswordReset(string new_password)
        {
            // The reset is sent as a password answer with Id 0 rather than the id of an issued
            // challenge.
            AuthenticationRequest result = InitAuthenicationRequest(App.IsBiometricsAvailable, App.IsBiometricsRegistered);

            ChallengeAnswer answer = null;
            answer = new CredentialsAnswer { Id = 0, Type = "password", Verify = new_password };
            result.Answers += answer;

            await Authenticate(result);
        }

        /// <summary>
        /// Final answer challenge process
        /// </summary>
        /// <param name="credentials"></param>
        /// <returns></returns>
        public async Task AnswerChallenge(AuthenticationRequest credentials, bool bShowMessage = true, string message = null)
        {
            // Builds, wires and sends the call the same way as Authenticate; LoginBio reaches the
            // server through this method.
            var request = Api<AuthenticationResponse>.Create(Caller, HttpMethod.Post, "login/authenticate");

            request.Add("credentials", credentials);
            request.ShowLoading = bShowMessage;
            request.LoadingMessage = message ?? AuthResource.Authenticating;
            SetupMessage(request);
            await request.Call();
        }

        #endregion

        #region Finalize, Process, Show and Challenge login

        /// <summary>
        /// Replaces any OnSuccess hook already set on the call, so ProcessResponse is the only
        /// success handler for authentication calls.
        /// </summary>
        void SetupMessage(Api<AuthenticationResponse> message)
        {
            message.LoadingMessage = message.LoadingMessage ?? AuthResource.Authenticating;
            message.OnSuccess = ProcessResponse;
            message.IsBlocking = true;
        }

        void ProcessResponse(Api<AuthenticationResponse> message, AuthenticationResponse response)
        {
            // A missing result is treated as UnknownException. A Challenge result with at least one
            // challenge goes on to the matching alert or challenge flow.
            var result = response.Result.GetValueOrDefault(AuthenticationResult.UnknownException);
            // On Authenticated the session view is restored and nothing else runs: no alert, no
            // queued messages.
            if (result == AuthenticationResult.Authenticated) { ShowAuthenticatedSession(message.Caller); return; }
            // A Challenge result with a null or empty challenge list also stays Challenge; it then
            // reaches ReviewChallenge, which returns false without navigating.
            if (result == AuthenticationResult.Challenge && response.Challenges?.Count > 0)
            {
                // they need to respond
                result = AuthenticationResult.Challenge;
            }

            AuthenticationAlert alert;
            // A registered alert for the result handles the whole response by itself; when one is
            // found, messages are not queued and no challenge is reviewed.
            if (AuthenticationAlert.Alerts.TryGetValue(result, out alert)) { alert.DisplayAlert(message, response); return; }

            // show alert if found
            ShowMessages(message, response);

            // show contact challenge
            if (result == AuthenticationResult.Challenge)
                ReviewChallenge(message, response);
        }
        void ShowMessages(Api<AuthenticationResponse> message, AuthenticationResponse response)
        {
            // A null or empty message list queues nothing.
            if (response.Messages == null || response.Messages.Count == 0) return;
            foreach (var m in response.Messages)
            {
                string title;
                // A null severity counts as Informational. Critical and Error share the error
                // title, Warning gets its own, and anything else gets the information title.
                switch (((Enterprise.Security.Authentication.MessageSeverity?)m.Severity).GetValueOrDefault(Enterprise.Security.Authentication.MessageSeverity.Informational))
                {
                    case Enterprise.Security.Authentication.MessageSeverity.Critical:
                    case Enterprise.Security.Authentication.MessageSeverity.Error:
                        title = AuthResource.ErrorMessageTitle;
                        break;
                    case Enterprise.Security.Authentication.MessageSeverity.Warning:
                        title = AuthResource.WarningMessageTitle;
                        break;
                    default:
                        title = AuthResource.InformationMessageTitle;
                        break;
                }
                // Titles and texts are put on a queue rather than shown here, so several messages
                // from one response are handled in order.
                ApiAlertQueue.Enqueue(title, m.Message);
            }
        }

        /// <summary>
        /// Returns true once a page has taken the challenge or a challenge page has been pushed,
        /// and false when nothing could handle it.
        /// </summary>
        public bool ReviewChallenge(Api<AuthenticationResponse> message, AuthenticationResponse response, INavigation _nav = null)
        {
            // capture current nav in static session cache
            if (_nav != null)
            {
                // The navigation and its modal depth are saved so ShowAuthenticatedSession can pop
                // back to them. Example: a saved count of 1 with 3 modals open later pops 2.
                SessionCache.WUNavStack = _nav;
                SessionCache.WUNavModalStackCount = _nav.ModalStack.Count;
            }

            // pop one challenge
            if (response.Challenges == null || response.Challenges.Count == 0) return false;
            // Only the first challenge is handled per response; any others wait for later
            // responses.
            var challenge = response.Challenges[0];

            // contact list, expects a choice now and code on next page, retappable
            if (challenge is Enterprise.Security.Authentication.Challenges.CredentialsChallenge credentials)
            {
                // is there a message with the required type
                var otpCode = response.Messages?.Find(o => o.Type == "otp_code");
                // A message of type otp_code marks the challenge as already sent and carries its
                // text. The challenge then goes on to the page handlers below.
                if (otpCode != null)
                {
                    credentials.Message = otpCode.Message;
                    credentials.Sent = true;
                }
                else
                {
                    // try our bank online to process
                    if (message.Caller.GetType() != typeof(WildCardChallengePage))
                    {
                        // The type check is an exact match, so only a page of exactly this type is
                        // reused; any other caller gets a new one pushed.
                        ModalNavigation nav_m = new ModalNavigation(new WildCardChallengePage(response) { IsWesternUnion = true });
                        // The modal push is unanimated on Android and animated on other platforms;
                        // the task is not awaited before returning.
                        message.Caller.Navigation.PushModalAsync(nav_m, Device.RuntimePlatform == "Android" ? false : true);//ok
                        return true;
                    }
                    // When the caller already is the wildcard page, it restarts its own challenge
                    // flow with this response, and its result is returned.
                    return ((WildCardChallengePage)message.Caller).ResetChallengeStack(response);
                }
            }

            // try this page
            IChallengeHandler handler = message.Caller as IChallengeHandler;
            // The calling page gets the first chance to handle the challenge in place before any
            // modal page is pushed.
            if (handler != null && handler.TryChallenge(message.Caller, challenge)) return true;

            // navigate to handler
            for (int i = 0; i < _challengeHandlers.Count; i++)
            {
                // Handlers are tried in list order, and the first one that accepts the challenge
                // is shown.
                var h = _challengeHandlers[i];
                if (h.TryChallenge(message.Caller, challenge))
                {
                    ((SecurityQuestionModalContentPage)(h as Page)).IsWesternUnion = true;
                    ModalNavigation nav_m = new ModalNavigation(h as Page);
                    message.Caller.Navigation.PushModalAsync(nav_m, Device.RuntimePlatform == "Android" ? false : true);//ok
                    // The used handler is replaced by its NextHandler, so the next challenge of
                    // this kind gets that instance. The list is static, so the swap affects every
                    // client.
                    _challengeHandlers[i] = h.NextHandler();
                    return true;
                }
            }

            // No page accepted the challenge.
            return false;
        }


        /// <summary>
        /// Jump to biometrics or inseart list of options
        /// </summary>
        /// <param name="principal"></param>
        /// <param name="jwtString"></param>
        /// <returns></returns>
        public async Task LoginBio(string principal, string jwtString)
        {
            // Sends the principal name and a biometrics answer whose Verify holds the token
            // string, with the device name as subject.
            var request = InitAuthenicationRequest(true, true);
            request.User = new UserCredentials { PrincipalName = principal };

            ChallengeAnswer answer = null;
            answer = new CredentialsAnswer { Type = "biometrics", Subject = App.UserDeviceName, Verify = jwtString };
            request.Answers += answer;

            await AnswerChallenge(request);
        }

        /// <summary>
        /// Declared async void so ProcessResponse can start it without awaiting; the caller cannot
        /// observe when it finishes or fails.
        /// </summary>
        async void ShowAuthenticatedSession(Page caller)
        {
            // With no navigation saved by ReviewChallenge nothing happens, and the send review
            // page is not shown.
            var nav = SessionCache.WUNavStack;
            if (nav != null)
            {
                // pop modal stack
                int iCount = SessionCache.WUNavModalStackCount;
                // The saved navigation is cleared before popping, so a later authenticated
                // response does not pop and push again.
                SessionCache.WUNavStack = null;
                // Pops unanimated modals until the stack is back at the depth saved when the
                // challenge started; at or below that depth none are popped.
                for (var i = nav.ModalStack.Count; i > iCount; i--)
                    await nav.PopModalAsync(false);
                // move to review
                await nav.PushAsyncSingle(new SendReviewAndSendPage());
            }
        }

        #endregion

        #region Utilities

        /// <summary>
        /// One shared, static list of handler pages, each flagged for this flow. ReviewChallenge
        /// tries them in this order and swaps in the next instance after each use.
        /// </summary>
        private static List<IChallengeHandler> _challengeHandlers = new List<IChallengeHandler>
        {
            new RequestCodePage { IsWesternUnion = true },
            new ListChallengeContactsPage { IsWesternUnion = true },
            new SecurityChallengeEntryPage { IsWesternUnion = true },
            new ActivateBioMetricsCSPage { IsWesternUnion = true },
            new ChangePasswordChallengeAndFeaturePage { IsWesternUnion = true },
        };

        #endregion

    }
}
