/*
 * Pairs a DbProviderFactory with an optional parameter-name formatter; converting a factory
 * implicitly leaves the formatter null, so parameter names pass through unchanged.
 */
namespace Foundation.Data
{
    using System;
    using System.Data.Common;

    public class ConnectionProviderSettings
    {
        public DbProviderFactory Factory { get; set; }

        public Func<string, string> FormatParameterName { get; set; }

        public static implicit operator ConnectionProviderSettings(DbProviderFactory right) => new ConnectionProviderSettings()
        {
            Factory = right
        };
    }
}
