/*
 * Describes how one dependency is found: its type, an optional key, a discovery service name and
 * version, a failover flag and a default value, then resolves it against a load context.
 */
using System;

namespace Foundation.Discovery {
    public interface IDependencyLocator
    {
        Type DependencyType { get; }
        string KeyName { get; }
        bool IsDiscoverable { get; }
        string ServiceName { get; }
        string ServiceVersion { get; }
        bool Failover { get; }
        bool HasDefaultValue { get; }
        object DefaultValue { get; }
        bool TryGetValue(IDependencyLoadContext context,out object value,bool allowContextSharing=true);
    }
}
