namespace RalreLia.Services
{
    using Enterprise.ServiceModel;
    using System;
    using System.Net.Http;
    using Xamarin.Forms;

    /// <summary>
    /// Represents a web request message whose JSON response deserializes into (TResponse).
    /// </summary>
    /// <remarks>
    /// A call to Call will send a request and wait for the pulled result.
    /// If IsBlocking is true any consequtive calls to Call will Return 'Responses.NotImplemented{TResponse}' until the response is pulled.
    /// </remarks>
    /// <typeparam name="TResponse">Response Type in which the pulled response will deserialize into. Response type must implement <see cref="Enterprise.ServiceModel.IAck"/></typeparam>
    public class Api<TResponse> : ApiMessageBase<TResponse, TResponse>
        where TResponse : IAck, new()
    {
        /// <summary>
        /// Constructor for <see cref="Api{R}"/>
        /// </summary>
        private Api()
        {
        }

        /// <summary>
        /// Initializes an instance of an Api
        /// </summary>
        /// <param name="caller">The calling page of this <see cref="Api{R}"/></param>
        /// <param name="method">The HTTP Method type</param>
        /// <param name="action">The endpoint</param>
        /// <param name="alternateBaseUri">The endpoint of non-financial services.</param>
        /// <returns>A new instance of <see cref="Api{TResponse}"/></returns>
        internal static Api<TResponse> Create(Page caller, HttpMethod method, string action, Uri alternateBaseUri = null)
        {
            // Location falls back to ApiCommon.BaseUri, but BaseUri keeps the possibly null
            // argument; a null BaseUri makes Send use the shared cookie container.
            return new Api<TResponse>()
            {
                Caller = caller,
                Method = method,
                Location = new Uri(alternateBaseUri ?? ApiCommon.BaseUri, action),
                BaseUri = alternateBaseUri
            };
        }

        /// <summary>
        /// Gets or sets a method to process successful responses blocking synchronously.
        /// <br><br>If <see cref="OnSuccess"/> is left 'null' and <see cref="ApiMessageBase{TResponse, TAnomaly}.Caller"/> 
        /// implements <see cref="IApiSuccess{TResponse}"/> of type 'TResponse' then <see cref="IApiSuccess{TResponse}.OnApiSuccess"/> will be called.
        /// </br>
        /// <br><br>If <see cref="OnSuccess"/> is left 'null' and <see cref="ApiMessageBase{TResponse, TAnomaly}.Caller"/> does not implement 'IApiSuccess' of 'TResponse' then <see cref="OnFault"/> or <see cref="ApiCommon.OnFault"/> will be called.</br>
        /// </summary>
        internal ApiCallback<TResponse> OnSuccess { get; set; }
        internal ApiCallback<TResponse> OnGeneralFailure { get; set; }
        internal ApiCallback<TResponse> OnBadRequest { get; set; }
        internal ApiCallback<TResponse> OnFault { get; set; }
        internal ApiCallback<TResponse> OnConnectionFault { get; set; }
        internal ApiCallback<TResponse> OnSystemMaintenance { get; set; }
        internal ApiCallback<TResponse> OnForbidden { get; set; }
        internal ApiCallback<TResponse> OnBlocked { get; set; }
        internal ApiCallback<TResponse> OnDropped { get; set; }

        /// <summary>
        /// Gets or sets a method to be called after all requests have been procesed
        /// <br>
        /// <br>If 'OnFinalize' is left 'null' and 'Caller' implements 'IApiFinalize' of 'TResponse' then 'IApiFinalize.OnApiFinalize' will be called.</br>
        /// <br><br>If 'OnFinalize' is left 'null' and 'Caller' does not implement 'IApiFinalize' then no method will be called on finalization.</br>
        /// </summary>
        internal ApiCallback<TResponse> OnFinalize { get; set; }

        /// <summary>
        /// Defines the action to execute right before the request is sent.
        /// </summary>
        protected override bool OnBeforeSend()
        {
            // An explicit OnSuccess always wins over the caller page; the page's handler is bound
            // only once, because after this the delegate is no longer null.
            if (this.OnSuccess == null && this.Caller is IApiSuccess<TResponse> apiSuccess)
            {
                this.OnSuccess = new ApiCallback<TResponse>(apiSuccess.OnApiSuccess);
            }

            // Without a success handler the request is never sent: the fault path gets a
            // NotImplemented response and Call returns before any ticket or loading page is taken.
            if (this.OnSuccess == null)
            {
                (this.OnFault ?? ApiCommon.OnFault<TResponse>).Invoke(this, Responses.NotImplemented<TResponse>());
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

            if (this.Caller is IApiDropped<TResponse> dropped)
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
                return Responses.BadGateway<TResponse>(ApiResource.ConnectionFaultBody);
            }

            return Responses.UnhandledException<TResponse>(ex, ApiResource.FaultBody);
        }

        /// <summary>
        /// Defines the action to execute when a request is blocked from asynchronously.
        /// </summary>
        /// <param name="response">The previous response of the last blocked request</param>
        protected override void OnRequestBlocked(TResponse response)
        {
            // The blocked callbacks always receive a new NotImplemented response, not the response
            // passed in.
            if (this.OnBlocked != null)
            {
                this.OnBlocked.Invoke(this, Responses.NotImplemented<TResponse>());
                return;
            }

            if (this.Caller is IApiBlocked<TResponse> blocked)
            {
                blocked.OnApiBlocked(this, Responses.NotImplemented<TResponse>());
            }
        }

        /// <summary>
        /// Defines the action to execute when a response is returned.
        /// </summary>
        /// <param name="statusCode">The response status code.</param>
        /// <param name="response">The response for the request.</param>
        /// <param name="ex">If the response was created on error this value will not be null.</param>
        protected override System.Threading.Tasks.Task ProcessResponse(System.Net.HttpStatusCode statusCode, TResponse response, Exception ex)
        {
            var callBack = default(ApiCallback<TResponse>);
            // Unlike ApiCore, the route is chosen from the StatusCode in the response body, not
            // the HTTP status, and the HTTP statusCode argument goes unused. A null response would
            // throw here.
            int responseCode = ResponseCode.GetPrimaryCode(response.StatusCode);
            // Success is checked before the exception, so an error response whose body code counts
            // as success still goes to OnSuccess.
            if (ResponseCode.IsSuccess(responseCode))
            {
                callBack = this.OnSuccess;
            }
            else if (responseCode == (int)System.Net.HttpStatusCode.Unauthorized)
            {
                // Unauthorized always uses the common session handler; page callbacks, even
                // OnGeneralFailure, cannot override it.
                callBack = ApiCommon.OnUnauthorized<TResponse>;
                if (this.Caller is RalreLia.Interfaces.ILoadingSpinner)
                {
                    (this.Caller as RalreLia.Interfaces.ILoadingSpinner).StopLoading();
                }
            }
            else if (ex is System.Net.WebException)
            {
                callBack = this.OnConnectionFault ?? this.OnGeneralFailure ?? ApiCommon.OnConnectionFault<TResponse>;
            }
            else if (responseCode == (int)System.Net.HttpStatusCode.ServiceUnavailable)
            {
                callBack = this.OnSystemMaintenance ?? this.OnGeneralFailure ?? ApiCommon.OnSystemMaintenance<TResponse>;
            }
            else if (responseCode == (int)System.Net.HttpStatusCode.Forbidden && this.OnForbidden != null)
            {
                // Forbidden goes to OnForbidden only when one is set; otherwise it falls to the
                // client error branch.
                callBack = this.OnForbidden;
            }
            else if (ResponseCode.IsClientError(responseCode))
            {
                callBack = this.OnBadRequest ?? this.OnGeneralFailure ?? ApiCommon.OnBadRequest<TResponse>;
            }
            else
            {
                callBack = this.OnFault ?? this.OnGeneralFailure ?? ApiCommon.OnFault<TResponse>;
            }

            if (callBack != null)
            {
                callBack(this, response);
            }
            
            // Finalize runs after the chosen callback, and alerts are shown only after finalize.
            if (this.OnFinalize != null)
            {
                this.OnFinalize(this, response);
            }
            else if (this.Caller is IApiFinalize<TResponse> fin)
            {
                fin.OnApiFinalize(this, response);
            }

            return ApiAlertQueue.ShowAll();
        }
    }
}
