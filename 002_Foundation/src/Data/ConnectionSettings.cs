/*
 * Connection provider built from a connection string and either a ConnectionProviderSettings
 * instance or a provider name resolved through ConnectionProviders.Named. Provider falls back to
 * ConnectionProviders.Default whenever no settings are held. CreateConnection makes a new
 * connection from the resolved factory on each call.
 */
namespace Foundation.Data
{
    using System;
    using System.Data.Common;
    using Foundation.Serialization;

    [DataObject("connection_settings")]
    public class ConnectionSettings : ConnectionProvider
    {
        private string _providerName;
        private ConnectionProviderSettings _provider;

        public ConnectionSettings() { }

        public ConnectionSettings(string connectionString, ConnectionProviderSettings provider)
        {
            this.ConnectionString = connectionString;
            this._provider = provider;
        }

        public override bool UsesSharedConnections => false;

        [DataProperty("connection")]
        public string ConnectionString { get; set; }

        [DataProperty("provider")]
        public string ProviderName
        {
            get { return _providerName; }
            set
            {
                // Setting a name always replaces the stored settings, including any given to the
                // constructor. A blank or unknown name clears them, so Provider reverts to the
                // Default.
                _providerName = value;

                if (!string.IsNullOrWhiteSpace(value) && ConnectionProviders.Named.TryGetValue(value.Trim(), out var factory))
                    Provider = factory();
                else
                    Provider = null;
            }
        }

        public override ConnectionProviderSettings Provider
        {
            get { return _provider ?? ConnectionProviders.Default; }
            set { _provider = value; }
        }

        public override DbConnection CreateConnection()
        {
            var c = Provider.Factory.CreateConnection();

            c.ConnectionString = this.ConnectionString;

            return c;
        }

        public override IConnectionProvider Shareable()
        {
            // Passes a freshly created connection and the resolved settings to
            // ExistingConnectionSettings.
            return new ExistingConnectionSettings(CreateConnection(), Provider, false);
        }
    }
}
