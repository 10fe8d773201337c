/*
 * Finds the IAssemblyLoadContext associated with a given assembly.
 */
using System.Runtime.Loader;

namespace Foundation.Packaging {
    public interface IAssemblyLoadContextDiscovery
    {
        IAssemblyLoadContext GetLoadContext(System.Reflection.Assembly assembly);
    }
}
