/*
 * Loaded package with a name and version that lists its assemblies and resolves a type name to an
 * IDependencyType, directly or Try-style, with an optional setup callback.
 */
using Foundation.Discovery;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Foundation.Packaging {
    public interface IServicePackage
    {
        string Name { get; }
        string Version { get; }
        IEnumerable<Assembly> ListIncludedAssemblies();
        IDependencyType GetType(string typeName,Action<object> setup=null);
        bool TryGetType(string typeName,out IDependencyType result,Action<object> setup=null);
    }
}
