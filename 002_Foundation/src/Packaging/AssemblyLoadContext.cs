/*
 * Holds process-wide defaults, created lazily, for loading assemblies and for finding which load
 * context owns an assembly. DefaultDiscovery reuses Default when Default also implements
 * discovery, and otherwise creates its own standard discovery.
 */
using System.Collections.Concurrent;
using System.Reflection;
using System.Runtime.Loader;

namespace Foundation.Packaging
{
    public static class AssemblyLoadContext
    {
        private static IAssemblyLoadContext _loadContext;
        private static IAssemblyLoadContextDiscovery _loadDiscovery;

        public static IAssemblyLoadContext Default
        {
            get
            {
                if (_loadContext == null)
                    _loadContext = new StandardAssemblyLoadContext();

                return _loadContext;
            }
            set
            {
                _loadContext = value;
            }
        }

        public static IAssemblyLoadContextDiscovery DefaultDiscovery
        {
            get
            {
                if (_loadDiscovery == null)
                {
                    // Discovery is cached on first read. Assigning Default later leaves it
                    // unchanged unless DefaultDiscovery is also set, for example to null so that
                    // the next read resolves it again.
                    if (Default is IAssemblyLoadContextDiscovery discovery)
                        _loadDiscovery = discovery;
                    else
                        _loadDiscovery = new StandardAssemblyLoadContextDiscovery();
                }

                return _loadDiscovery;
            }
            set
            {
                _loadDiscovery = value;
            }
        }

        public static IAssemblyLoadContext GetLoadContext(Assembly assembly)
        {
            return DefaultDiscovery.GetLoadContext(assembly);
        }
    }
}
