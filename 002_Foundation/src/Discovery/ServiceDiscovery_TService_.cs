/*
 * Resolves an instance of TService by name and version through a discovery load context, injecting
 * dependencies into it. The constructors settle on a discovery context, and InitFrom then fills
 * Name, Version and DefaultType from the arguments, the ServiceDiscoveryAttribute on TService, or
 * the type's full name. Discover and DiscoverAsync load the package and inject the instance. When
 * nothing is found, they use the default type or throw, while the TDefault overloads construct
 * TDefault instead.
 */
using Foundation.Packaging;
using Foundation.Serialization;
using System;
using System.Reflection;
using System.Runtime.Loader;
using System.Threading.Tasks;

namespace Foundation.Discovery
{
    public class ServiceDiscovery<TService> where TService : class
    {
        public ServiceDiscovery(string service = null, string version = null)
        {
            // GetCallingAssembly identifies the assembly whose code called this constructor, and
            // its load context is then used.
            var context = Packaging.AssemblyLoadContext.GetLoadContext(Assembly.GetCallingAssembly());
            InitFrom(context, service, version);
        }

        public ServiceDiscovery(Assembly assembly, string service = null, string version = null)
        {
            var context = Packaging.AssemblyLoadContext.GetLoadContext(assembly);
            InitFrom(context, service, version);
        }

        public ServiceDiscovery(IAssemblyLoadContext context, string service = null, string version = null)
        {
            InitFrom(context, service, version);
        }

        public ServiceDiscovery(IDiscoveryLoadContext context, string service = null, string version = null)
        {
            InitFrom(context, service, version);
        }

        private void InitFrom(IAssemblyLoadContext context, string service, string version)
        {
            // Keeps the context if it already is a discovery context. Otherwise it prefers the
            // ambient Local context, then the shared Default when given the default assembly
            // context, and otherwise builds a new discovery context over a package context.
            if (!(context is IDiscoveryLoadContext discoveryContext))
            {
                if (DiscoveryLoadContext.Local != null)
                    discoveryContext = DiscoveryLoadContext.Local;
                else if ((object)context == (object)Packaging.AssemblyLoadContext.Default)
                    discoveryContext = DiscoveryLoadContext.Default;
                else
                {
                    // Reuses the ambient package context when one exists; otherwise it wraps the
                    // given assembly context in a new one.
                    var packageContext = PackageLoadContext.Local ?? new PackageLoadContext(null, context);
                    discoveryContext = new DiscoveryLoadContext(null, packageContext);
                }
            }

            InitFrom(discoveryContext, service, version);
        }

        private void InitFrom(IDiscoveryLoadContext context, string service, string version)
        {
            // The attribute is read only when no service name was passed, so an explicit name also
            // skips the attribute's version and DefaultType.
            if(string.IsNullOrWhiteSpace(service))
            {
                foreach (var item in typeof(TService).GetCustomAttributes(false))
                {
                    if (item is ServiceDiscoveryAttribute discovery)
                    {
                        service = discovery.Name;
                        // An explicit version wins over the attribute's version.
                        if(string.IsNullOrWhiteSpace(version))
                            version = discovery.Version;
                        DefaultType = discovery.DefaultType;
                        // Only the first ServiceDiscoveryAttribute found is used.
                        break;
                    }
                }
            }

            // Example: with no argument and no attribute, a TService of Foundation.IFoo is looked
            // up as "Foundation.IFoo".
            if (string.IsNullOrWhiteSpace(service))
                service = typeof(TService).FullName;
            this.Discovery = context;
            Name = service;
            Version = version;
            // Taken from the ambient context at construction; if that is null, GetInjectionContext
            // builds a context on demand.
            Dependencies = DependencyLoadContext.Local;
        }

        public string Name { get; set; }
        public string Version { get; set; }

        [DataDependency]
        public IDiscoveryLoadContext Discovery { get; set; }

        [DataDependency]
        public IDependencyLoadContext Dependencies { get; set; }

        private IDependencyType _defaultType;
        public Type DefaultType
        {
            // Stored as an IDependencyType so it can be used directly as a loader; reading it back
            // gives the wrapped Type.
            get => _defaultType?.Type;
            set
            {
                if (value != null)
                    _defaultType = new DependencyType(value);
                else
                    _defaultType = null;
            }
        }

        public TService Discover()
        {
            // A null loader means the package lookup found nothing for this name and version.
            var loader = Discovery.LoadPackages(Name, Version);

            if (loader == null)
            {
                // Falls back to the attribute's default type; without one, discovery fails with
                // InvalidOperationException.
                if (_defaultType != null)
                    loader = _defaultType;
                else
                    throw LoaderUnavailable();
            }

            var loaderContext = GetInjectionContext();

            return loader.InjectInstance<TService>(loaderContext, true);
        }

        public TService Discover<TDefault>() where TDefault : TService, new()
        {
            var loader = Discovery.LoadPackages(Name, Version);

            // The fallback instance is created with new() and gets no dependency injection;
            // DefaultType is not consulted here.
            if (loader == null)
                return new TDefault();

            var loaderContext = GetInjectionContext();
            return loader.InjectInstance<TService>(loaderContext, true);
        }

        public async Task<TService> DiscoverAsync()
        {
            // Same flow as Discover, but the package lookup is awaited.
            var loader = await Discovery.LoadPackagesAsync(Name, Version);
            if (loader == null)
            {
                if (_defaultType != null)
                    loader = _defaultType;
                else
                    throw LoaderUnavailable();
            }

            var loaderContext = GetInjectionContext();
            return loader.InjectInstance<TService>(loaderContext, true);
        }

        public async Task<TService> DiscoverAsync<TDefault>() where TDefault : TService, new()
        {
            // As with Discover<TDefault>, the fallback skips injection and ignores DefaultType.
            var loader = await Discovery.LoadPackagesAsync(Name, Version);
            if (loader == null)
                return new TDefault();

            var loaderContext = GetInjectionContext();
            return loader.InjectInstance<TService>(loaderContext, true);
        }

        private IDependencyLoadContext GetInjectionContext()
        {
            // When Dependencies is null, a new context is built on every call, with its container
            // falling back to DependencyManager.Default.
            var result = Dependencies;
            if (result == null)
            {
                result = (new DependencyLoadContext()
                {
                    Container = new DependencyManager() { Fallback = DependencyManager.Default },
                    Discovery = this.Discovery
                });
            }
            return result;
        }

        private Exception LoaderUnavailable()
        {
            return new InvalidOperationException("The requested service is not available.");
        }

        /// <summary>
        /// Lets a string act as a service name, such as ServiceDiscovery&lt;IFoo&gt; d = "name";
        /// the calling assembly is captured in this operator.
        /// </summary>
        public static implicit operator ServiceDiscovery<TService>(string right)
        {
            return new ServiceDiscovery<TService>(Assembly.GetCallingAssembly(), right);
        }
    }
}
