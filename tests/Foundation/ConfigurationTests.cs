/*
 * Tests ConfigurationManager against a JSON file in a temporary folder, two layered in-memory
 * providers, and a missing file. It also tests how ConfigurationValue handles read-only deferral.
 */
using System.Collections.Generic;
using System.IO;
using Foundation.Configuration;
using Xunit;

namespace Tests.Foundation
{
    public class ConfigurationTests
    {
        [Fact]
        public void JsonFileSettingsAreReadByPath()
        {
            // CreateTempSubdirectory gives each run its own folder, so runs do not overwrite one
            // another's file.
            var folder = Directory.CreateTempSubdirectory("foundation-config").FullName;
            var file = Path.Combine(folder, "config.json");
            File.WriteAllText(file, "{ \"service\": { \"name\": \"ledger\", \"ports\": [8080, 8443] } }");

            var manager = ConfigurationManager.Init(file);
            var root = manager.GetConfigurationRoot();

            Assert.Equal("ledger", root.Get<string>("service.name"));
            // Dots step into nested objects and brackets index arrays from zero, so ports[1] is
            // 8443.
            Assert.Equal(8443, root.Get<int>("service.ports[1]"));
        }

        [Fact]
        public void LaterInMemoryProviderOverridesEarlierKeys()
        {
            var manager = new ConfigurationManager();
            // The values are stored as long (2L), so Get<int> below must convert them.
            manager.Add(new InMemoryConfiguration(new Dictionary<string, object> { ["mode"] = "test", ["retries"] = 2L }));
            manager.Add(new InMemoryConfiguration(new Dictionary<string, object> { ["retries"] = 5L }));

            var root = manager.GetConfigurationRoot();

            Assert.Equal("test", root.Get<string>("mode"));
            // The provider added later wins for "retries", while "mode", which only the first
            // provider holds, is still visible.
            Assert.Equal(5, root.Get<int>("retries"));
        }

        [Fact]
        public void MissingConfigurationFileIsReported()
        {
            // Init itself does not throw for a missing file; the failure appears when
            // GetConfigurationRoot is called.
            var manager = ConfigurationManager.Init(Path.Combine(Path.GetTempPath(), "no-such-foundation-config.json"));

            Assert.Throws<System.ArgumentException>(() => manager.GetConfigurationRoot());
        }

        [Fact]
        public void AReadOnlySectionTakesAPatchWhileItsReadOnlyIsDeferred()
        {
            var value = new ConfigurationValue("old");
            value.MakeReadOnly();

            // Deferring lifts the read-only lock for a while, so the patch below is accepted.
            value.DeferReadOnly(true);
            value.SetValue("patched");
            value.DeferReadOnly(false);

            Assert.Equal("patched", value.GetLocalValue());
            // Once deferral ends, the value is locked again and a further SetValue throws.
            Assert.Throws<System.InvalidOperationException>(() => value.SetValue("again"));
        }
    }
}
