/*
 * Resolution scope exposing a dependency container and a discovery context; Try-style lookups can
 * opt out of context sharing.
 */
using System;

namespace Foundation.Discovery {
    public interface IDependencyLoadContext
    {
        IDependencySource Container { get; }
        IDiscoveryLoadContext Discovery { get; }
        bool TryGet<T>(out T value,bool allowContextSharing=true);
        bool TryGetValue(Type dependency,out object value,bool allowContextSharing=true);
    }
}
