/*
 * Base for one entry in the configuration service map, holding the serialized package, dependency,
 * flags, division and raw configuration sections. ToDependency maps the package, its version and
 * the dependency type name onto a ServiceDependency. ToConfiguration turns unset read-only and
 * disabled flags into false, and calls Copy on the settings and connectivity sections only when
 * they are present; a null section stays null. Neither method uses Division.
 */
using Foundation.Configuration;
using Foundation.Serialization;
using System;
using System.Collections.Generic;
namespace Foundation.Discovery.Configuration
{
    [DataObject("discovery_settings")]
    public abstract class ConfigurationDiscoverySettings
    {
        [DataProperty("package")]
        public string Package { get; set; }

        [DataProperty("package_version")]
        public string PackageVersion { get; set; }

        [DataProperty("dependency")]
        public string Dependency { get; set; }

        [DataProperty("read_only")]
        public bool? IsReadOnly { get; set; }

        [DataProperty("disabled")]
        public bool? IsDisabled { get; set; }

        [DataProperty("division")]
        public uint? Division { get; set; }

        [DataProperty("settings")]
        public IConfigurationSection Settings { get; set; }

        [DataProperty("connectivity")]
        public IConfigurationSection Connectivity { get; set; }

        public IServiceDependency ToDependency()
        {
            return new ServiceDependency()
            {
                Package = Package,
                Version = PackageVersion,
                TypeName = Dependency
            };
        }

        public IServiceConfiguration ToConfiguration()
        {
            var result = new ServiceConfiguration()
            {
                IsReadOnly = IsReadOnly.GetValueOrDefault(),
                IsDisabled = IsDisabled.GetValueOrDefault(),
                Settings = this.Settings?.Copy(),
                Connectivity = this.Connectivity?.Copy()
            };
            return result;
        }
    }
}
