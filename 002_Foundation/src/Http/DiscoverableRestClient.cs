/*
 * Builds a REST client whose HTTP settings and headers come from configuration, either handed in
 * through a service endpoint or looked up by a dotted path in a global configuration section. The
 * first call to GetSharedClient runs SetupHttpConfiguration once per instance before returning the
 * base client. Lookups by path are cached in a static dictionary, so clients built with the same
 * path share one ServiceConfiguration. Values read from it are stored back as shared values, which
 * later clients reuse without reading the section again.
 */
using System;
using System.Net.Http;
using Foundation.Configuration;
using Foundation.Discovery;
using Foundation.Serialization;
using System.Collections.Concurrent;


namespace Foundation.Http
{
    public class DiscoverableRestClient : RestServiceClient, IWantServiceEndpoint, IWantServiceConfiguration
    {
        public DiscoverableRestClient() { }
        /// <summary>
        /// A blank configPath leaves ConfigurationPath null, so the path lookup returns null and no
        /// configured settings are applied.
        /// </summary>
        public DiscoverableRestClient(string configPath) { SetConfigurationPathFromDefault(configPath); }

        public static string DefaultConfigurationPath { get; set; } = "rest_clients";

        public string ConfigurationPath { get; set; }

        [DataDependency]
        public IConfigurationSection GlobalConfiguration { get; set; }

        public IServiceConfiguration LocalConfiguration { get; set; }

        /// <summary>
        /// With the default prefix, a path of " billing " becomes "rest_clients.billing". With an
        /// empty prefix it is just "billing". Whitespace-only input returns early and keeps the
        /// previous path.
        /// </summary>
        protected void SetConfigurationPathFromDefault(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
                return;

            if (!string.IsNullOrEmpty(DefaultConfigurationPath))
                ConfigurationPath = DefaultConfigurationPath.Trim() + "." + path.Trim();
            else
                ConfigurationPath = path.Trim();
        }

        /// <summary>
        /// A null endpoint clears LocalConfiguration, which makes setup fall back to the path
        /// lookup. Calls after the first GetSharedClient no longer change the HTTP settings,
        /// because setup has already run.
        /// </summary>
        public virtual void ForServiceEndpoint(IServiceEndpoint endpoint)
        {
            ApplyServiceConfiguration(endpoint?.Configuration);
        }

        public virtual void ApplyServiceConfiguration(IServiceConfiguration config)
        {
            LocalConfiguration = config;
        }

        public override HttpClient GetSharedClient()
        {
            // The double-checked lock makes setup run once per instance even when several threads
            // ask for the client at once.
            if (!_configured)
            {
                lock(_syncRoot)
                {
                    if(!_configured)
                    {
                        SetupHttpConfiguration();
                        // we don't care if another thread beat us to the current set of settings
                        _configured = true; 
                    }
                }
            }

            return base.GetSharedClient();
        }

        protected virtual void SetupHttpConfiguration()
        {
            // Endpoint-supplied configuration wins; the path lookup is used only when none was
            // given.
            if (LocalConfiguration == null)
                LocalConfiguration = LookupHttpConfiguration();

            // Check for manually injected settings
            if (LocalConfiguration != null
                && LocalConfiguration.TryGetShared<RestHttpClientSettings>(out var settings)
                && LocalConfiguration.TryGetShared<RestMessageHeaders>(out var headers))
            {
                // This shortcut needs both settings and headers to be shared already. If only one
                // is, both are read again from Connectivity below.
                HttpClientSettings = settings;
                HttpMessageHeaders = headers;
                return;
            }

            // pull the values from the configuration
            if (LocalConfiguration?.Connectivity != null)
            {
                settings = LocalConfiguration.Connectivity.Get<RestHttpClientSettings>();
                if (settings != null)
                {
                    HttpClientSettings = settings;
                    // Storing the value as shared lets the next client on the same cached
                    // configuration take the shortcut above.
                    LocalConfiguration.UpdateShared(settings);
                }

                // Either value may be missing from Connectivity, and a missing one leaves the
                // current property untouched.
                headers = LocalConfiguration.Connectivity.Get<RestMessageHeaders>("headers");
                
                if (headers != null)
                {
                    HttpMessageHeaders = headers;
                    LocalConfiguration.UpdateShared(headers);
                }
            }
        }

        protected virtual IServiceConfiguration LookupHttpConfiguration()
        {
            if (GlobalConfiguration == null || string.IsNullOrWhiteSpace(ConfigurationPath))
                return null; // we can't build it

            if (_configs.TryGetValue(ConfigurationPath, out var existing))
                return existing;

            var section = GlobalConfiguration.GetSection(ConfigurationPath);
            var created = new ServiceConfiguration { Connectivity = section };

            // If two threads race on a new path, GetOrAdd returns whichever instance was stored
            // first, so every caller shares one.
            return _configs.GetOrAdd(ConfigurationPath, created);
        }

        /// <summary>
        /// The cache is static, so it spans all instances and is keyed by the full configuration
        /// path.
        /// </summary>
        private static readonly ConcurrentDictionary<string, IServiceConfiguration> _configs = new ConcurrentDictionary<string, IServiceConfiguration>();
        private bool _configured;
        readonly object _syncRoot = new object();
    }
}
