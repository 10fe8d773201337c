/*
 * Marks a property or field as a dependency to import, carrying lookup settings such as key name,
 * dependency type, service name and version, discovery, failover and default type; the name
 * constructor sets only KeyName.
 */
using System;

namespace Foundation.Serialization
{
    /// <summary>Indicates a dependency importer </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    public class DataDependencyAttribute : Attribute, IDataDependencyAttribute
    {
        public DataDependencyAttribute() { }
        public DataDependencyAttribute(string name) { KeyName = name; }
        public Type DependencyType { get; set; }
        public string KeyName { get; set; }
        public string ServiceName { get; set; }
        public string ServiceVersion { get; set; }
        public bool IsDiscoverable { get; set; }
        public bool Failover { get; set; }
        public Type DefaultType { get; set; }
    }
}
