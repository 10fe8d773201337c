/*
 * Holds process-wide settings for each database engine, plus a Default that ConnectionSettings
 * falls back to when it has none of its own. All of them stay null until the application assigns
 * them. Named maps each ConnectionProviderName key, ignoring case, to a lambda over the matching
 * property.
 */
namespace Foundation.Data
{
    using System;
    using System.Collections.Generic;

    public static class ConnectionProviders
    {
        static ConnectionProviders()
        {
            // The lambdas read their property at lookup time, so settings assigned after this
            // constructor runs are still found. A name whose property was never set resolves to
            // null.
            Named = new Dictionary<string, Func<ConnectionProviderSettings>>(StringComparer.OrdinalIgnoreCase)
            {
                { ConnectionProviderName.SqlServer, () => SqlServer },
                { ConnectionProviderName.Oracle, () => Oracle },
                { ConnectionProviderName.Postgre, () => Postgre },
                { ConnectionProviderName.MySQL, () => MySQL },
                { ConnectionProviderName.DB2, () => DB2 },
                { ConnectionProviderName.Cassandra, () => Cassandra },
                { ConnectionProviderName.Mongo, () => Mongo },
                { ConnectionProviderName.Redis, () => Redis }
            };
        }

        public static ConnectionProviderSettings Default { get; set; }

        public static IDictionary<string, Func<ConnectionProviderSettings>> Named { get; }

        public static ConnectionProviderSettings SqlServer { get; set; }

        public static ConnectionProviderSettings Oracle { get; set; }

        public static ConnectionProviderSettings Postgre { get; set; }

        public static ConnectionProviderSettings MySQL { get; set; }

        public static ConnectionProviderSettings DB2 { get; set; }

        public static ConnectionProviderSettings Cassandra { get; set; }

        public static ConnectionProviderSettings Mongo { get; set; }

        public static ConnectionProviderSettings Redis { get; set; }
    }
}
