/*
 * Wraps a Type with its instancing mode and builds instances two ways: CreateInstance from an
 * explicit argument array, and InjectInstance by pulling dependencies from a load context; each
 * has a generic typed form.
 */
using System;

namespace Foundation.Discovery {
    public interface IDependencyType
    {
        Type Type { get; }
        DependencyInstancing Instancing { get; }
        object CreateInstance(params object[] args);
        object InjectInstance(IDependencyLoadContext dependencies,bool allowContextSharing=true);
        TInstance CreateInstance<TInstance>(params object[] args);
        TInstance InjectInstance<TInstance>(IDependencyLoadContext dependencies,bool allowContextSharing=true);
    }
}
