/*
 * Holds the lower-case keys under which ConnectionProviders.Named registers each engine's
 * settings; ConnectionSettings.ProviderName looks them up ignoring case and surrounding
 * whitespace.
 */
namespace Foundation.Data
{
    public static class ConnectionProviderName
    {
        public static readonly string SqlServer = "mssql";
        public static readonly string Oracle = "oracle";
        public static readonly string Postgre = "postgre";
        public static readonly string MySQL = "mysql";
        public static readonly string DB2 = "db2";
        public static readonly string Cassandra = "cassandra";
        public static readonly string Mongo = "mongo";
        public static readonly string Redis = "redis";
    }
}
