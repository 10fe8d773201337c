/*
 * Loads a package's assemblies into the supplied load context.
 */
using System.Collections.Generic;
using System.Reflection;

namespace Foundation.Packaging {
    public interface IPackageAssemblyLoader
    {
        IReadOnlyList<Assembly> LoadAssemblies(IAssemblyLoadContext content);
    }
}
