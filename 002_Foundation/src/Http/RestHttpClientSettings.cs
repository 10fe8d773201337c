/*
 * Holds serializable HTTP client settings and turns them into configured HttpClient instances,
 * either fresh on each call or as one shared client kept for a limited lifetime. GetHttpClient
 * builds a client from the optional handler settings, then applies base address, default headers,
 * timeout and buffer size in that order, with the caller's init last. GetSharedClient caches one
 * such client under _syncRoot until _keepUntil passes. The setters for client-level values, and
 * ResetSharedClient, move the current client into _retiredClients. Retired clients are disposed
 * only when this object is disposed.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Security.Authentication;

using Foundation.Serialization;

namespace Foundation.Http
{
    [DataObject("http_client_settings")]
    public class RestHttpClientSettings : IDisposable
    {
        /// <summary>
        /// Guards lazy creation of the handler settings, the swapping of the shared client and
        /// changes to the retired list.
        /// </summary>
        private object _syncRoot = new object();
        /// <summary>
        /// Stays null until MessageHandler is read or set; while it is null, InitializeClient
        /// builds a plain HttpClient with no custom handler.
        /// </summary>
        private RestMessageHandlerSettings _handlerSettings;
        private Uri _baseAddress;
        private long? _maxResponseContentBufferSize = null;
        private TimeSpan? _timeout = null;
        private TimeSpan? _maxLifetime = null;
        /// <summary>
        /// The client handed out by GetSharedClient; null until first requested, and again after
        /// each reset or expiry.
        /// </summary>
        private HttpClient _client = null;
        /// <summary>
        /// Holds clients replaced by expiry or reset. They are not disposed at that point, so
        /// callers still holding one can keep using it, and Dispose releases them all.
        /// </summary>
        private List<HttpClient> _retiredClients = new List<HttpClient>();
        /// <summary>
        /// UTC instant after which the shared client counts as expired; DateTime.MaxValue when no
        /// lifetime applies.
        /// </summary>
        private DateTime _keepUntil = DateTime.MinValue;
        private bool _disposed = false;

        /// <summary>
        /// Used by SetupRequestTimeout whenever Timeout is null.
        /// </summary>
        public static TimeSpan DefaultTimeout { get; set; } = TimeSpan.FromMinutes(2);
        /// <summary>
        /// Fallback for MaximumClientLifetime; when both are null, the shared client never expires
        /// by age.
        /// </summary>
        public static TimeSpan? DefaultMaximumClientLifetime { get; set; } = null;

        [DataProperty("message_handler")]
        public RestMessageHandlerSettings MessageHandler
        {
            // Double-checked lazy creation. Reading this property, including through any of the
            // pass-through properties below, creates default handler settings, so clients built
            // later use a custom handler.
            get
            {
                if (_handlerSettings == null)
                {
                    lock (_syncRoot)
                    {
                        if (_handlerSettings == null)
                        {
                            _handlerSettings = new RestMessageHandlerSettings();
                        }
                    }
                }
                return _handlerSettings;
            }
            set
            {
                // Assigning here does not reset the shared client, so only clients built
                // afterwards pick up the new settings.
                _handlerSettings = value;
            }
        }

        [DataProperty("address")]
        public Uri BaseAddress
        {
            get
            {
                return _baseAddress;
            }
            set
            {
                _baseAddress = value;
                // Each client-level setter retires the shared client, so the next GetSharedClient
                // call builds one with the new value.
                ResetSharedClient();
            }
        }

        [DataProperty("max_response_content_buffer_size")]
        public long? MaxResponseContentBufferSize
        {
            get
            {
                return _maxResponseContentBufferSize;
            }
            set
            {
                _maxResponseContentBufferSize = value;
                ResetSharedClient();
            }
        }

        [DataProperty("timeout")]
        public TimeSpan? Timeout
        {
            get
            {
                return _timeout;
            }
            set
            {
                _timeout = value;
                ResetSharedClient();
            }
        }

        [DataProperty("max_client_lifetime")]
        public TimeSpan? MaximumClientLifetime
        {
            get
            {
                return _maxLifetime;
            }
            set
            {
                _maxLifetime = value;
                ResetSharedClient();
            }
        }

        /// <summary>
        /// Forwards to MessageHandler, as do the properties below. A change reaches only clients
        /// built after it, when InitializeMessageHandler runs, and it does not reset the shared
        /// client.
        /// </summary>
        public bool? AllowAutoRedirect
        {
            get
            {
                return MessageHandler.AllowAutoRedirect;
            }
            set
            {
                MessageHandler.AllowAutoRedirect = value;
            }
        }

        public ICredentials Credentials
        {
            get
            {
                return MessageHandler.Credentials;
            }
            set
            {
                MessageHandler.Credentials = value;
            }
        }

        public bool? UseDefaultCredentials
        {
            get
            {
                return MessageHandler.UseDefaultCredentials;
            }
            set
            {
                MessageHandler.UseDefaultCredentials = value;
            }
        }

        public bool? PreAuthenticate
        {
            get
            {
                return MessageHandler.PreAuthenticate;
            }
            set
            {
                MessageHandler.PreAuthenticate = value;
            }
        }

        public IWebProxy Proxy
        {
            get
            {
                return MessageHandler.Proxy;
            }
            set
            {
                MessageHandler.Proxy = value;
            }
        }

        public bool? UseProxy
        {
            get
            {
                return MessageHandler.UseProxy;
            }
            set
            {
                MessageHandler.UseProxy = value;
            }
        }

        public DecompressionMethods? AutomaticDecompression
        {
            get
            {
                return MessageHandler.AutomaticDecompression;
            }
            set
            {
                MessageHandler.AutomaticDecompression = value;
            }
        }

        public ClientCertificateOption? ClientCertificateOptions
        {
            get
            {
                return MessageHandler.ClientCertificateOptions;
            }
            set
            {
                MessageHandler.ClientCertificateOptions = value;
            }
        }

        public int? MaxAutomaticRedirections
        {
            get
            {
                return MessageHandler.MaxAutomaticRedirections;
            }
            set
            {
                MessageHandler.MaxAutomaticRedirections = value;
            }
        }

        /// <summary>
        /// Builds a new client on every call and keeps no reference to it. Because init runs last,
        /// it can override anything the Setup steps applied.
        /// </summary>
        public virtual HttpClient GetHttpClient(Action<HttpClient> init = null)
        {
            HttpClient client = InitializeClient();
            SetupBaseAddress(client);
            SetupDefaultRequestHeaders(client);
            SetupRequestTimeout(client);
            SetupMaxBufferSize(client);
            init?.Invoke(client);
            return client;
        }

        public virtual HttpClient GetSharedClient(Action<HttpClient> init = null)
        {
            // Lock-free fast path: a client whose lifetime hasn't ended is returned without taking
            // the lock.
            if (_client != null)
            {
                if (_keepUntil > DateTime.UtcNow)
                {
                    return _client;
                }
            }
            lock (_syncRoot)
            {
                // Re-checked under the lock because another thread may already have replaced the
                // client. An expired client is retired, not disposed.
                if (_client != null && _keepUntil <= DateTime.UtcNow)
                {
                    _retiredClients.Add(_client);
                    _client = null;
                }
                if (_client == null)
                {
                    // init runs only when a new shared client is built; a caller that receives the
                    // cached client does not get its init applied.
                    _client = GetHttpClient(init);
                    TimeSpan? maxLifetime = MaximumClientLifetime ?? DefaultMaximumClientLifetime;
                    // Example: with a 10-minute lifetime and the client built at time T,
                    // _keepUntil is T plus 10 minutes. The first call at or after that moment
                    // retires the client and builds a replacement.
                    _keepUntil = maxLifetime.HasValue
                        ? DateTime.UtcNow.Add(maxLifetime.Value)
                        : DateTime.MaxValue;
                }
            }
            return _client;
        }

        /// <summary>
        /// Does not build a new client; the next GetSharedClient call does that. When there is no
        /// shared client, this does nothing.
        /// </summary>
        public virtual void ResetSharedClient()
        {
            lock (_syncRoot)
            {
                if (_client != null)
                {
                    _retiredClients.Add(_client);
                    _client = null;
                }
            }
        }

        /// <summary>
        /// Returns null for null, empty or whitespace input. Otherwise it accepts absolute or
        /// relative strings, and new Uri throws UriFormatException for one it can't parse.
        /// </summary>
        public virtual Uri BuildAddress(string address)
        {
            return string.IsNullOrWhiteSpace(address)
                ? null
                : new Uri(address, UriKind.RelativeOrAbsolute);
        }

        protected virtual HttpClient InitializeClient()
        {
            // Reads the field rather than MessageHandler, so no handler settings are created here.
            // A built handler is passed with disposeHandler true, so the client disposes it along
            // with itself.
            HttpMessageHandler handler = _handlerSettings?.InitializeMessageHandler();
            return handler == null ? new HttpClient() : new HttpClient(handler, true);
        }

        protected virtual void SetupBaseAddress(HttpClient client)
        {
            client.BaseAddress = BaseAddress;
        }

        protected virtual void SetupMaxBufferSize(HttpClient client)
        {
            // When this is unset, the client keeps HttpClient's own default.
            if (MaxResponseContentBufferSize.HasValue)
            {
                client.MaxResponseContentBufferSize = MaxResponseContentBufferSize.Value;
            }
        }

        protected virtual void SetupRequestTimeout(HttpClient client)
        {
            // Example: with Timeout null and DefaultTimeout unchanged, the client gets a 2-minute
            // timeout.
            client.Timeout = Timeout.GetValueOrDefault(DefaultTimeout);
        }

        /// <summary>
        /// Hook for subclasses. It runs after the base address and before the timeout and buffer
        /// size are applied, and it does nothing here.
        /// </summary>
        protected virtual void SetupDefaultRequestHeaders(HttpClient client)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Runs once; the _disposed flag makes later calls return immediately. It disposes the
        /// shared client and every retired one, then empties the list.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }
            _disposed = true;
            if (disposing)
            {
                if (_client != null)
                {
                    _client.Dispose();
                    _client = null;
                }
                lock (_syncRoot)
                {
                    foreach (HttpClient retired in _retiredClients)
                    {
                        retired.Dispose();
                    }
                    _retiredClients.Clear();
                }
            }
        }
    }
}
