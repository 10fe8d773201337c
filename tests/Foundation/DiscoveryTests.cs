/*
 * Checks that ServiceDiscovery builds an ILedger from configuration. The in-memory configuration
 * names the implementing type, the package that holds it and its settings. The package source maps
 * this test assembly to that package name, and the load context joins the discovery configuration
 * to package loading. When the requested name is not configured, a supplied default type is used;
 * without a default, discovery throws.
 */
using System;
using System.Collections.Generic;
using Foundation.Configuration;
using Foundation.Discovery;
using Foundation.Discovery.Configuration;
using Foundation.Packaging;
using Xunit;

namespace Tests.Foundation
{
    /// <summary>
    /// "ledger" is the key under discover.services that Discover() looks up when no name is given.
    /// </summary>
    [ServiceDiscovery("ledger")]
    public interface ILedger
    {
        string Currency { get; }
        decimal Post(decimal amount);
    }

    public class MemoryLedger : ILedger, IWantServiceConfiguration
    {
        private decimal _balance;

        public string Currency { get; private set; }

        /// <summary>
        /// Post returns the running balance, so the first Post of 25 returns 25.
        /// </summary>
        public decimal Post(decimal amount) => _balance += amount;

        /// <summary>
        /// Discovery passes the configured service entry here, and its settings supply the
        /// currency.
        /// </summary>
        public void ApplyServiceConfiguration(IServiceConfiguration config)
        {
            Currency = config.Settings.Get<string>("currency");
        }
    }

    public class OfflineLedger : ILedger
    {
        public string Currency => "none";
        /// <summary>
        /// Returns no data: every Post throws, which marks this type as the fallback.
        /// </summary>
        public decimal Post(decimal amount) => throw new InvalidOperationException("offline");
    }

    public class DiscoveryTests
    {
        /// <summary>
        /// The dependency is a type's full name. The package entry must match the name registered
        /// on the package source below, or the type cannot be found.
        /// </summary>
        private static IDiscoveryLoadContext Host(string dependency)
        {
            var services = new Dictionary<string, object>
            {
                ["ledger"] = new Dictionary<string, object>
                {
                    ["name"] = "Ledger",
                    ["package"] = "ledger-package",
                    ["dependency"] = dependency,
                    ["settings"] = new Dictionary<string, object> { ["currency"] = "USD" }
                }
            };
            var configuration = new ConfigurationManager();
            configuration.Add(new InMemoryConfiguration(new Dictionary<string, object>
            {
                ["discover"] = new Dictionary<string, object> { ["services"] = services }
            }));

            var packages = new ServicePackageSource();
            packages.Add(typeof(MemoryLedger).Assembly.GetName(), "ledger-package");

            var discovery = new ConfigurationDiscovery { Configuration = configuration };
            return new DiscoveryLoadContext(discovery, new PackageLoadContext(packages, global::Foundation.Packaging.AssemblyLoadContext.Default));
        }

        [Fact]
        public void ConfiguredServiceIsLoadedFromItsPackageWithItsSettings()
        {
            // MemoryLedger is created from the test assembly and configured, so its currency reads
            // "USD".
            var ledger = new ServiceDiscovery<ILedger>(Host(typeof(MemoryLedger).FullName)).Discover();

            Assert.IsType<MemoryLedger>(ledger);
            Assert.Equal("USD", ledger.Currency);
            Assert.Equal(25m, ledger.Post(25m));
        }

        [Fact]
        public void UnconfiguredServiceFallsBackToTheDefault()
        {
            // "statements" has no configuration entry, so the given default type is created
            // instead.
            var ledger = new ServiceDiscovery<ILedger>(Host(typeof(MemoryLedger).FullName), "statements").Discover<OfflineLedger>();

            Assert.IsType<OfflineLedger>(ledger);
        }

        [Fact]
        public void UnconfiguredServiceWithoutDefaultIsUnavailable()
        {
            var discovery = new ServiceDiscovery<ILedger>(Host(typeof(MemoryLedger).FullName), "statements");

            // Without a configuration entry or a default, Discover throws
            // InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => discovery.Discover());
        }
    }
}
