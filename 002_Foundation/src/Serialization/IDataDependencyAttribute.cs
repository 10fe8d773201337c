/*
 * Attribute data describing a dependency: its type, key, service name and version, discovery and
 * failover flags, and a default type.
 */
using System;

namespace Foundation.Serialization
{
    public interface IDataDependencyAttribute
    {
        Type DependencyType { get; }
        String KeyName { get; }
        String ServiceName { get; }
        String ServiceVersion { get; }
        Boolean IsDiscoverable { get; }
        Boolean Failover { get; }
        Type DefaultType { get; }
    }
}
