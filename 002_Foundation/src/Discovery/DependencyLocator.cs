/*
 * Describes how one requested dependency is resolved, and resolves it against a load context. The
 * instance TryGetValue first runs the static lookup, which tries these in turn: return the context
 * itself, ask the context's container (keyed when KeyName is set), try service discovery for
 * discoverable types, and map a few infrastructure interfaces to parts of the context. Only if
 * that lookup fails does it use the declared default value, and then the attribute's default type.
 * Init builds a locator from a type's attributes, while DependencyConstructor builds locators from
 * constructor parameters.
 */
using System;
using System.Collections.Concurrent;
using System.Reflection;

namespace Foundation.Discovery
{

    public class DependencyLocator : IDependencyLocator
    {
        /// <summary>
        /// Shared by every locator in the process. Two locators naming the same default type
        /// therefore share one DependencyType, and with it that type's PerContext instance.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, IDependencyType> _defaultTypes = new ConcurrentDictionary<Type, IDependencyType>();
        private IDependencyType _defaultType;

        public Type DependencyType { get; protected internal set; }
        public string KeyName { get; protected internal set; }

        public string ServiceName { get; protected internal set; }
        public string ServiceVersion { get; protected internal set; }

        public bool IsDiscoverable { get; protected internal set; }

        public bool Failover { get; protected internal set; }

        public bool HasDefaultValue { get; protected internal set; }

        public object DefaultValue { get; protected internal set; }

        public Type DefaultType
        {
            get { return _defaultType?.Type; }

            set
            {
                // GetOrAdd keeps whichever DependencyType was stored first for a type. The one
                // built in this call is discarded when an entry already exists.
                if (value != null)
                    _defaultType = _defaultTypes.GetOrAdd(value, new DependencyType(value));
                else
                    _defaultType = null;
            }
        }

        public virtual bool TryGetValue(IDependencyLoadContext context, out object value, bool allowContextSharing = true)
        {
            // The static lookup and the default type below both use the caller's sharing value.
            if (TryGetValue(this, context, out value, allowContextSharing))
                return true;

            // The default value wins over the default type, so a parameter declared with = null
            // never triggers injection of the attribute's type.
            if (HasDefaultValue)
            {
                value = DefaultValue;
                return true;
            }

            if (_defaultType != null)
            {
                value = _defaultType.InjectInstance(context, allowContextSharing);
                return true;
            }

            return false;
        }

        public static bool TryGetValue(IDependencyLocator dependency, IDependencyLoadContext context, out object value, bool allowContextSharing = true)
        {
            // A request for the load context interface returns the context in use, before any
            // container lookup.
            if (dependency.DependencyType == typeof(IDependencyLoadContext))
            {
                value = context;
                return true;
            }
            else if (!string.IsNullOrWhiteSpace(dependency.KeyName))
            {
                // With a key, the unkeyed container lookup is not attempted here; Failover passes
                // that choice on to the container.
                if (context.Container.TryGet(dependency.DependencyType, dependency.KeyName, dependency.Failover, out value))
                    return true;
            }
            else if (context.Container.TryGet(dependency.DependencyType, out value))
                return true;

            if (dependency.IsDiscoverable && context.Discovery != null && TryDiscover(dependency, context, out value, allowContextSharing))
                return true;

            // These infrastructure types are matched only after the container and discovery fail,
            // so a registration in the container takes precedence. Each branch reports success
            // even when the value is null, for example when the container is not an
            // IDependencyManager.
            if (dependency.DependencyType == typeof(IDependencyManager))
            {
                value = context.Container as IDependencyManager;
                return true;
            }
            else if (dependency.DependencyType == typeof(IDependencySource))
            {
                value = context.Container;
                return true;
            }
            else if (dependency.DependencyType == typeof(IDiscoveryLoadContext))
            {
                value = context.Discovery;
                return true;
            }
            else if (dependency.DependencyType == typeof(IServiceDiscovery))
            {
                value = context.Discovery?.Discovery;
                return true;
            }

            value = null;
            return false;
        }

        public static bool TryDiscover(IDependencyLocator dependency, IDependencyLoadContext context, out object value, bool allowContextSharing = true)
        {
            // Example: a type Shop.IMailer with no service name is looked up as service
            // Shop.IMailer with the attribute's version, which may be null.
            var serviceName = string.IsNullOrWhiteSpace(dependency.ServiceName) ? dependency.DependencyType.FullName : dependency.ServiceName;
            var discovered = context.Discovery.LoadPackages(serviceName, dependency.ServiceVersion);

            if (discovered != null)
            {
                value = discovered.InjectInstance(context, allowContextSharing);
                return true;
            }

            value = null;
            return false;
        }

        public static DependencyLocator Init(Type dependency)
        {
            ServiceDiscoveryAttribute logicProps = null;
            var atts = dependency.GetCustomAttributes(false);
            for (var i = 0; i < atts.Length; i++)
            {
                if (atts[i] is ServiceDiscoveryAttribute)
                {
                    logicProps = (ServiceDiscoveryAttribute)atts[i];
                    break;
                }
            }

            var hold = new DependencyLocator()
            {
                DependencyType = dependency
            };

            if (logicProps != null)
            {
                hold.IsDiscoverable = true;
                hold.ServiceName = logicProps.Name;
                hold.ServiceVersion = logicProps.Version;
                hold.DefaultType = logicProps.DefaultType;
            }

            return hold;
        }
    }
}
