/*
 * Abstraction for loading assemblies either by AssemblyName or by file path.
 */
using System.Reflection;

namespace Foundation.Packaging {
    public interface IAssemblyLoadContext
    {
        Assembly LoadFromAssemblyName(AssemblyName assemblyName);
        Assembly LoadFromAssemblyPath(string assemblyPath);
    }
}
