/*
 * Holds the process-wide HTTP state shared by all API calls (base address, cookie jar, user agent,
 * timeout and authentication flag) and the standard response handlers that turn failures into
 * queued alerts. Static initializers run in declaration order, so BaseUri is set before
 * InitCookies reads HostUri, and moving Cookies above BaseUri would leave BaseUri null there.
 * CreateClient builds clients over the shared jar, and CheckPersistentCookies copies the did and
 * sid cookies into Settings so InitCookies can restore them when the jar is rebuilt. Each handler
 * has an overload for Api<T> and one for ApiCore<T, TAnomaly>, and passes the response to an error
 * interface the caller page implements, preferring the specific one over IApiGeneralError.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Enterprise;
using Enterprise.ServiceModel;
using Plugin.Media.Abstractions;
using RalreLia.Authentication;
using RalreLia.Config;
using RalreLia.CustomRenderers;
using RalreLia.Helpers;
using Xamarin.Forms;
using static RalreLia.Config.Configuration;

namespace RalreLia.Services
{
	static class ApiCommon
	{
		internal static ApiSyncContext Synchronization { get; private set; } = new ApiSyncContext();

		internal static Uri BaseUri { get; private set; } = InitBaseUri();

		private static Uri _hostUri;

		private static Uri HostUri
		{
			get
			{
				if (_hostUri == null)
				{
					// Built lazily from BaseUri's scheme and host plus a trailing slash, dropping
					// any port and path. Cookies are stored and read against this root.
					_hostUri = new Uri($"{BaseUri.Scheme}://{BaseUri.Host}/");
				}
				return _hostUri;
			}
		}

		internal static CookieContainer Cookies { get; private set; } = InitCookies();

		internal static string UserAgent { get; private set; } = InitUserAgent();

		internal static TimeSpan DefaultTimeout { get; private set; } = TimeSpan.FromSeconds(60);

		private static bool _authenticated = false;

		internal static bool Authenticated
		{
			get { return _authenticated; }
			set
			{
				// Becoming authenticated clears the stored SID. Because CheckPersistentCookies
				// skips sid while authenticated, an authenticated session id is not written to
				// Settings.
				if (value)
				{
					Settings.SID = string.Empty;
				}
				_authenticated = value;
			}
		}

		private static Uri InitBaseUri()
		{
			return Configuration.InitBaseUri();
		}

		private static string InitUserAgent()
		{
			var system = string.Empty;
			switch (Device.RuntimePlatform)
			{
				case Device.iOS:
					system = "VELRONIA_IOS";
					break;
				case Device.Android:
					system = "VELRONIA_Android";
					break;
				default:
					system = "Sytador";
					break;
			}
			// if unique id is empty or undefined then create a new one
			var SytadorUniqueID = Settings.SytadorUniqueID;
			// A blank ID or Guid.Empty counts as missing and is replaced by a new GUID saved to
			// Settings, so later reads get the same ID.
			if (string.IsNullOrWhiteSpace(SytadorUniqueID) || SytadorUniqueID.Equals(Guid.Empty.ToString(), StringComparison.OrdinalIgnoreCase))
			{
				SytadorUniqueID = Guid.NewGuid().ToString();
				Settings.SytadorUniqueID = SytadorUniqueID;
			}

			// Sets the userId for crash reporting
			App.SetCrashUserId(SytadorUniqueID);

			// Example result: "Mozilla/5.0 Name/1.0 VELRONIA_IOS/3.4 UUID/<guid>".
			return $"Mozilla/5.0 {Configuration.ApplicationName}/{Configuration.ApplicationVersion} {system}/3.4 UUID/{SytadorUniqueID}";
		}

		private static CookieContainer InitCookies()
		{
			var cookieJar = new CookieContainer();

			// Only non-blank stored values become cookies, so with nothing saved the jar starts
			// empty.
			if (!string.IsNullOrWhiteSpace(Settings.DID))
			{
				var did = new Cookie("did", Settings.DID);
				cookieJar.Add(HostUri, did);
			}
			if (!string.IsNullOrWhiteSpace(Settings.SID))
			{
				var sid = new Cookie("sid", Settings.SID);
				cookieJar.Add(HostUri, sid);
			}

			return cookieJar;
		}

		/// <summary>
		/// Copies the cookies held for the base host into a new jar keyed to the alternate base
		/// host, so a client aimed there sends the same cookies. The shared jar is left unchanged.
		/// </summary>
		internal static CookieContainer InitCookiesOlb()
		{
			var OLBUri = GetCookieHost(InitBaseUri());
			var OLBAlternateUri = GetCookieHost( GetAlternateBaseUri() );
			var cookieJar = new CookieContainer();
			foreach (Cookie value in ApiCommon.Cookies.GetCookies(OLBUri))
			{
				cookieJar.Add(OLBAlternateUri, value);
			}
			return cookieJar;
		}

		private static Uri GetCookieHost( Uri uri )
		{
			// A UriBuilder given only scheme and host yields the root of that host with the
			// scheme's default port, ignoring any path in the input.
			return new UriBuilder( uri.Scheme, uri.Host ).Uri;
		}

		internal static void Reset()
		{
			// SID is cleared before the jar is rebuilt, so the new jar holds at most the did
			// cookie. Replacing the container also drops any cookie the server had set.
			Authenticated = false;
			Settings.SID = string.Empty;
			SessionCache.Reset();
			Cookies = InitCookies();
		}

		internal static Page GetPage(object sender)
		{
			// Returns the sender when it is a Page, the parent page when it is a MenuItem, and
			// null otherwise.
			var caller = sender as Page;
			if (caller == null && sender is MenuItem)
			{
				caller = (sender as MenuItem).Parent as Page;
			}
			return caller;
		}

		internal static HttpClient CreateClient(TimeSpan? timeout, Uri baseUri, CookieContainer cookies)
		{
			// Each client gets its own handler but shares the container passed in, so cookies set
			// by responses land in that container.
			var handler = new HttpClientHandler() { CookieContainer = cookies };
			
			var client = new HttpClient(handler)
			{
				BaseAddress = baseUri
			};
			client.DefaultRequestHeaders.Accept.Clear();
			client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
			client.DefaultRequestHeaders.Add("User-Agent", UserAgent);
			// Uses the two-letter code of the current resource culture, for example "en".
			var language = AppResources.Culture.TwoLetterISOLanguageName;
			client.DefaultRequestHeaders.Add("Accept-Language", language);
			// A null timeout falls back to DefaultTimeout, which is 60 seconds.
			client.Timeout = timeout ?? DefaultTimeout;
			return client;
		}

		internal static void CheckPersistentCookies()
		{
			// Only cookies under HostUri are examined, and Settings is written only when a value
			// differs from the stored one.
			foreach (Cookie cookie in Cookies.GetCookies(HostUri))
			{
				if (string.Equals(cookie.Name, "did"))
				{
					if (!cookie.Value.Equals(Settings.DID))
					{
						Settings.DID = cookie.Value;
					}
				}
				else if(!Authenticated && string.Equals(cookie.Name, "sid"))
				{
					if (!cookie.Value.Equals(Settings.SID))
					{
						Settings.SID = cookie.Value;
					}
				}
			}
		}

		/// <summary>
		/// Empty handler for requests whose outcome needs no reaction.
		/// </summary>
		internal static void SilentResponse<TResponse>(Api<TResponse> message, TResponse response) where TResponse : IAck, new()
		{
		}

		internal static void OnUnauthorized<TResponse>(Api<TResponse> message, TResponse response) where TResponse : IAck, new()
		{
			// Uses the server message, or the default body when it is blank. Reset and the return
			// to login happen only in the completion, after ShowAll has displayed the alert.
			string messageString = !string.IsNullOrWhiteSpace(response.Message) ? response.Message : ApiResource.SessionExpiredBody;
			ApiAlertQueue.Enqueue(ApiResource.SessionExpiredTitle, messageString, null, () => OnUnauthorizedCompletion());
		}

		internal static Task OnUnauthorized<TResponse, TAnomaly>(ApiCore<TResponse, TAnomaly> message, TAnomaly response)
			where TAnomaly : TResponse, IAck, new()
		{
			string messageString = !string.IsNullOrWhiteSpace(response.Message) ? response.Message : ApiResource.SessionExpiredBody;
			ApiAlertQueue.Enqueue(ApiResource.SessionExpiredTitle, messageString, null, () => OnUnauthorizedCompletion());
			return Task.CompletedTask;
		}

		/// <summary>
		/// Clears all session state, opens the login screen and turns off TimeOutActive. The true
		/// it returns is not used by ApiAlertQueue.
		/// </summary>
		internal static bool OnUnauthorizedCompletion()
		{
			Reset();
			AuthenticationClient.ShowLogin();
            App.TimeOutActive = false;
			return true;
		}

		internal static void LoggedOut<TResponse>(Api<TResponse> message, TResponse response) where TResponse : IAck, new()
		{
			// Unlike OnUnauthorized, this logs out at once and queues no alert.
			Reset();
			AuthenticationClient.ShowLogin();
		}

		internal static void OnBadRequest<TResponse>(Api<TResponse> message, TResponse response) where TResponse : IAck, new()
		{
			// The alert is queued first, and then the page may react. IApiClientError is preferred
			// and IApiGeneralError is the fallback; a page implementing neither only gets the
			// alert.
			OnBadRequest<TResponse>(response);
			if (message.Caller is IApiClientError<TResponse>)
			{
				(message.Caller as IApiClientError<TResponse>).OnApiClientError(message, response);
			}
			else if (message.Caller is IApiGeneralError<TResponse>)
			{
				(message.Caller as IApiGeneralError<TResponse>).OnApiGeneralError(message, response);
			}
		}

		internal static Task OnBadRequest<TResponse, TAnomaly>(ApiCore<TResponse, TAnomaly> message, TAnomaly response)
			where TAnomaly : TResponse, IAck, new()
		{
			OnBadRequest(response);
			if (message.Caller is IApiClientError<TResponse, TAnomaly>)
			{
				(message.Caller as IApiClientError<TResponse, TAnomaly>).OnApiClientError(message, response);
			}
			else if (message.Caller is IApiGeneralError<TResponse, TAnomaly>)
			{
				(message.Caller as IApiGeneralError<TResponse, TAnomaly>).OnApiGeneralError(message, response);
			}
			return Task.CompletedTask;
		}

		private static void OnBadRequest<TResponse>(TResponse response) where TResponse : IAck, new()
		{
			// Starts from response.Message and adds, one per line, each exception message that
			// differs from it. For Message "A" with exceptions "A" and "B", the text is "A", a
			// newline, then "B". Blank text falls back to the default bad-request body.
			var fault = response.Message ?? string.Empty;

			if ((response.Exceptions != null) && (response.Exceptions.Count > 0))
			{
				foreach (var ex in response.Exceptions)
				{
					if (ex.Message != response.Message)
					{
						fault = $"{fault}\n{ex.Message}";
					}
				}
			}

			if (string.IsNullOrWhiteSpace(fault))
			{
				fault = ApiResource.BadRequestBody;
			}

			ApiAlertQueue.Enqueue(ApiResource.BadRequestTitle, fault, ApiResource.OK, null);
		}

		internal static void OnFault<TResponse>(Api<TResponse> message, TResponse response) where TResponse : IAck, new()
		{
			OnFault<TResponse>(response);
			if (message.Caller is IApiServerError<TResponse>)
			{
				(message.Caller as IApiServerError<TResponse>).OnApiServerError(message, response);
			}
			else if (message.Caller is IApiGeneralError<TResponse>)
			{
				(message.Caller as IApiGeneralError<TResponse>).OnApiGeneralError(message, response);
			}
		}

		internal static Task OnFault<TResponse, TAnomaly>(ApiCore<TResponse, TAnomaly> message, TAnomaly response)
			where TAnomaly : TResponse, IAck, new()
		{
			OnFault(response);
			if (message.Caller is IApiServerError<TResponse, TAnomaly>)
			{
				(message.Caller as IApiServerError<TResponse, TAnomaly>).OnApiServerError(message, response);
			}
			else if (message.Caller is IApiGeneralError<TResponse, TAnomaly>)
			{
				(message.Caller as IApiGeneralError<TResponse, TAnomaly>).OnApiGeneralError(message, response);
			}
			return Task.CompletedTask;
		}

		private static void OnFault<TResponse>(TResponse response) where TResponse : IAck, new()
		{
			// Same assembly as the bad-request text, but trimmed before queuing. With no Message
			// and one exception "B", the text begins with a newline that the trim removes, leaving
			// "B".
			var fault = response.Message ?? string.Empty;

			if ((response.Exceptions != null) && (response.Exceptions.Count > 0))
			{
				foreach (var ex in response.Exceptions)
				{
					if (ex.Message != response.Message)
					{
						fault = $"{fault}\n{ex.Message}";
					}
				}
			}

			if (string.IsNullOrWhiteSpace(fault))
			{
				fault = ApiResource.FaultBody;
			}

			ApiAlertQueue.Enqueue(ApiResource.FaultTitle, fault.Trim(), ApiResource.OK, null);
		}

		internal static void OnConnectionFault<TResponse>(Api<TResponse> message, TResponse response) where TResponse : IAck, new()
		{
			// Connection faults carry no server text, so the fixed connection alert is queued
			// every time.
			ApiAlertQueue.Enqueue(ApiResource.ConnectionFaultTitle, ApiResource.ConnectionFaultBody, ApiResource.OK, null);
			if (message.Caller is IApiConnectionError<TResponse>)
			{
				(message.Caller as IApiConnectionError<TResponse>).OnApiConnectionError(message, response);
			}
			else if (message.Caller is IApiGeneralError<TResponse>)
			{
				(message.Caller as IApiGeneralError<TResponse>).OnApiGeneralError(message, response);
			}
		}

		internal static Task OnConnectionFault<TResponse, TAnomaly>(ApiCore<TResponse, TAnomaly> message, TAnomaly response)
			where TAnomaly : TResponse, IAck, new()
		{
			ApiAlertQueue.Enqueue(ApiResource.ConnectionFaultTitle, ApiResource.ConnectionFaultBody, ApiResource.OK, null);

			if (message.Caller is IApiConnectionError<TResponse, TAnomaly>)
			{
				(message.Caller as IApiConnectionError<TResponse, TAnomaly>).OnApiConnectionError(message, response);
			}
			else if (message.Caller is IApiGeneralError<TResponse, TAnomaly>)
			{
				(message.Caller as IApiGeneralError<TResponse, TAnomaly>).OnApiGeneralError(message, response);
			}
			return Task.CompletedTask;
		}

		internal static void OnSystemMaintenance<TResponse>(Api<TResponse> message, TResponse response) where TResponse : IAck, new()
		{
			// Uses fixed maintenance text, and the page can still react through
			// IApiMaintenanceError or IApiGeneralError.
			ApiAlertQueue.Enqueue(ApiResource.MaintenanceTitle, ApiResource.MaintenanceBody, ApiResource.OK, null);
			if (message.Caller is IApiMaintenanceError<TResponse>)
			{
				(message.Caller as IApiMaintenanceError<TResponse>).OnApiMaintenanceError(message, response);
			}
			else if (message.Caller is IApiGeneralError<TResponse>)
			{
				(message.Caller as IApiGeneralError<TResponse>).OnApiGeneralError(message, response);
			}
		}

		internal static Task OnSystemMaintenance<TResponse, TAnomaly>(ApiCore<TResponse, TAnomaly> message, TAnomaly response)
			where TAnomaly : TResponse, IAck, new()
		{
			ApiAlertQueue.Enqueue(ApiResource.MaintenanceTitle, ApiResource.MaintenanceBody, ApiResource.OK, null);

			if (message.Caller is IApiMaintenanceError<TResponse, TAnomaly>)
			{
				(message.Caller as IApiMaintenanceError<TResponse, TAnomaly>).OnApiMaintenanceError(message, response);
			}
			else if (message.Caller is IApiGeneralError<TResponse, TAnomaly>)
			{
				(message.Caller as IApiGeneralError<TResponse, TAnomaly>).OnApiGeneralError(message, response);
			}
			return Task.CompletedTask;
		}
	}
}
