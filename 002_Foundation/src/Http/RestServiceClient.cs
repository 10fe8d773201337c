/*
 * Sends JSON requests over HTTP and turns JSON responses into typed objects. Each overload family
 * narrows step by step. A dictionary body is serialized and wrapped as HttpContent. Content,
 * method and address become an HttpRequestMessage whose URI comes from HttpClientSettings. The
 * message goes out on the shared HttpClient after OnBeforeSend applies headers, and the response
 * is read with GetJsonAsync after OnBeforeDeserialize. GetAsync<TResponse, TAnomaly> also names an
 * anomaly type, and AckAsync uses one type for both roles.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net.Http;

using Foundation.Serialization.Json;
using Foundation.ServiceModel;
using Foundation.Serialization;
using System.Threading.Tasks;
using System.Collections;
using System.Threading;
using System.Net;
using System.Net.Http.Headers;

namespace Foundation.Http
{
	public class RestServiceClient : IDisposable
	{
        /// <summary>
        /// Created lazily by the HttpMessageHeaders getter. OnBeforeSend reads this field directly,
        /// so sending never creates it.
        /// </summary>
        private RestMessageHeaders _headers;

        private object _syncRoot = new object();

        public RestMessageHeaders HttpMessageHeaders
        {
            get
            {
                // The second null test inside the lock stops two threads that both saw null from
                // each creating an object, which would lose settings made on the first.
                if(_headers == null)
                {
                    lock(_syncRoot)
                    {
                        if(_headers == null)
                        {
                            _headers = new RestMessageHeaders();
                        }
                    }
                }

                return _headers;
            }

            set
            {
                // Null is allowed. Headers are then skipped on send until the getter creates a
                // new, empty set.
                _headers = value;
            }
        }
		public virtual object SerializeContent(object content, Type baseType = null)
		{
            if(content == null)
            {
                return null;
            }

            JsonSerializationOptions options = new JsonSerializationOptions { AssignableFrom = baseType };
			return JsonSerializer.Serialize(content, options);
		}

		public virtual HttpContent PackageContent(object content, Type baseType = null)
		{
            if(content == null)
            {
                return null;
            }

			// Expects SerializeContent to return a string. The body is sent as UTF-8 with content
			// type application/json.
			return new StringContent(SerializeContent(content, baseType) as string, System.Text.Encoding.UTF8, "application/json");
		}

        /* ReqRes Request Operation Methods */
		public virtual HttpRequestMessage BuildRequest(string method, string address, HttpContent content = null)
		{
			// The address is resolved by HttpClientSettings. Dispose sets that property to null,
			// so building a request after disposal throws.
			return new HttpRequestMessage
			{
				Method = new HttpMethod(method),
				Content = content,
				RequestUri = HttpClientSettings.BuildAddress(address)
			};
		}

		public virtual HttpRequestMessage BuildRequest(string method, string address, IDictionary<string, object> content)
		{
			// A null dictionary gives null content, so the request is sent without a body.
			HttpContent hc = PackageContent(content);
			return BuildRequest(method, address, hc);
		}

		public virtual void AppendCookies(HttpRequestMessage message, IEnumerable<Cookie> cookies)
		{
		}

		public virtual HttpClient GetSharedClient()
		{
			return HttpClientSettings.GetSharedClient();
		}
		/*
		 * Http Client Request/Response Handling Methods 
		 */

		public Task<HttpResponseMessage> SendAsync(string method, string address, HttpContent content = null)
		{
			// These string overloads are not virtual. They route through BuildRequest and the
			// virtual SendAsync(HttpRequestMessage), so overriding those two covers them.
			HttpRequestMessage request = BuildRequest(method, address, content);
			return SendAsync(request);
		}

		public Task<HttpResponseMessage> SendAsync(string method, string address, IDictionary<string, object> content)
		{
			HttpRequestMessage request = BuildRequest(method, address, content);
			return SendAsync(request);
		}

		public virtual Task<HttpResponseMessage> SendAsync(HttpRequestMessage message)
		{
			// Each message overload follows the same order: get the client, run OnBeforeSend, then
			// send. Headers are therefore in place before the request leaves.
			HttpClient client = GetSharedClient();
			OnBeforeSend(client, message);

			return client.SendAsync(message);
		}

		public virtual Task<HttpResponseMessage> SendAsync(HttpRequestMessage message, CancellationToken cancellationToken)
		{
			HttpClient client = GetSharedClient();
			OnBeforeSend(client, message);

			return client.SendAsync(message, cancellationToken);
		}

		public virtual Task<HttpResponseMessage> SendAsync(HttpRequestMessage message, HttpCompletionOption completeOption)
		{
			HttpClient client = GetSharedClient();
			OnBeforeSend(client, message);

			return client.SendAsync(message, completeOption);
		}

		public virtual Task<HttpResponseMessage> SendAsync(HttpRequestMessage message, HttpCompletionOption completeOption, CancellationToken cancellationToken)
		{
			HttpClient client = GetSharedClient();
			OnBeforeSend(client, message);

			return client.SendAsync(message, completeOption, cancellationToken);
		}

        public virtual void OnBeforeSend(HttpClient client, HttpRequestMessage message)
		{
            // Headers apply only if the field was set or read earlier. ApplyTo receives the shared
            // client as well as the message.
            _headers?.ApplyTo(client, message);
        }

		public virtual void OnBeforeDeserialize(HttpResponseMessage response)
		{
		}

		public virtual Task<TResponse> GetAsync<TResponse>(string method, string address, IDictionary<string, object> content)
		{
			HttpContent hc = PackageContent(content);
			return GetAsync<TResponse>(method, address, hc);
		}

		public virtual Task<TResponse> GetAsync<TResponse>(string method, string address, HttpContent content = null)
		{
			HttpRequestMessage request = BuildRequest(method, address, content);
			return GetAsync<TResponse>(request);
		}

		public virtual async Task<TResponse> GetAsync<TResponse>(HttpRequestMessage message)
		{
            // Awaiting inside using keeps the response alive until its body is deserialized.
            // Returning the task unawaited would dispose the response before it is read.
            using (HttpResponseMessage httpResponse = await SendAsync(message))
            {
                return await GetAsync<TResponse>(httpResponse);
            }
		}

		/// <summary>
		/// The caller owns this response; it is not disposed here.
		/// </summary>
		public virtual Task<TResponse> GetAsync<TResponse>(HttpResponseMessage response)
		{
			OnBeforeDeserialize(response);
			return response.GetJsonAsync<TResponse>();
		}

		/* Response Container Models */

		public virtual Task<TResponse> GetAsync<TResponse, TAnomaly>(string method, string address, IDictionary<string, object> content)
			where TAnomaly : TResponse, IAnomalyContainer, new()
		{
			HttpContent hc = PackageContent(content);
			return GetAsync<TResponse, TAnomaly>(method, address, hc);
		}

		/// <summary>
		/// TAnomaly must derive from TResponse, implement IAnomalyContainer and have a
		/// parameterless constructor, so an anomaly object can be returned as the response type.
		/// </summary>
		public virtual Task<TResponse> GetAsync<TResponse, TAnomaly>(string method, string address, HttpContent content = null)
			where TAnomaly : TResponse, IAnomalyContainer, new()
		{
			HttpRequestMessage request = BuildRequest(method, address, content);
			return GetAsync<TResponse, TAnomaly>(request);
		}

		public virtual async Task<TResponse> GetAsync<TResponse, TAnomaly>(HttpRequestMessage message)
			where TAnomaly : TResponse, IAnomalyContainer, new()
		{
            using (HttpResponseMessage httpResponse = await SendAsync(message))
            {
                return await GetAsync<TResponse, TAnomaly>(httpResponse);
            }
		}

		public virtual Task<TResponse> GetAsync<TResponse, TAnomaly>(HttpResponseMessage response) 
			where TAnomaly : TResponse, IAnomalyContainer, new()
		{
			OnBeforeDeserialize(response);
			return response.GetJsonAsync<TResponse, TAnomaly>();
		}

		/* Ack Response */
		public virtual Task<TResponse> AckAsync<TResponse>(string method, string address, IDictionary<string, object> content)
			where TResponse : IAnomalyContainer, new()
		{
			HttpContent hc = PackageContent(content);
			return AckAsync<TResponse>(method, address, hc);
		}

		public virtual Task<TResponse> AckAsync<TResponse>(string method, string address, HttpContent content = null)
			where TResponse : IAnomalyContainer, new()
		{
			HttpRequestMessage request = BuildRequest(method, address, content);
			return AckAsync<TResponse>(request);
		}

		public virtual async Task<TResponse> AckAsync<TResponse>(HttpRequestMessage message)
			where TResponse : IAnomalyContainer, new()
		{
            using (HttpResponseMessage httpResponse = await SendAsync(message))
            {
                return await AckAsync<TResponse>(httpResponse);
            }
		}

		/// <summary>
		/// The same TResponse fills both type arguments of GetJsonAsync, so it must itself be an
		/// IAnomalyContainer with a parameterless constructor.
		/// </summary>
		public virtual Task<TResponse> AckAsync<TResponse>(HttpResponseMessage response)
			where TResponse : IAnomalyContainer, new()
		{
			OnBeforeDeserialize(response);
			return response.GetJsonAsync<TResponse, TResponse>();
		}


		/* Disposable */
		public RestHttpClientSettings HttpClientSettings { get; set; } = new RestHttpClientSettings();

		/// <summary>
		/// The flag is set before cleanup, so a second Dispose call does nothing.
		/// </summary>
		private bool _disposed = false;

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Only the disposing path releases HttpClientSettings and sets it to null.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!_disposed)
			{
				_disposed = true;

				if (disposing)
				{
					if (HttpClientSettings != null)
					{
						HttpClientSettings.Dispose();
						HttpClientSettings = null;
					}
				}
			}
		}
	}
}
