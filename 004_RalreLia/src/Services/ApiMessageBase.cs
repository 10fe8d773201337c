namespace RalreLia.Services
{
    using Enterprise;
    using Enterprise.Serialization;
    using Enterprise.ServiceModel;
    using Helpers;
    using Interfaces;
    using Microsoft.AppCenter.Crashes;
    using System;
    using System.Collections.Generic;
    using System.Net;
    using System.Net.Http;
    using System.Text;
    using System.Threading.Tasks;
    using Xamarin.Forms;

    /// <summary>
    /// Represents base class for an HttpMessage
    /// </summary>
    /// <typeparam name="TResponse">Response Type in which the pulled response will deserialize into. Response type must implement <see cref="IAck"/></typeparam>
    /// <typeparam name="TAnomaly">Response Type where 'TAnomaly' extends 'TResponse' as well as <see cref="Enterprise.ServiceModel.IAck"/> and has a public default constructor</typeparam>
    public abstract class ApiMessageBase<TResponse, TAnomaly>
        where TAnomaly : TResponse, IAck, new()
    {
        /// <summary>
        /// Constructor for <see cref="ApiMessageBase{TResponse, TAnomaly}"/>
        /// </summary>
        protected ApiMessageBase()
        {
        }

        /// <summary>
        /// Defines the action to execute right before the request is sent.
        /// </summary>
        protected abstract bool OnBeforeSend();

        /// <summary>
        /// Defines the action to execute when a request completes after its scope was changed.
        /// </summary>
        protected abstract void OnDroppedResponse(TResponse response);

        /// <summary>
        /// Defines the action to execute when an exception is thrown by the request.
        /// </summary>
        protected abstract TResponse OnRequestError(Exception ex);

        /// <summary>
        /// Defines the action to execute when a request is blocked.
        /// </summary>
        protected abstract void OnRequestBlocked(TResponse response);

        /// <summary>
        /// Defines the action to execute when a response is returned.
        /// </summary>
        protected abstract Task ProcessResponse(HttpStatusCode statusCode, TResponse response, Exception ex);

        /// <summary>
        /// Gets or set the caller of this message which can implement <see cref="IApiSuccess{TResponse}"/> and <see cref="IApiFinalize{TResponse}"/>
        /// </summary>
        public Page Caller { get; set; }

        /// <summary>
        /// Gets or set the method of the request which is commonly GET, POST, PUT, or DELETE
        /// </summary>
        public HttpMethod Method { get; set; }

        /// <summary>
        /// Gets or set the location of the web request
        /// </summary>
        public Uri Location { get; set; }

        /// <summary>
        /// Gets or set the alternate base endpoint for the application
        /// </summary>
        public Uri BaseUri { get; set; }

        /// <summary>
        /// Gets or set the timeout for the web request
        /// </summary>
        public TimeSpan? Timeout { get; set; }

        /// <summary>
        /// When 'True' will prevent consumer from calling Call until the request completes and a value is pulled. 
        /// Note background requests do not use the isBlocking flag.
        /// </summary>
        public bool IsBlocking { get; set; }

        /// <summary>
        /// When 'True indicates the service methods should be raised in a background thread as oppposed to the main thread which is the default.
        /// </summary>
        public bool IsBackgroundRequest { get; set; }

        /// <summary>
        /// Gets or sets the display message to show while sending or receiving the request
        /// </summary>
        public string LoadingMessage { get; set; }

        /// <summary>
        /// Gets or sets a flag indicating the loading page should be displayed while sending or receiving the result
        /// </summary>
        public bool ShowLoading { get; set; } = true;

        /// <summary>
        /// Gets or sets the image deserializer handlers.
        /// </summary>
        /// <value>
        /// The image deserializers handlers.
        /// </value>
        public List<IImageDeserializerHandler> ImageDeserializersHandlers { get; set; }

        /// <summary>
        /// Add an image desiralzer.
        /// </summary>
        /// <param name="handler">A serializer that handles image types.</param>
        public void AddImageDesiralzer(IImageDeserializerHandler handler)
        {
            if (this.ImageDeserializersHandlers == null)
            {
                this.ImageDeserializersHandlers = new List<IImageDeserializerHandler>();
            }

            this.ImageDeserializersHandlers.Add(handler);
        }

        /// <summary>
        /// The arguments to be sent as the JSON body of the request, set before calling <see cref="Call"/>.
        /// Additional arguments can be added with <see cref="Add{TValue}(string, TValue)"/>.
        /// </summary>
        public Dictionary<string, object> Arguments { get; private set; } = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Adds an argument to the request, call this before <see cref="Call"/>.
        /// </summary>
        /// <typeparam name="TValue">Value type in which 'value' is assignable from.</typeparam>
        /// <param name="name">The name of the element.</param>
        /// <param name="value">A value of type 'TValue'</param>
        internal void Add<TValue>(string name, TValue value)
        {
            // Null arguments are left out of the body entirely, so the service sees them as absent
            // rather than as JSON null.
            if (value == null)
            {
                // ignore these null values because we consider them default and not needed.
                return;
            }

            // serialize so we can use default serialization options.
            object jsonValue = Serializer.JsonObject(value, new JsonSerializationOptions() { AssignableFrom = typeof(TValue) });

            // Dictionary.Add throws on a duplicate name, and names compare case-insensitively, so
            // "Id" and "id" collide.
            this.Arguments.Add(name, jsonValue);
        }

        /// <summary>
        /// Send the JSON request to the web API.
        /// This will block all calls to Call if <see cref="IsBlocking"/> is set to true.
        /// </summary>
        public async Task Call()
        {
            // OnBeforeSend has already run the fault callback when it returns false, so returning
            // silently here reports nothing twice.
            if (!this.OnBeforeSend())
            {
                return;
            }

            var ticket = default(Guid?);
            var loader = false;
            if (!this.IsBackgroundRequest)
            {
                // Only foreground requests take a ticket; background requests never block and are
                // never dropped.
                ticket = this.GetTicket();
                if (ticket == null)
                {
                    // A null ticket means another blocking request holds the claim;
                    // OnRequestBlocked has already been raised inside GetTicket.
                    return;
                }

                loader = this.InitLoader();
        
                // force the threading context to sleep for a short time.  This is recommended for
                // async UI so an infinite while loop does not hang the system app.
                await Task.Delay(100);
            }

            var response = default(TResponse);
            var connectError = default(Exception);
            // Stays InternalServerError when Send throws before any response, so a failure with no
            // reply is treated as a server fault.
            var statusCode = HttpStatusCode.InternalServerError;
            // Recorded with the crash report to tell send failures from failures while reading the
            // reply.
            string httpState = "On Send";
            try
            {
                using (var httpResponse = await this.Send())
                {
                    ApiCommon.CheckPersistentCookies();
                    statusCode = httpResponse.StatusCode;
                    httpState = "On Receive";
                    response = await this.GetResponse(httpResponse);
                    if (response == null)
                    {
                        // An empty or null body is turned into a NotFound anomaly, so
                        // ProcessResponse never gets a null response.
                        response = (TResponse)Responses.NotFound<TAnomaly>();
                    }
                }
            }
            catch (Exception ex)
            {
                var properties = new Dictionary<string, string>
                {
                    { "State", httpState },
                    { "Background", this.IsBackgroundRequest ? "Yes" : "No" },
                };
                Crashes.TrackError(ex, properties);
                connectError = ex;
                // The recorded error becomes the response, so callbacks always get a value and ex
                // marks it as a failure.
                response = this.OnRequestError(ex);
            }

            if (!this.IsBackgroundRequest)
            {
                // The loading page is hidden before the ticket is checked, so it closes even when
                // the response is then dropped.
                if (loader)
                {
                    // close the spinning wheel to allow the user to view the response
                    DependencyService.Get<ILoadingPageService>().HideLoadingPage();
                    loader = false;
                }

                // the response is dropped when the ticket was claimed by another request in the meantime.
                if (this.ReleaseTicket(ticket, response))
                {
                    // sync calls need to occur on the main thread since it deals with Xaml and ViewModels
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        this.ProcessResponse(
                            statusCode: statusCode, 
                            response: response, 
                            ex: connectError);
                    });
                }
            }
            // background calls don't need to deal with Xaml or ViewModels so keep background processing on the background thread.
            else
            {
                // Background responses are awaited here on the current thread, while foreground
                // ones are posted and not awaited, so Call can return before foreground callbacks
                // run.
                await this.ProcessResponse(
                    statusCode: statusCode, 
                    response: response,
                    ex: connectError);
            }
        }

        private Guid? GetTicket()
        {
            // A null ticket means a blocking request already holds the claim.
            var ticket = ApiCommon.Synchronization.GetTicket(this.IsBlocking);
            if (ticket == null)
            {
                // prevent other threads from begining a call while we are busy
                this.OnRequestBlocked(Responses.NotImplemented<TAnomaly>());
            }
            
            return ticket;
        }

        private bool ReleaseTicket(Guid? ticket, TResponse response)
        {
            // Fails when a later request has taken over the claim, which a non-blocking request
            // allows; the older response then goes to the dropped path.
            var success = ApiCommon.Synchronization.ReleaseClaim(ticket);
            if (!success)
            {
                this.OnDroppedResponse(response);
            }
            
            return success;
        }

        private bool InitLoader()
        {
            if (!this.ShowLoading)
            {
                return false;
            }

            if (string.IsNullOrWhiteSpace(this.LoadingMessage))
            {
                this.LoadingMessage = ApiResource.Loading;
            }

            LoadingPageTitle.Title = this.LoadingMessage;
            DependencyService.Get<ILoadingPageService>().ShowLoadingPage();

            return true;
        }

        private async Task<HttpResponseMessage> Send()
        {
            var request = new HttpRequestMessage();
            request.RequestUri = this.Location;
            request.Method = this.Method;
            if (this.Arguments != null && this.Arguments.Count > 0)
            {
                string requestText = Serializer.JsonContract(this.Arguments);
                request.Content = new StringContent(requestText, Encoding.UTF8, "application/json");
            }

            // A set BaseUri selects the OLB cookie container; otherwise the shared
            // ApiCommon.Cookies is used.
            CookieContainer cookieContainer = this.BaseUri == null ? ApiCommon.Cookies : ApiCommon.InitCookiesOlb();

            // send off the request
            using (var client = ApiCommon.CreateClient(this.Timeout, this.BaseUri ?? ApiCommon.BaseUri, cookieContainer))
            {
                return await client.SendAsync(request);
            }
        }

        private async Task<TResponse> GetResponse(HttpResponseMessage response)
        {
            // Only a failed status without a content type skips parsing; a successful reply
            // without one goes on with a null media type.
            if (!ResponseCode.IsSuccess((int)response.StatusCode) && response.Content.Headers.ContentType == null)
            {
                return this.InvalidContentType(response);
            }

            var mediaType = response.Content.Headers.ContentType?.MediaType;
            try
            {
                if (this.ImageDeserializersHandlers != null)
                {
                    // Handlers are tried in the order added, and the first that accepts the media
                    // type wins over JSON parsing.
                    for (int i = 0; i < this.ImageDeserializersHandlers.Count; i++)
                    {
                        var handler = this.ImageDeserializersHandlers[i];
                        if (handler.CanDeserialize(response, mediaType))
                        {
                            return await handler.GetResponseAsync<TResponse>(response);
                        }
                    }
                }

                // Matching is by prefix and case-sensitive, so "application/json; charset=utf-8"
                // passes but "Application/JSON" does not.
                if (string.IsNullOrWhiteSpace(mediaType) || !mediaType.StartsWith("application/json"))
                {
                    return this.InvalidContentType(response);
                }

                // all other requests return the response as JSON
                return Deserializer.JsonContract<TResponse>(await response.Content.ReadAsStringAsync());
            }
            catch (Exception ex)
            {
                return this.HandleDeserializeFailure(response, ex);
            }                   
        }

        private TResponse InvalidContentType(HttpResponseMessage response)
        {
            // Statuses are tested from most to least specific, because 401, 403 and 404 also fall
            // in the 400 to 499 range.
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                return (TResponse)Responses.Unauthorized<TAnomaly>();
            }
         
            if (response.StatusCode == HttpStatusCode.Forbidden)
            {
                return (TResponse)Responses.Forbidden<TAnomaly>();
            }

            if (response.StatusCode == HttpStatusCode.NotFound)
            {
                return (TResponse)Responses.NotFound<TAnomaly>();
            }
          
            if ((int)response.StatusCode >= 400 && (int)response.StatusCode < 500)
            {
                return (TResponse)Responses.BadRequest<TAnomaly>();
            }

            return (TResponse)Responses.UnhandledException<TAnomaly>();
        }

        private TResponse HandleDeserializeFailure(HttpResponseMessage message, Exception ex)
        {
            Trace.TraceError(ex);
            var exception = Responses.UnhandledException<TAnomaly>();

            // Only failed statuses copy their code and reason onto the anomaly; a success that
            // fails to parse keeps the generic unhandled values.
            if (message != null && !ResponseCode.IsSuccess((int)message.StatusCode))
            {
                exception.StatusCode = (decimal)(int)message.StatusCode;
                exception.Message = message.ReasonPhrase;
            }
            
            return (TResponse)exception;
        }
    }
}
