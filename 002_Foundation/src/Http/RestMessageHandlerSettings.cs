/*
 * Holds serializable HttpClientHandler options and builds a new handler from them. It applies only
 * the options that were set and falls back to the static defaults for proxy and TLS protocols.
 */
using System.Net;
using System.Net.Http;
using System.Security.Authentication;

using Foundation.Serialization;

namespace Foundation.Http
{
    [DataObject("message_handler_settings")]
    public class RestMessageHandlerSettings
    {
        /// <summary>
        /// Used whenever an instance's own Proxy is null. When set, it also makes an unset UseProxy
        /// resolve to true.
        /// </summary>
        public static IWebProxy DefaultProxy { get; set; }
        /// <summary>
        /// TLS versions applied when TransportSecurity is null.
        /// </summary>
        public static SslProtocols DefaultTransportSecurity { get; set; } = SslProtocols.Tls12 | SslProtocols.Tls11 | SslProtocols.Tls;

        [DataProperty("allow_auto_redirect")]
        public bool? AllowAutoRedirect { get; set; }
        [DataProperty("transport_security")]
        public SslProtocols? TransportSecurity { get; set; }
        public ICredentials Credentials { get; set; }
        [DataProperty("use_default_credentials")]
        public bool? UseDefaultCredentials { get; set; } = null;
        [DataProperty("preauthenticate")]
        public bool? PreAuthenticate { get; set; } = null;
        public IWebProxy Proxy { get; set; } = null;
        [DataProperty("use_proxy")]
        public bool? UseProxy { get; set; } = null;
        [DataProperty("automatic_decompression")]
        public DecompressionMethods? AutomaticDecompression { get; set; } = null;
        [DataProperty("client_certificate_options")]
        public ClientCertificateOption? ClientCertificateOptions { get; set; } = null;
        [DataProperty("max_automatic_redirections")]
        public int? MaxAutomaticRedirections { get; set; } = null;

        public virtual HttpMessageHandler InitializeMessageHandler()
        {
            // Cookies are always turned off, whatever the other settings hold.
            var handler = new HttpClientHandler()
            {
                UseCookies = false,
                Proxy = Proxy ?? DefaultProxy,
                Credentials = Credentials
            };
            handler.SslProtocols = TransportSecurity.GetValueOrDefault(DefaultTransportSecurity);
            // Each null option from here on leaves HttpClientHandler's own default in place.
            if (AllowAutoRedirect.HasValue)
            {
                handler.AllowAutoRedirect = AllowAutoRedirect.Value;
            }
            if (UseDefaultCredentials.HasValue)
            {
                handler.UseDefaultCredentials = UseDefaultCredentials.Value;
            }
            if (PreAuthenticate.HasValue)
            {
                handler.PreAuthenticate = PreAuthenticate.Value;
            }
            // An explicit UseProxy wins; otherwise a proxy is used only when an instance or
            // default proxy exists. Example: with Proxy null, DefaultProxy set and UseProxy null,
            // UseProxy becomes true and the handler uses the default proxy.
            if (UseProxy.HasValue)
            {
                handler.UseProxy = UseProxy.Value;
            }
            else
            {
                handler.UseProxy = (Proxy != null || DefaultProxy != null);                
            }
            if (AutomaticDecompression.HasValue)
            {
                handler.AutomaticDecompression = AutomaticDecompression.Value;
            }
            if (ClientCertificateOptions.HasValue)
            {
                handler.ClientCertificateOptions = ClientCertificateOptions.Value;
            }
            if (MaxAutomaticRedirections.HasValue)
            {
                handler.MaxAutomaticRedirections = MaxAutomaticRedirections.Value;
            }
            // A new handler is returned on each call. RestHttpClientSettings passes it to an
            // HttpClient that disposes it.
            return handler;
        }
    }
}
