/*
 * Maps service names to their configured settings, compared ordinally without regard to case, so
 * any casing of a name finds the entry.
 */
using Foundation.Serialization;
using System;
using System.Collections.Generic;
namespace Foundation.Discovery.Configuration
{
    [DataObject("service_map")]
    public class ConfigurationServiceMap : Dictionary<string, ConfigurationServiceSettings>
    {
        public ConfigurationServiceMap() : base(StringComparer.OrdinalIgnoreCase)
        { }
    }
}
