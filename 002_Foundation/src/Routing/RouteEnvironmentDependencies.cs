/*
 * Exposes a route environment as a dependency source. Each lookup first asks the environment's own
 * Dependencies source, if one is set, and only then falls back to a fixed set of environment
 * services such as configuration, discovery, packages, the route table and the environment itself.
 * The indexed overloads reach that fallback only when failover is true, so without it a miss
 * upstream is final. The environment is read on every call, so results follow its current property
 * values.
 */
using System;
using Foundation.Serialization;
using Foundation.Packaging;
using Foundation.Discovery;
using Foundation.Configuration;
using Foundation.Routing.Tables;
using Foundation.Localization;
using Foundation.Documentation;

namespace Foundation.Routing
{
    public class RouteEnvironmentDependencies : IDependencySource
    {
        /// <summary>
        /// Held by reference and read at lookup time; it is never replaced after construction.
        /// </summary>
        private readonly IRouteEnvironment _environment;

        public RouteEnvironmentDependencies( IRouteEnvironment environment )
        {
            this._environment = environment;
        }

        /// <summary>
        /// Asks upstream first; otherwise it returns true for any type in the local list, even when
        /// the environment property behind that type is currently null.
        /// </summary>
        public bool IsAvailable( Type dependency )
        {
            if ( this._environment.Dependencies != null && this._environment.Dependencies.IsAvailable( dependency ) )
                return true;
            return this.IsAvailableLocal( dependency );
        }

        /// <summary>
        /// This list must match the types TryGetLocal handles; a type added to one but not the
        /// other would be reported available and then fail to resolve, or the reverse.
        /// </summary>
        public bool IsAvailableLocal( Type dependency )
        {
            return dependency == typeof( ISharedDependencyLoadContext )
                || dependency == typeof( IDependencySource )
                || dependency == typeof( IConfigurationManager )
                || dependency == typeof( IConfigurationSection )
                || dependency == typeof( IPackageLoadContext )
                || dependency == typeof( IDiscoveryLoadContext )
                || dependency == typeof( IServiceDiscovery )
                || dependency == typeof( ISerializationTypeResolver )
                || dependency == typeof( IRouteTable )
                || dependency == typeof( IRouteEnvironment )
                || dependency == typeof( IResourceCatalog )
                || dependency == typeof( IDocumentationProvider );
        }

        /// <summary>
        /// Without failover, a miss upstream is final: an indexed lookup for IRouteTable returns
        /// false even though the environment could supply one.
        /// </summary>
        public bool IsAvailable( Type dependency, string index, bool failover )
        {
            if ( this._environment.Dependencies != null && this._environment.Dependencies.IsAvailable( dependency, index, failover ) )
                return true;

            if ( !failover )
                return false;

            return this.IsAvailableLocal( dependency );
        }

        public bool IsAvailable<T>()
        {
            if ( this._environment.Dependencies != null && this._environment.Dependencies.IsAvailable<T>() )
                return true;
            return this.IsAvailableLocal( typeof( T ) );
        }

        public bool IsAvailable<T>( string index, bool failover )
        {
            if ( this._environment.Dependencies != null && this._environment.Dependencies.IsAvailable<T>( index, failover ) )
                return true;

            if ( !failover )
                return false;

            return this.IsAvailableLocal( typeof( T ) );
        }

        /// <summary>
        /// There is no failover flag here, so the local fallback always follows a miss upstream.
        /// </summary>
        public bool TryGet( Type dependency, out object value )
        {
            if ( this._environment.Dependencies != null && this._environment.Dependencies.TryGet( dependency, out value ) )
                return true;

            return this.TryGetLocal( dependency, out value );
        }

        /// <summary>
        /// Returns true for every listed type even when the value is null; for example,
        /// IConfigurationSection yields null if Configuration is unset.
        /// ISharedDependencyLoadContext answers with this object itself, while IDependencySource
        /// answers with the environment's upstream source, not this wrapper.
        /// </summary>
        private bool TryGetLocal( Type dependency, out object value )
        {
            if ( dependency == typeof( ISharedDependencyLoadContext ) )
            {
                value = this;
                return true;
            }
            if ( dependency == typeof( IDependencySource ) )
            {
                value = this._environment.Dependencies;
            }
            else if ( dependency == typeof( IConfigurationManager ) )
            {
                value = this._environment.Configuration;
            }
            else if ( dependency == typeof( IConfigurationSection ) )
            {
                value = this._environment.Configuration?.GetConfigurationRoot();
            }
            else if ( dependency == typeof( IDiscoveryLoadContext ) )
            {
                value = this._environment.Discovery;
            }
            else if ( dependency == typeof( IPackageLoadContext ) )
            {
                value = this._environment.Packages;
            }
            else if ( dependency == typeof( IServiceDiscovery ) )
            {
                value = this._environment.Discovery?.Discovery;
            }
            else if ( dependency == typeof( ISerializationTypeResolver ) )
            {
                value = this._environment.Serialization;
            }
            else if ( dependency == typeof( IRouteTable ) )
            {
                value = this._environment.Routes;
            }
            else if ( dependency == typeof( IRouteEnvironment ) )
            {
                value = this._environment;
            }
            else if ( dependency == typeof( IResourceCatalog ) )
            {
                value = this._environment.Resources;
            }
            else if ( dependency == typeof( IDocumentationProvider ) )
            {
                value = this._environment.Documentation;
            }
            else
            {
                value = null;
                return false;
            }

            return true;
        }

        /// <summary>
        /// The fallback ignores the index and matches on the type alone.
        /// </summary>
        public bool TryGet( Type dependency, string index, bool failover, out object value )
        {
            if ( this._environment.Dependencies != null && this._environment.Dependencies.TryGet( dependency, index, failover, out value ) )
                return true;

            if ( !failover )
            {
                value = null;
                return false;
            }

            return this.TryGetLocal( dependency, out value );
        }

        /// <summary>
        /// The local value counts only if it is a T. A null local value fails the is-check, so,
        /// unlike the untyped overload, a listed but unset service returns false.
        /// </summary>
        public bool TryGet<T>( out T value ) 
        {
            if ( this._environment.Dependencies != null && this._environment.Dependencies.TryGet( out value ) )
                return true;

            if ( this.TryGetLocal( typeof( T ), out object val ) && val is T convert )
            {
                value = convert;
                return true;
            }

            value = default( T );
            return false;
        }

        /// <summary>
        /// Applies both rules: there is no fallback without failover, and the fallback value must
        /// be a non-null T.
        /// </summary>
        public bool TryGet<T>( string index, bool failover, out T value) 
        {
            if ( this._environment.Dependencies != null && this._environment.Dependencies.TryGet( index, failover, out value ) )
                return true;

            if ( !failover )
            {
                value = default( T );
                return false;
            }

            if ( this.TryGetLocal( typeof( T ), out object val ) && val is T convert )
            {
                value = convert;
                return true;
            }

            value = default( T );
            return false;
        }
    }
}
