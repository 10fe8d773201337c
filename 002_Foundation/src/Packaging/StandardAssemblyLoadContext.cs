/*
 * Adapts a runtime AssemblyLoadContext to the package IAssemblyLoadContext interface and forwards
 * both load calls to it. Built without an argument, it wraps the runtime's default context.
 */
using System.Runtime.Loader;
using System.Reflection;

namespace Foundation.Packaging
{
    public class StandardAssemblyLoadContext : IAssemblyLoadContext
    {
        /// <summary>
        /// The full type name is used because inside this namespace the short name resolves to a
        /// different type.
        /// </summary>
        private System.Runtime.Loader.AssemblyLoadContext _context;

        public StandardAssemblyLoadContext() : this(System.Runtime.Loader.AssemblyLoadContext.Default) { }
        public StandardAssemblyLoadContext(System.Runtime.Loader.AssemblyLoadContext context) { _context = context; }

        public Assembly LoadFromAssemblyName(AssemblyName assemblyName)
        {
            return _context.LoadFromAssemblyName(assemblyName);
        }
        public Assembly LoadFromAssemblyPath(string assemblyPath)
        {
            return _context.LoadFromAssemblyPath(assemblyPath);
        }
    }
}
