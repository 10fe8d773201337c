namespace RalreLia.Services
{
    using RalreLia.Config;
    using Enterprise.ServiceModel;
    using System;
    using System.Net.Http;
    using Xamarin.Forms;    

    /// <summary>
    /// Represents a core web request message.
    /// </summary>
    /// <typeparam name="TResponse">The type in which the pulled response will deserialize into.</typeparam>
    /// <typeparam name="TAnomaly">Response Type where 'TAnomaly' extends 'TResponse' as well as 'IAck' and has a public default constructor</typeparam>
    public class ApiCore<TResponse, TAnomaly> : ApiMessageBase<TResponse, TAnomaly>
        where TAnomaly : TResponse, IAck, new()
    {
        /// <summary>
        /// Constructor for 'ApiCore'
        /// </summary>
        protected ApiCore()
        {
        }

        /// <summary>
        /// Genarates a new instance of 'ApiCore'
        /// </summary>
        /// <param name="caller">The calling page of this 'ApiCore'</param>
        /// <param name="method">The HTTP Method type</param>
        /// <param name="action">The endpoint</param>
        /// <param name="baseUri">The base uri; if none the configured alternate base uri is used</param>
        /// <returns>A new instance of 'ApiCore'</returns>
        internal static ApiCore<TResponse, TAnomaly> Create(Page caller, HttpMethod method, string action, Uri baseUri = null)
        {
            // A missing base uri falls back to the configured alternate base, so BaseUri is never
            // null on an ApiCore and Send always builds a fresh OLB cookie container through
            // InitCookiesOlb rather than using the shared ApiCommon.Cookies.
            if (baseUri == null)
            {
                baseUri = Configuration.GetAlternateBaseUri();
            }

            // Location combines base and action by Uri rules, so an action starting with a slash
            // replaces any path on the base instead of appending to it.
            return new ApiCore<TResponse, TAnomaly>() { 
                Caller = caller, 
                Method = method, 
                Location = new Uri(baseUri, action),
                BaseUri = baseUri
            };
        }

        /// <summary>
        /// Gets or sets a method to process successful responses blocking synchronously.
        /// <br><br>If 'OnSuccess' is left 'null' and 'Caller' implements 'IApiSuccess{TResponse}' of 'TResponse' then 'IApiSuccess{TResponse}.OnApiSuccess' will be called.</br>
        /// <br><br>If 'OnSuccess' is left 'null' and 'Caller' does not implement 'IApiSuccess{TResponse}' then 'OnFault' or 'ApiCommon.OnFault' will be called.</br>
        /// </summary>
        internal ApiCoreCallback<TResponse, TAnomaly> OnSuccess { get; set; }
        internal ApiCoreFailureCallback<TResponse, TAnomaly> OnGeneralFailure { get; set; }
        internal ApiCoreFailureCallback<TResponse, TAnomaly> OnBadRequest { get; set; }
        internal ApiCoreFailureCallback<TResponse, TAnomaly> OnFault { get; set; }
        internal ApiCoreFailureCallback<TResponse, TAnomaly> OnConnectionFault { get; set; }
        internal ApiCoreFailureCallback<TResponse, TAnomaly> OnSystemMaintenance { get; set; }
        internal ApiCoreFailureCallback<TResponse, TAnomaly> OnForbidden { get; set; }
        internal ApiCoreFailureCallback<TResponse, TAnomaly> OnBlocked { get; set; }
        internal ApiCoreCallback<TResponse, TAnomaly> OnDropped { get; set; }

        /// <summary>
        /// Gets or sets a method to be called after all requests have been procesed
        /// <br>
        /// <br>If 'OnFinalize' is left 'null' and 'Caller' implements 'IApiFinalize' of 'TResponse' then 'IApiFinalize.OnApiFinalize' will be called.</br>
        /// <br><br>If 'OnFinalize' is left 'null' and 'Caller' does not implement 'IApiFinalize' then no method will be called on finalization.</br>
        /// </summary>
        internal ApiCoreCallback<TResponse, TAnomaly> OnFinalize { get; set; }

        /// <summary>
        /// Defines the action to execute right before the request is sent.
        /// </summary>
        protected override bool OnBeforeSend()
        {
            // An explicit OnSuccess always wins over the caller page; the page's handler is bound
            // only once, because after this the delegate is no longer null.
            if (this.OnSuccess == null && this.Caller is IApiSuccess<TResponse, TAnomaly> apiSuccess)
            {
                this.OnSuccess = new ApiCoreCallback<TResponse, TAnomaly>(apiSuccess.OnApiSuccess);
            }

            // Without a success handler the request is never sent: the fault path gets a
            // NotImplemented anomaly and Call returns before any ticket or loading page is taken.
            if (this.OnSuccess == null)
            {
                (this.OnFault ?? ApiCommon.OnFault<TResponse, TAnomaly>).Invoke(this, Responses.NotImplemented<TAnomaly>());
                return false;
            }

            return true;
        }

        /// <summary>
        /// Defines the action to execute when a request completes after its scope was changed.
        /// </summary>
        /// <param name="response">The web response returned from the host</param>
        protected override void OnDroppedResponse(TResponse response)
        {
            // An explicit OnDropped replaces the page's IApiDropped handler rather than running
            // alongside it.
            if (this.OnDropped != null)
            {
                this.OnDropped.Invoke(this, response);
                return;
            }

            if (this.Caller is IApiDropped<TResponse, TAnomaly> dropped)
            {
                dropped.OnApiDropped(this, response);
            }
        }

        /// <summary>
        /// Defines the action to execute when a known exception is thrown by the request or bad url is set.
        /// </summary>
        /// <param name="ex">The exception thrown during the request.</param>
        /// <returns>Returns the response on fault for the request</returns>
        protected override TResponse OnRequestError(Exception ex)
        {
            // A cancelled task is reported as a bad gateway carrying the connection text, so it
            // reads as a connectivity problem rather than a general fault.
            if (ex is System.Threading.Tasks.TaskCanceledException)
            {
                return Responses.BadGateway<TAnomaly>(ApiResource.ConnectionFaultBody);
            }

            return Responses.UnhandledException<TAnomaly>(ex, ApiResource.FaultBody);
        }

        /// <summary>
        /// Defines the action to execute when a request is blocked from asynchronously.
        /// </summary>
        /// <param name="response">The previous response of the last blocked request</param>
        protected override void OnRequestBlocked(TResponse response)
        {
            // The blocked callbacks always receive a new NotImplemented anomaly, not the response
            // passed in.
            if (this.OnBlocked != null)
            {
                this.OnBlocked.Invoke(this, Responses.NotImplemented<TAnomaly>());
                return;
            }

            if (this.Caller is IApiBlocked<TResponse, TAnomaly> blocked)
            {
                blocked.OnApiBlocked(this, Responses.NotImplemented<TAnomaly>());
            }
        }

        /// <summary>
        /// Defines the action to execute when a response is returned.
        /// </summary>
        /// <param name="statusCode">The last known response status code.</param>
        /// <param name="response">The last known response if any or a new error message.</param>
        /// <param name="ex">If the response was created on error this value will not be null.</param>
        protected override System.Threading.Tasks.Task ProcessResponse(System.Net.HttpStatusCode statusCode, TResponse response, Exception ex)
        {
            // Failure is decided by type: any TAnomaly instance, or any exception, is a failure
            // even when the HTTP status was a success.
            if (response is TAnomaly || ex != null)
            {
                ProcessFailedResponse(statusCode, response, ex);
            }
            else
            {
                this.ProcessSuccessResponse(response);
            }

            // Finalize runs after the success or failure callback on both paths, so it can rely on
            // that callback having already run.
            if (this.OnFinalize != null)
            {
                this.OnFinalize(this, response);
            }
            else if (this.Caller is IApiFinalize<TResponse, TAnomaly> fin)
            {
                fin.OnApiFinalize(this, response);
            }
            
            // Alerts queued by the callbacks above are shown only after finalize, so finalize can
            // still add to them.
            return ApiAlertQueue.ShowAll();
        }

        private void ProcessSuccessResponse(TResponse response)
        {
            this.OnSuccess(this, response);
        }

        private void ProcessFailedResponse(System.Net.HttpStatusCode statusCode, TResponse response, Exception ex)
        {
            // A non-anomaly response reaching this path (an exception with a normal body) is
            // replaced by a generic unhandled anomaly, so failure callbacks always get a TAnomaly.
            var faultResponse = response is TAnomaly arg ? arg : Responses.UnhandledException<TAnomaly>();
            ApiCoreFailureCallback<TResponse, TAnomaly> callBack = null;
            // Unauthorized is checked first and always uses the common session handler; page
            // callbacks, even OnGeneralFailure, cannot override it.
            if (statusCode == System.Net.HttpStatusCode.Unauthorized)
            {
                callBack = ApiCommon.OnUnauthorized<TResponse, TAnomaly>;
                if (this.Caller is RalreLia.Interfaces.ILoadingSpinner)
                {
                    (this.Caller as RalreLia.Interfaces.ILoadingSpinner).StopLoading();
                }
            }
            else if (ex is System.Net.WebException)
            {
                // A WebException goes to the connection path whatever status code was recorded
                // before it was thrown.
                callBack = this.OnConnectionFault ?? this.OnGeneralFailure ?? ApiCommon.OnConnectionFault<TResponse, TAnomaly>;
            }
            else if (statusCode == System.Net.HttpStatusCode.ServiceUnavailable)
            {
                callBack = this.OnSystemMaintenance ?? this.OnGeneralFailure ?? ApiCommon.OnSystemMaintenance<TResponse, TAnomaly>;
            }
            else if (statusCode == System.Net.HttpStatusCode.Forbidden && this.OnForbidden != null)
            {
                // Forbidden goes to OnForbidden only when one is set; otherwise it falls through
                // to the 4xx branch, since 403 is in range.
                callBack = this.OnForbidden;
            }
            else if ((int)statusCode >= 400 && (int)statusCode < 500)
            {
                // The range is 400 to 499; 401 and 403 are normally caught above, so this covers
                // the remaining client errors.
                callBack = this.OnBadRequest ?? this.OnGeneralFailure ?? ApiCommon.OnBadRequest<TResponse, TAnomaly>;
            }
            else
            {
                callBack = this.OnFault ?? this.OnGeneralFailure ?? ApiCommon.OnFault<TResponse, TAnomaly>;
            }

            // Every branch assigns a non-null common handler as the last fallback, so this invoke
            // is skipped only if such a handler were null.
            callBack?.Invoke(this, faultResponse);
        }
    }
}
