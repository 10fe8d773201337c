/*
 * Finds the runtime load context that loaded a given assembly and wraps it in a new
 * StandardAssemblyLoadContext.
 */
using System.Reflection;
using System.Runtime.Loader;

namespace Foundation.Packaging
{
    public class StandardAssemblyLoadContextDiscovery : IAssemblyLoadContextDiscovery
    {
        public IAssemblyLoadContext GetLoadContext(Assembly assembly)
        {
            return new StandardAssemblyLoadContext(System.Runtime.Loader.AssemblyLoadContext.GetLoadContext(assembly));
        }
    }
}
