/*
 * Discovery variant serving a ConfigurationServiceMap; deserialization picks the class from the
 * "type" field, defaulting to ConfigurationDiscovery.
 */
using System;
using Foundation.Serialization;

namespace Foundation.Discovery.Configuration {
    [DataObject(DefaultType = typeof(ConfigurationDiscovery),TypeField = "type")]
    public interface IConfigurationDiscovery : IServiceDiscovery
    {
        bool HasChanged(DateTime lastReviewed);
        ConfigurationServiceMap GetConfiguration();
    }
}
